/*
 * The main menu strip. It paints the menu background image behind its items, whose text the
 * designer sets to white.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace GPSPlayer
{
    public class MyMenu : MenuStrip
    {
        public MyMenu(IContainer container)
        {
            container.Add(this);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            e.Graphics.DrawImage(Properties.Resources.menuBackground, ClientRectangle);
        }
    }
}
