/*
 * Creates and caches report thumbnails as .thumb files in a folder's thumbnails directory, with a
 * separate file for each display scale. GetThumbnailFromTemplate returns the cached bytes when
 * they exist. Otherwise it loads the template, takes its ReportImage as PNG or draws its first
 * page, and writes the result. SaveThumbnail writes the first rendered page of a report that has
 * already been rendered.
 */
using Stimulsoft.Base;
using Stimulsoft.Report;
using Stimulsoft.Report.Components;
using System;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;

namespace Viewer
{
    internal class StiThumbnailHelper
    {
        #region Consts

        internal const int DefaultImageSize = 114;

        #endregion

        #region Properties

        /// <summary>
        /// Read from the system on first use and reused for the life of the process.
        /// </summary>
        private static double? scale;

        private static double Scale
        {
            get
            {
                if (!scale.HasValue)
                {

                    scale = SystemWinApi.GetWindowsScale().Scale;
                }

                return scale.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Twice the scaled default size: at scale 1.5 this is (int)(114 * 1.5 * 2) = 342.
        /// </summary>
        private static int ImageSize => (int)(DefaultImageSize * Scale * 2);

        #endregion

        #region Methods

        internal static string GetThumbnailPath(string path)
        {
            var folder = StiFolderHelper.GetThumbnailFolder(path);

            // The scale is always written with a dot, whatever the culture's decimal separator.
            // Scale 1 adds nothing, so a.mrt gives a.thumb at scale 1 and a_x1.25.thumb at scale
            // 1.25.
            var sep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            var scale = Scale.ToString().Replace(sep, ".");
            scale = Scale == 1 ? string.Empty : $"_x{scale}";

            var fileName = $"{Path.GetFileNameWithoutExtension(path)}{scale}.thumb";

            return Path.Combine(folder, fileName);
        }

        internal static byte[] SaveThumbnail(StiReport report, string path)
        {
            // Returns null without writing anything when the report has no rendered pages.
            if (report.RenderedPages.Count == 0) return null;

            var thumbnailPath = GetThumbnailPath(path);

            var thumbnailFolder = Path.GetDirectoryName(thumbnailPath);
            if (!Directory.Exists(thumbnailFolder)) Directory.CreateDirectory(thumbnailFolder);

            var data = report.RenderedPages[0].GetThumbnailAsBytes(ImageSize);
            File.WriteAllBytes(thumbnailPath, data);

            return data;
        }

        internal static byte[] GetThumbnail(string path)
        {
            var thumbnailPath = GetThumbnailPath(path);
            if (!File.Exists(thumbnailPath)) return null;

            return File.ReadAllBytes(thumbnailPath);
        }

        internal static byte[] GetThumbnailFromTemplate(string path)
        {
            var data = GetThumbnail(path);
            if (data != null) return data;

            var add = false;
            using (var report = new StiReport())
            {
                try
                {
                    // A load failure is ignored, and a thumbnail is still produced from whatever
                    // the report then holds.
                    report.Load(path);
                }
                catch { }
                
                //save report thumbnail
                if (report.ReportImage != null)
                {
                    using (var ms = new MemoryStream())
                    {
                        report.ReportImage.Save(ms, ImageFormat.Png);
                        ms.Flush();
                        data = ms.ToArray();
                    }
                }

                //save rendered report thumbnail
                else
                {
                    // A report with no pages gets a temporary blank page so a thumbnail can be
                    // drawn, and that page is removed again afterwards.
                    if (report.Pages.Count == 0)
                    {
                        report.Pages.Add(new StiPage(report));
                        add = true;
                    }

                    data = report.Pages[0].GetThumbnailAsBytes(ImageSize);

                    if (add)
                        report.Pages.Clear();
                }

                var thumbnailPath = GetThumbnailPath(path);
                var thumbnailFolder = Path.GetDirectoryName(thumbnailPath);

                if (!Directory.Exists(thumbnailFolder)) Directory.CreateDirectory(thumbnailFolder);

                File.WriteAllBytes(thumbnailPath, data);

                return data;
            }
        }

        #endregion
    }

}
