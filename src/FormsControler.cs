/*
 * Holds the program's three windows. The main form is created with the singleton, the map and
 * G-sensor forms by InitForm once the main form loads. ShowForm shows or hides the two side
 * windows by their flags and lets the View menu ticks follow.
 */
using System.Drawing;

namespace GPSPlayer
{
    public class FormsControler
    {
        private static FormsControler instance;

        public static FormsControler Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new FormsControler();
                }
                return instance;
            }
        }

        public MainForm mainForm;
        public MapForm mapForm;
        public GSensorForm gSensorForm;
        public bool isMapFormShow;
        public bool isGSensorFormShow;

        private FormsControler()
        {
            mainForm = new MainForm();
        }

        /// <summary>
        /// Both side windows use a Manual start position and are placed to the right of the main
        /// window, the G-sensor window under the map.
        /// </summary>
        public void InitForm()
        {
            mapForm = new MapForm();
            gSensorForm = new GSensorForm();
            mapForm.Location = new Point(mainForm.Right, mainForm.Top);
            gSensorForm.Location = new Point(mainForm.Right, mainForm.Top + mapForm.Height);
        }

        public void ShowForm()
        {
            if (isMapFormShow)
                mapForm.Show();
            else
                mapForm.Hide();

            if (isGSensorFormShow)
                gSensorForm.Show();
            else
                gSensorForm.Hide();

            mainForm.ShowViewMenu(isMapFormShow, isGSensorFormShow);
        }
    }
}
