/*
 * Starts the player as a single instance: it stores the passed configuration, then looks for
 * running processes with its own name. If it is the only one, it applies the saved language and
 * runs the optional start form and then the main form. Otherwise it brings the other copy's window
 * to the front and returns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Globalization;

namespace GPSPlayer
{
    /// <summary>
    /// The process count includes this process, so more than one means another copy is running.
    /// Every copy other than this one is activated by its main window handle or, when that handle
    /// is zero, by the window found with the configured title.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Find and activate an already opened windows
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll ", EntryPoint = "SwitchToThisWindow", SetLastError = true)]
        private static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);

        /// <summary>
        /// Called with command 1, which shows the window at its normal size and position, so that a
        /// hidden window can be made visible before it is activated.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "ShowWindow", CharSet = CharSet.Auto)]
        public static extern int ShowWindow(IntPtr hwnd, int nCmdShow);

        [STAThread]
        static void Main()
        {
            DoRun(new Dictionary<string, object>());
        }

        //执行
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static void DoRun(Dictionary<string, object> dic)
        {
            //项目配置单例字典中的内容等于传入的字典
            ProjectConfig.instance.Config = dic;
            
            //为应用程序以兼容方式显示图形界面启用应用程序的视觉效果
            Application.EnableVisualStyles();
            //获取当前进程名
            string currentProcess = Process.GetCurrentProcess().ProcessName;
            //通过名称获取正在执行的进程
            Process[] oldProcesses = Process.GetProcessesByName(currentProcess);
            //若同名进程数不大于1
            if (oldProcesses.Length <= 1)
            {
                //获取当前单例语言
                string language = SettingConfig.instance.Language;
                // The culture is set only when a language is saved, and before any form is built,
                // so that forms load text for it. The start form's Application.Run returns only
                // when that form closes, and then the main form runs.
                if (language != "")
                {
                    //设置当前线程的区域性
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
                }

                //若开启于启动磁贴窗体
                if (ProjectConfig.instance.StartPage)
                {
                    //弹出磁贴窗体
                    Application.Run(new StartForm());
                }
                //展示窗体控制器中主窗体
                Application.Run(FormsControler.Instance.mainForm);
            }
            else
            {
                //遍历同名进程集合
                foreach (Process oldProcess in oldProcesses)
                {
                    //若当前进程ID不等于开启进程的ID
                    if (oldProcess.Id != Process.GetCurrentProcess().Id)
                    {
                        //若该窗口句柄转为32位整数等于零
                        if(oldProcess.MainWindowHandle.ToInt32() == 0)
                        {
                            //按标题查找窗体并将它的句柄赋给窗口句柄
                            IntPtr h = FindWindow(null, ProjectConfig.instance.Title);
                            //显示的方式
                            ShowWindow(h, 1);
                            //在开启的窗口之间进行切换
                            SwitchToThisWindow(h, true); 
                        }
                        else
                        //在开启的窗体之间进行切换
                            SwitchToThisWindow(oldProcess.MainWindowHandle, true);
                    }
                }
            }
        }
    }
}
