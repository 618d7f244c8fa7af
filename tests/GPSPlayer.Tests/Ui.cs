using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace GPSPlayer.Tests
{
    /// <summary>
    /// Runs all Windows Forms work on one STA thread, one piece after another, and reaches the
    /// program's private members by name.
    /// </summary>
    internal static class Ui
    {
        private const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        private static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        static Ui()
        {
            Thread thread = new Thread(() =>
            {
                foreach (Action action in queue.GetConsumingEnumerable())
                {
                    action();
                }
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>
        /// Runs the action on the forms thread and throws what it threw.
        /// </summary>
        public static void Run(Action action)
        {
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            queue.Add(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                finally
                {
                    done.Set();
                }
            });
            if (!done.Wait(60000))
            {
                throw new TimeoutException("The forms thread did not finish within a minute.");
            }
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        /// <summary>
        /// On the forms thread: handles messages and timers until the condition holds or the
        /// time is up, and tells which.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 3000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>
        /// On the forms thread: runs the action while a timer closes every modal dialog that it
        /// opens, after showing it to look, and gives the dialogs' titles and messages.
        /// </summary>
        public static List<string> CloseDialogs(Action action, Action<Form> look = null)
        {
            List<string> texts = new List<string>();
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
            {
                timer.Interval = 50;
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        FieldInfo message = form.GetType().GetField("msgbox_text", All);
                        texts.Add(form.Text + ": " + (message == null ? "" : message.GetValue(form)));
                        if (look != null)
                        {
                            look(form);
                        }
                        form.Close();
                    }
                };
                timer.Start();
                action();
            }
            return texts;
        }

        public static T Get<T>(object target, string name)
        {
            return (T)Field(target, name).GetValue(target as Type == null ? target : null);
        }

        public static void Set(object target, string name, object value)
        {
            Field(target, name).SetValue(target as Type == null ? target : null, value);
        }

        /// <summary>
        /// Calls the method of that name whose parameters fit the arguments' types.
        /// </summary>
        public static object Call(object target, string name, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            Type[] types = args.Select(a => a == null ? typeof(object) : a.GetType()).ToArray();
            MethodInfo method = type.GetMethod(name, All, null, types, null);
            try
            {
                return method.Invoke(target as Type == null ? target : null, args);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        private static FieldInfo Field(object target, string name)
        {
            Type type = target as Type ?? target.GetType();
            for (; type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, All);
                if (field != null)
                {
                    return field;
                }
            }
            throw new MissingFieldException(name);
        }
    }
}
