/*
 * Defines an abstract map panel. Subclasses implement navigating, loading HTML, moving to and
 * centring on points, clearing points and drawing a line. They call the protected raisers to tell
 * subscribers that the script has loaded or that a line has finished.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace GPSPlayer
{
	[ComVisible(true)]
    public abstract class Browser : Panel
    {
        public delegate void JSLoadHandler();
        public delegate void AddLineCompletedHandler();

        public event JSLoadHandler JSLoadEvent;
        public event AddLineCompletedHandler AddLineCompletedEvent;

        public abstract void Navigate(string url);
        public abstract void LoadHtml(string htmlDocument);
        public abstract void MoveAnFlyTo(GPoint point);
        public abstract void MoveAndCenter(GPSPoint point);
        public abstract void ClearPoints();
        public abstract void AddPline(List<GPoint> lst);

        /// <summary>
        /// Both raisers skip the call when nothing is subscribed, because invoking a null event
        /// would throw.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        protected void JSLoad()
        {
            if (JSLoadEvent != null)
                JSLoadEvent();
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        protected void AddLineCompleted()
        {
            if (AddLineCompletedEvent != null)
                AddLineCompletedEvent();
        }
    }
}
