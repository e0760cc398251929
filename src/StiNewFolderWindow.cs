/*
 * A dialog that creates a new report category or edits an existing one, with a display name, a
 * folder that must exist and an optional icon image. The icon is held as raw bytes in folderIcon.
 * The constructor and the browse, drop and open-file handlers fill it from a file, and the remove
 * button clears it; the preview image and the remove button follow it. On OK the name is checked
 * against the main window's categories without regard to case and the folder is checked on disk.
 * The values then go to FolderName and FolderPath, and the folder's icon file is rewritten or
 * removed before the dialog closes with a true result.
 */
using Stimulsoft.Base.Design;
using Stimulsoft.Base.Localization;
using Stimulsoft.Report.Check;
using Stimulsoft.Report.Dictionary;
using Stimulsoft.Report.Helpers;
using Stimulsoft.Report.Wpf;
using Stimulsoft.Report.Export;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

using Clipboard = System.Windows.Clipboard;
using DataFormats = System.Windows.DataFormats;
using DragDropEffects = System.Windows.DragDropEffects;
using DragEventArgs = System.Windows.DragEventArgs;
using Image = System.Windows.Controls.Image;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using MessageBox = System.Windows.MessageBox;

namespace Viewer
{
    public partial class StiNewFolderWindow : StiWindow
    {
        #region Methods

        /// <summary>
        /// info is null for a new category; otherwise its name, path and any existing icon file are
        /// loaded into the fields.
        /// </summary>
        public StiNewFolderWindow(StiMainWindow mainWindow, StiCategoryInfo info = null)
        {
            this.InitializeComponent();
            // In the designer the window is only built, with no data or handlers.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            this.mainWindow = mainWindow;
            this.info = info;

            this.Localize();
            // Stays disabled until an icon has actually been loaded.
            this.buttonRemoveImage.IsEnabled = false;

            //The new category
            if (info == null)
            {
                // A new category starts with a localized default name.
                this.tbName.Text = StiLocalization.Get("Cloud", "FolderWindowTitleNew");
            }
            else
            {
                this.FolderPath = info.Path;
                this.FolderName = info.Name;

                this.tbName.Text = info.Name;
                this.tbFolder.Text = info.Path;

                // The icon lives at a path derived from the folder; an image that cannot be read
                // or decoded leaves the preview empty with the drop hint showing.
                string path = StiPlaceIconHelper.GetIconPath(info.Path);
                if (File.Exists(path))
                {
                    try
                    {
                        this.folderIcon = File.ReadAllBytes(path);

                        BitmapImage image = new BitmapImage();
                        image.BeginInit();
                        image.StreamSource = new MemoryStream(this.folderIcon);
                        image.EndInit();
                        this.pictureBox.Source = image;
                        this.textBlockDropImageFileHere.Visibility = Visibility.Collapsed;
                        this.buttonRemoveImage.IsEnabled = true;
                    }
                    catch
                    {
                        this.pictureBox.Source = null;
                        this.textBlockDropImageFileHere.Visibility = Visibility.Visible;
                    }
                }
            }
            // Setting tbName.Text above raised TextChanged and set the flag, so it is cleared
            // here; otherwise a later folder pick would not fill in the name.
            this.isNameChanged = false;

            this.KeyDown += this.ThisKeyDown;
            this.Loaded += this.ThisLoaded;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Values the caller reads after the dialog returns true; they are set on OK, or taken from
        /// info at the start when editing.
        /// </summary>
        public string FolderName { get; private set; }

        public string FolderPath { get; private set; }
        #endregion

        #region Fields
        private StiMainWindow mainWindow;

        /// <summary>
        /// Category being edited, or null; it is compared by reference on OK so it does not clash
        /// with its own name.
        /// </summary>
        private StiCategoryInfo info;

        /// <summary>
        /// Becomes true when the name box text changes; OnBrowseClick only copies the folder name
        /// into the box while it is false.
        /// </summary>
        private bool isNameChanged;

        /// <summary>
        /// Bytes of the chosen icon image, or null for no icon; written to the folder's icon path
        /// on OK.
        /// </summary>
        private byte[] folderIcon;
        #endregion

        #region Methods
        private void Localize()
        {
            this.Title = StiLocalization.Get("Gui", "colorpickerdialog_newcolorlabel");            
            // The ampersand in the localized text is replaced with an underscore, which WPF uses
            // as the access-key marker.
            this.buttonOk.Content = StiLocalization.Get("Buttons", "Ok").Replace("&", "_");
            this.buttonCancel.Content = StiLocalization.Get("Buttons", "Cancel").Replace("&", "_");
            this.labelName.Text = StiLocalization.Get("Report", "LabelName");
            this.labelFolder.Text = StiLocalization.Get("PropertyMain", "Path") + ":";
            this.buttonBrowseFolder.Content = StiLocalization.Get("ReportOpen", "Browse") + "...";
            this.labelIcon.Text = StiLocalization.Get("PropertyMain", "Icon") + ":";            
            this.textBlockDropImageFileHere.Text = StiLocalization.Get("FormDictionaryDesigner", "TextDropImageHere");
        }
        #endregion

        #region Handlers

        private void ThisLoaded(object sender, RoutedEventArgs e)
        {
            // Unhooked so the name box only takes focus on the first load.
            this.Loaded -= this.ThisLoaded;
            this.tbName.Focus();
        }

        private void ThisKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Escape closes the window without setting DialogResult.
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                e.Handled = true;
                this.Close();
            }
        }

        private void ThisOKButtonClick(object sender, RoutedEventArgs e)
        {
            e.Handled = true;

            // Errors from a previous attempt are hidden before validating again.
            this.errorMessageName.Text = string.Empty;
            this.errorMessageName.Visibility = Visibility.Collapsed;

            this.errorMessagePath.Text = string.Empty;
            this.errorMessagePath.Visibility = Visibility.Collapsed;
            
            // Names are compared in lower case, so 'Sales' and 'sales' count as the same name; an
            // empty name only returns focus to the box, with no message.
            string name = this.tbName.Text.ToLowerInvariant();            
            if (name.Length == 0)
            {
                this.tbName.Focus();
                return;
            }
            foreach (StiCategoryInfo ci in this.mainWindow.Data.Categories)
            {
                // Skips the category being edited, so keeping its own name is allowed.
                if (ci == this.info)
                    continue;

                if (ci.Name.ToLowerInvariant() == name)
                {
                    this.errorMessageName.Text = string.Format(StiLocalization.Get("DesignerFx", "AlreadyExists"), this.tbName.Text);
                    this.errorMessageName.Visibility = Visibility.Visible;
                    this.tbName.Focus();
                    return;
                }
            }

            // The folder must already exist; nothing is created for it.
            if (string.IsNullOrEmpty(this.tbFolder.Text) || !Directory.Exists(this.tbFolder.Text))
            {
                this.errorMessagePath.Text = "The path is not correct";
                this.errorMessagePath.Visibility = Visibility.Visible;
                this.tbFolder.Focus();
                return;
            }

            // Values are stored only after both checks pass; the typed name keeps its original
            // case.
            this.FolderName = this.tbName.Text;
            this.FolderPath = this.tbFolder.Text;

            // The old icon file is always removed first, so an edit that cleared the image leaves
            // no icon. Failures to create the icon directory or delete the file are ignored and
            // saving goes on.
            string icon = StiPlaceIconHelper.GetIconPath(this.FolderPath);
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(icon));

                if (File.Exists(icon))
                    File.Delete(icon);
            }
            catch
            {
            }

            // A write error is ignored too, so the dialog still closes with success.
            if (this.folderIcon != null)
            {
                try
                {
                    File.WriteAllBytes(icon, this.folderIcon);
                }
                catch
                {
                }
            }

            // Setting DialogResult closes a window shown with ShowDialog and returns true to the
            // caller.
            this.DialogResult = true;
        }
        #endregion

        private void OnBrowseClick(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.tbFolder.Text = dialog.SelectedPath;

                    // The name box is only overwritten with the folder's last segment while the
                    // user has not typed a name; for example, picking C:\Reports\Sales gives
                    // Sales. The assignment raises TextChanged, so the flag is reset right after
                    // to keep later picks filling in the name.
                    if (this.isNameChanged == false)
                    {
                        this.tbName.Text = new DirectoryInfo(dialog.SelectedPath).Name;
                        this.isNameChanged = false;
                    }

                    // If the chosen folder already has an icon file, it replaces the current
                    // image; otherwise the current image stays.
                    string path = StiPlaceIconHelper.GetIconPath(dialog.SelectedPath);
                    if (File.Exists(path))
                    {
                        try
                        {
                            byte[] fileBytes = File.ReadAllBytes(path);

                            BitmapImage image = new BitmapImage();
                            image.BeginInit();
                            image.StreamSource = new MemoryStream(fileBytes);
                            image.EndInit();
                            this.pictureBox.Source = image;
                            this.folderIcon = fileBytes;
                            this.textBlockDropImageFileHere.Visibility = Visibility.Collapsed;
                            this.buttonRemoveImage.IsEnabled = true;
                        }
                        catch
                        {
                            this.pictureBox.Source = null;
                            this.textBlockDropImageFileHere.Visibility = Visibility.Visible;
                        }
                    }
                }
            }            
        }

        private void OnGroupBoxFilesPreviewDrop(object sender, System.Windows.DragEventArgs e)
        {
            e.Handled = true;
            if (e.Data == null)
                return;

            string[] fileNames = e.Data.GetData(System.Windows.DataFormats.FileDrop) as string[];
            if (fileNames == null || fileNames.Length == 0)
                return;

            // Only the first dropped file whose extension maps to an image type is used; the loop
            // stops after it even if it could not be loaded.
            foreach (string fileName in fileNames.Where(f => f != null))
            {
                // The extension is lower-cased before the type lookup.
                var resourceType = StiResourceTypeHelper.GetTypeFromExtension(Path.GetExtension(fileName).ToLowerInvariant());

                if (resourceType == StiResourceType.Image)
                {
                    try
                    {
                        byte[] fileBytes = File.ReadAllBytes(fileName);
                        BitmapImage image = new BitmapImage();
                        image.BeginInit();
                        image.StreamSource = new MemoryStream(fileBytes);
                        image.EndInit();
                        this.pictureBox.Source = image;
                        this.textBlockDropImageFileHere.Visibility = Visibility.Collapsed;
                        this.folderIcon = fileBytes;
                        this.buttonRemoveImage.IsEnabled = true;
                    }
                    catch
                    {
                        this.pictureBox.Source = null;
                        this.textBlockDropImageFileHere.Visibility = Visibility.Visible;
                    }
                    break;
                }
            }
        }

        private void OnGroupBoxFilesPreviewDragOver(object sender, System.Windows.DragEventArgs e)
        {
            // Refused by default; a drag is accepted as Move whenever it carries a file list,
            // whatever the file types, and the drop handler picks out the images.
            e.Effects = System.Windows.DragDropEffects.None;
            e.Handled = true;
            if (e.Data == null)
                return;

            string[] fileNames = e.Data.GetData(System.Windows.DataFormats.FileDrop) as string[];
            if (fileNames == null || fileNames.Length == 0)
                return;

            e.Effects = System.Windows.DragDropEffects.Move;
        }

        private void OnRemoveImageClick(object sender, System.Windows.RoutedEventArgs e)
        {
            this.textBlockDropImageFileHere.Visibility = System.Windows.Visibility.Visible;
            this.buttonRemoveImage.IsEnabled = false;
            this.pictureBox.Source = null;
            // With the bytes cleared, OK leaves the folder with no icon file.
            this.folderIcon = null;
        }

        private void OnImageOpenClick(object sender, System.Windows.RoutedEventArgs e)
        {
            using (var dialog = new OpenFileDialog())
            {
                // The second filter entry allows any file; a file that is not a readable image
                // lands in the catch block.
                dialog.Filter = "Image Files(*.TIFF;*.TIF;*.PNG;*.BMP;*.JPG;*.GIF;*.ICO)|*.TIFF;*.TIF;*.PNG;*.BMP;*.JPG;*.GIF;*.ICO|All files (*.*)|*.*";
                dialog.RestoreDirectory = true;

                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        byte[] fileBytes = File.ReadAllBytes(dialog.FileName);
                        BitmapImage image = new BitmapImage();
                        image.BeginInit();
                        image.StreamSource = new MemoryStream(fileBytes);
                        image.EndInit();
                        this.pictureBox.Source = image;
                        this.textBlockDropImageFileHere.Visibility = System.Windows.Visibility.Collapsed;
                        this.folderIcon = fileBytes;
                    }
                    catch
                    {
                        // A failed load clears the icon, and the remove button below is enabled
                        // only while bytes are held.
                        this.folderIcon = null;
                        this.pictureBox.Source = null;
                        this.textBlockDropImageFileHere.Visibility = System.Windows.Visibility.Visible;
                    }
                    this.buttonRemoveImage.IsEnabled = this.folderIcon != null;
                }
            }
        }

        private void OnNameTextChanged(object sender, TextChangedEventArgs e)
        {
            // Any text change counts, including ones made from code, which is why the constructor
            // and OnBrowseClick reset the flag after setting the text.
            this.isNameChanged = true;
        }
    }
}
