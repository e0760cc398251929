/*
 * Shows a dialog that collects a folder name, an existing directory path and an optional icon
 * image, either for a new category or, when a StiCategoryInfo is passed, for editing that one. The
 * constructor fills in the fields and loads any icon already stored for the path. The Browse
 * button, drag-and-drop and the open-file button can each replace the icon bytes in folderIcon and
 * the preview. On OK the name is checked against the main window's categories and the path must
 * exist. Then the icon file stored for that path is replaced by folderIcon before DialogResult is
 * set, and FolderName and FolderPath carry the accepted values back to the caller.
 */
using Stimulsoft.Base.Localization;
using Stimulsoft.Report.Dictionary;
using Stimulsoft.Report.Helpers;
using Stimulsoft.Report.Wpf;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using Viewer.Controls;

namespace Viewer
{
    public partial class StiNewFolderWindow : StiWindow
    {
        #region Fields
        /// <summary>
        /// Source of Data.Categories, which the OK handler scans for duplicate names.
        /// </summary>
        StiMainWindow mainWindow;
        /// <summary>
        /// The category being edited, or null when creating one. The duplicate check compares
        /// against it by reference so the edited category does not clash with its own name.
        /// </summary>
        StiCategoryInfo info;
        /// <summary>
        /// Becomes true on any text change in tbName. While it is false, choosing a folder with
        /// Browse overwrites the name with the folder's own name.
        /// </summary>
        bool isNameChanged;
        /// <summary>
        /// Raw bytes of the chosen icon image. Null means no icon, and then OK leaves no icon file
        /// at the icon path.
        /// </summary>
        byte[] folderIcon;
        /// <summary>
        /// Set from the edited category in the constructor, and again from the text boxes only when
        /// OK passes validation.
        /// </summary>
        string folderName;
        string folderPath;
        #endregion

        #region Properties
        /// <summary>
        /// Read by the caller after the dialog returns true. In edit mode it still holds the
        /// category's original name if the dialog was cancelled.
        /// </summary>
        public string FolderName
        {
            get
            {
                return folderName;
            }
        }

        public string FolderPath
        {
            get
            {
                return folderPath;
            }
        }
        #endregion
        
        private void Localize()
        {
            this.Title = StiLocalization.Get("Gui", "colorpickerdialog_newcolorlabel");

            // The ampersand is swapped for an underscore because WPF marks access keys with an
            // underscore.
            this.buttonOk.Content = StiLocalization.Get("Buttons", "Ok").Replace("&", "_");
            this.buttonCancel.Content = StiLocalization.Get("Buttons", "Cancel").Replace("&", "_");

            this.labelName.Text = StiLocalization.Get("Report", "LabelName");
            this.labelFolder.Text = StiLocalization.Get("PropertyMain", "Path") + ":";
            this.buttonBrowseFolder.Content = StiLocalization.Get("ReportOpen", "Browse") + "...";
            this.labelIcon.Text = StiLocalization.Get("PropertyMain", "Icon") + ":";
            this.textBlockDropImageFileHere.Text = StiLocalization.Get("FormDictionaryDesigner", "TextDropImageHere");
        }

        public StiNewFolderWindow(StiMainWindow mainWindow, StiCategoryInfo info = null)
        {
            this.InitializeComponent();
            // In the designer the constructor stops after building the XAML, so no localization or
            // file access runs there.
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this)) return;

            this.mainWindow = mainWindow;
            this.info = info;

            this.Localize();

            // For a new folder the name gets a localized default and the path stays empty, so OK
            // fails the path check until a folder is chosen.
            if (info == null)
                this.tbName.Text = StiLocalization.Get("Cloud", "FolderWindowTitleNew");
            else
            {
                this.folderPath = info.Path;
                this.folderName = info.Name;

                this.tbName.Text = info.Name;
                this.tbFolder.Text = info.Path;
                
                // StiPlaceIconHelper derives the icon location from the folder path. The same
                // lookup runs in Browse and on OK, so an icon saved for a path is found again when
                // that category is edited.
                var iconPath = StiPlaceIconHelper.GetIconPath(info.Path);
                if (File.Exists(iconPath))
                {
                    try
                    {
                        // The file is read fully into memory and decoded from a MemoryStream, so
                        // the image holds no open handle on the file.
                        this.folderIcon = File.ReadAllBytes(iconPath);
                        var bi = new BitmapImage();
                        bi.BeginInit();
                        bi.StreamSource = new MemoryStream(this.folderIcon);
                        bi.EndInit();
                        this.pictureBox.Source = bi;
                        this.textBlockDropImageFileHere.Visibility = Visibility.Hidden;
                    }
                    catch
                    {
                        // On a read or decode failure the preview is cleared and the drop hint is
                        // shown again.
                        this.pictureBox.Source = null;
                        this.textBlockDropImageFileHere.Visibility = Visibility.Visible;
                    }
                }
            }
            // Clears any flag that TextChanged raised while the text boxes were filled above, so
            // only later edits count as a typed name.
            this.isNameChanged = false;

            this.KeyDown += new System.Windows.Input.KeyEventHandler(ThisKeyDown);
            this.Loaded += new RoutedEventHandler(ThisLoaded);
        }

        private void ThisLoaded(object sender, RoutedEventArgs e)
        {
            // The handler detaches itself so the name box gets focus only on the first load.
            this.Loaded -= new RoutedEventHandler(ThisLoaded);
            this.tbName.Focus();
        }

        private void ThisKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Escape closes without setting DialogResult, so ShowDialog does not return true and
            // FolderName and FolderPath keep their earlier values.
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                e.Handled = true;
                this.Close();
            }
        }

        private void ThisOKButtonClick(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            this.errorMessageName.Text = string.Empty;
            this.errorMessageName.Visibility = Visibility.Hidden;

            this.errorMessagePath.Text = string.Empty;
            this.errorMessagePath.Visibility = Visibility.Hidden;

            // Lower-cased with the invariant culture for a case-insensitive comparison, so
            // "Reports" clashes with an existing "reports". Nothing is trimmed, so " Reports" does
            // not clash.
            var basePartPath = this.tbName.Text.ToLowerInvariant();

            // An empty name only moves focus back to the name box and shows no error message.
            if (basePartPath.Length == 0)
            {
                this.tbName.Focus();
                return;
            }

            foreach (StiCategoryInfo categoryInfo in this.mainWindow.Data.Categories)
            {
                // The edited category (the same reference as info) is skipped, so keeping its name
                // or changing only its case is accepted.
                if (categoryInfo != info && categoryInfo.Name.ToLowerInvariant() == basePartPath)
                {
                    this.errorMessageName.Text = string.Format(StiLocalization.Get("DesignerFx", "AlreadyExists"),
                        this.tbName.Text);
                    this.errorMessageName.Visibility = Visibility.Visible;
                    this.tbName.Focus();
                    return;
                }
            }

            // The path must name an existing directory. No directory is created here.
            if (string.IsNullOrEmpty(this.tbFolder.Text) || !Directory.Exists(this.tbFolder.Text))
            {
                this.errorMessagePath.Text = "The path is not correct";
                this.errorMessagePath.Visibility = Visibility.Visible;
                this.tbFolder.Focus();
                return;
            }

            // The accepted values are stored before the icon work, because FolderPath below reads
            // them.
            this.folderName = this.tbName.Text;
            this.folderPath = this.tbFolder.Text;

            var iconPath = StiPlaceIconHelper.GetIconPath(this.FolderPath);
            try
            {
                // Creates the icon's directory and removes any old icon file. Errors here are
                // swallowed, so they do not stop the dialog from closing with OK.
                Directory.CreateDirectory(Path.GetDirectoryName(iconPath));
                if (File.Exists(iconPath))
                    File.Delete(iconPath);
            }
            catch
            { }

            // With no icon chosen, the old file has just been deleted and nothing is written, so
            // removing the image takes effect on OK. Write errors are swallowed as well.
            if (this.folderIcon != null)
            {
                try
                {
                    File.WriteAllBytes(iconPath, this.folderIcon);
                }
                catch
                { }
            }

            // Setting DialogResult closes the dialog and makes ShowDialog return true.
            this.DialogResult = true;
        }

        private void OnBrowseClick(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            using (var folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.tbFolder.Text = folderBrowserDialog.SelectedPath;
                    // The name follows the chosen folder only while the user has not typed one.
                    // For example, picking C:\Data\Sales fills in "Sales".
                    if (!this.isNameChanged)
                    {
                        this.tbName.Text = new DirectoryInfo(folderBrowserDialog.SelectedPath).Name;
                        // Assigning tbName.Text above raises TextChanged, which sets the flag.
                        // Resetting it here lets a later Browse overwrite this auto-filled name
                        // again.
                        this.isNameChanged = false;
                    }

                    // Picks up an icon already stored for the chosen folder. If none exists, the
                    // current icon and preview stay as they are.
                    var iconPath = StiPlaceIconHelper.GetIconPath(folderBrowserDialog.SelectedPath);
                    if (File.Exists(iconPath))
                    {
                        try
                        {
                            var file = File.ReadAllBytes(iconPath);
                            var bi = new BitmapImage();
                            bi.BeginInit();
                            bi.StreamSource = new MemoryStream(file);
                            bi.EndInit();
                            this.pictureBox.Source = bi;
                            // folderIcon is replaced only once the image has decoded successfully.
                            this.folderIcon = file;
                            this.textBlockDropImageFileHere.Visibility = Visibility.Hidden;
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

        private void groupBoxFilesPreviewDrop(object sender, DragEventArgs e)
        {
            e.Handled = true;
            if (e.Data == null)
                return;

            // Only file drops are handled. Other data formats give null here and the drop is
            // ignored.
            var fileNames = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (fileNames == null || fileNames.Length == 0)
                return;

            // Files are tried in order, and the first one with an image extension ends the method
            // whether or not it loads. For example, dropping a.txt, b.png and c.jpg uses b.png.
            foreach (var filePath in fileNames.Where(f => f != null))
            {
                var type = StiResourceTypeHelper.GetTypeFromExtension(Path.GetExtension(filePath).ToLowerInvariant());
                if (type != null && type == StiResourceType.Image)
                {
                    try
                    {
                        var file = File.ReadAllBytes(filePath);
                        var bi = new BitmapImage();
                        bi.BeginInit();
                        bi.StreamSource = new MemoryStream(file);
                        bi.EndInit();
                        this.pictureBox.Source = bi;
                        this.textBlockDropImageFileHere.Visibility = Visibility.Hidden;
                        this.folderIcon = file;
                        return;
                    }
                    catch
                    {
                        this.pictureBox.Source = null;
                        this.textBlockDropImageFileHere.Visibility = Visibility.Visible;
                        return;
                    }
                }
            }
        }

        private void groupBoxFilesPreviewDragOver(object sender, DragEventArgs e)
        {
            // Starts as None so that drags without a file list show the no-drop cursor. Extensions
            // are not checked here, only when the files are dropped.
            e.Effects = DragDropEffects.None;
            e.Handled = true;
            if (e.Data == null)
                return;

            var fileNames = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (fileNames == null || fileNames.Length == 0)
                return;

            e.Effects = DragDropEffects.Move;
        }

        /// <summary>
        /// Clears the preview and the bytes. The stored icon file is deleted only when OK is
        /// pressed.
        /// </summary>
        private void buttonRemoveImageClick(object sender, RoutedEventArgs e)
        {
            this.textBlockDropImageFileHere.Visibility = Visibility.Visible;
            this.pictureBox.Source = null;
            this.folderIcon = null;
        }

        private void buttonImageOpenClick(object sender, RoutedEventArgs e)
        {
            using (var openFileDialog = new System.Windows.Forms.OpenFileDialog())
            {
                // The second filter entry allows any file to be picked. A file that is not an
                // image then fails to decode and lands in the catch.
                openFileDialog.Filter = "Image Files(*.TIFF;*.TIF;*.PNG;*.BMP;*.JPG;*.GIF;*.ICO)|*.TIFF;*.TIF;*.PNG;*.BMP;*.JPG;*.GIF;*.ICO|All files (*.*)|*.*";
                openFileDialog.RestoreDirectory = true;
                if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        var file = File.ReadAllBytes(openFileDialog.FileName);
                        var bi = new BitmapImage();
                        bi.BeginInit();
                        bi.StreamSource = new MemoryStream(file);
                        bi.EndInit();
                        this.pictureBox.Source = bi;
                        this.textBlockDropImageFileHere.Visibility = Visibility.Hidden;
                        this.folderIcon = file;
                    }
                    catch
                    {
                        this.pictureBox.Source = null;
                        this.textBlockDropImageFileHere.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Raised for every change of the text, including assignments made in code.
        /// </summary>
        private void tbName_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            this.isNameChanged = true;
        }
    }
}
