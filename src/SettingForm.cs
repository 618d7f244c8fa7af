/*
 * Edits the two persisted settings, the picture folder and the interface language, through
 * SettingConfig. On load it shows the saved folder and creates it if absent. It preselects the
 * language from the current UI culture, not from the saved Language value. Each image button shows
 * a pressed image on mouse down, restores it on mouse up and only then acts. OK writes both
 * settings only when the typed folder exists, and Cancel closes without writing anything.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;

namespace GPSPlayer
{
    public partial class SettingForm : Form
    {
        public SettingForm()
        {
            InitializeComponent();

            this.Icon = ProjectConfig.instance.Icon;
        }

        private void SettingForm_Load(object sender, EventArgs e)
        {
            // PicPath is read from the config file on every access, and CreateDirectory also
            // creates missing parent folders, so a fresh default path becomes usable before the
            // user sees it.
            string strPicPath = SettingConfig.instance.PicPath;
            textBoxPic.Text = strPicPath;
            if (!Directory.Exists(strPicPath))
            {
                Directory.CreateDirectory(strPicPath);
            }

            PrivateFontCollection pfc = new PrivateFontCollection();
            // The font family comes from a file beside the executable, and 10.5 * 1.5 gives a
            // 15.75 point size. The font is made by the family's name, since Mono cannot measure a
            // font made from a private family.
            pfc.AddFontFile(Path.GetFullPath(Application.StartupPath + "/consola.ttf"));
            FontFamily ff = pfc.Families[0];
            Font myFont = new System.Drawing.Font(ff.Name, 10.5f * 1.5f, System.Drawing.FontStyle.Regular);
            comboBoxLanguage.Font = myFont;

            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            // Climbs the parent chain to the neutral culture, so en-US becomes en, GetLanguage
            // gets en and the combo shows English.
            while (!culture.IsNeutralCulture)
                culture = culture.Parent;
            comboBoxLanguage.Text = GetLanguage(culture.Name);
        }

        private void buttonBrowse_MouseDown(object sender, MouseEventArgs e)
        {
            buttonBrowse.BackgroundImage = GPSPlayer.Properties.Resources.browse_sel;
        }

        private void buttonBrowse_MouseUp(object sender, MouseEventArgs e)
        {
            buttonBrowse.BackgroundImage = GPSPlayer.Properties.Resources.browse;

            FolderBrowserDialog dlgFolder = new FolderBrowserDialog();
            // The dialog opens at whatever the text box holds; a cancelled dialog leaves the text
            // unchanged, and a chosen folder is not saved until OK.
            dlgFolder.SelectedPath = textBoxPic.Text;
            if (dlgFolder.ShowDialog() == DialogResult.OK)
            {
                textBoxPic.Text = dlgFolder.SelectedPath;
            }
            dlgFolder.Dispose();
        }

        private void buttonOK_MouseDown(object sender, MouseEventArgs e)
        {
            buttonOK.BackgroundImage = GPSPlayer.Properties.Resources.OK_sel;
        }

        private void buttonOK_MouseUp(object sender, MouseEventArgs e)
        {
            buttonOK.BackgroundImage = GPSPlayer.Properties.Resources.OK;
            OnOK();
        }

        private void buttonCancel_MouseDown(object sender, MouseEventArgs e)
        {
            buttonCancel.BackgroundImage = GPSPlayer.Properties.Resources.OK_sel;
        }

        private void buttonCancel_MouseUp(object sender, MouseEventArgs e)
        {
            buttonCancel.BackgroundImage = GPSPlayer.Properties.Resources.OK;
            OnCancel();
        }

        private void OnOK()
        {
            // The typed text is checked too, not only browsed paths; on failure the form stays
            // open and nothing is written.
            if (!Directory.Exists(textBoxPic.Text))
            {
                MessageBox.Show(
                    Resource1.PathNotExist,
                    Resource1.Hint,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return;
            }

            SettingConfig.instance.PicPath = textBoxPic.Text;
            // The culture name is stored, not the display text, so this mapping must stay the
            // inverse of GetLanguage.
            SettingConfig.instance.Language = GetCultureName(comboBoxLanguage.Text);

            Close();
        }

        private void OnCancel()
        {
            Close();
        }

        /// <summary>
        /// The returned text has to equal one of the combo items to be selected in the
        /// DropDownList; an unknown name such as fr falls back to 简体中文.
        /// </summary>
        private string GetLanguage(string cultureName)
        {
            switch (cultureName)
            {
                case "zh-CN":
                    return "简体中文";
                case "en":
                    return "English";
                case "ja":
                    return "日本語";
                default:
                    return "简体中文";
            }
        }

        /// <summary>
        /// Inverse of GetLanguage; any unmatched text, including an empty one when nothing is
        /// selected, yields zh-CN.
        /// </summary>
        private string GetCultureName(string language)
        {
            switch (language)
            {
                case "简体中文":
                    return "zh-CN";
                case "English":
                    return "en";
                case "日本語":
                    return "ja";
                default:
                    return "zh-CN";
            }
        }

    }
}
