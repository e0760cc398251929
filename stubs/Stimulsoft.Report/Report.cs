/*
 * Stand-in for the reporting library's report engine. A template is a plain XML file that Save
 * writes and Load reads: the report's attributes, an optional ReportImage (PNG in base64), and its
 * pages with their text components. Render copies the pages to RenderedPages; a page draws itself
 * to a picture. A document file is the same format holding the rendered pages.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Engine;

namespace Stimulsoft.Report
{
    public enum StiCalculationMode { Interpretation, Compilation }

    public class StiPagesCollection : List<StiPage>
    {
    }

    public class StiReport : IDisposable
    {
        public StiPagesCollection Pages { get; } = new StiPagesCollection();
        public StiPagesCollection RenderedPages { get; } = new StiPagesCollection();
        public List<DataSet> DataStore { get; } = new List<DataSet>();
        public StiCalculationMode CalculationMode { get; set; }
        public string ReportGuid { get; set; } = Guid.NewGuid().ToString("N");
        public string ReportName { get; set; } = "Report";
        public Image ReportImage { get; set; }
        public StiReport CompiledReport { get; set; }
        public IStiProgressInformation Progress { get; set; }
        public bool IsRendered { get; private set; }
        public bool IsStopped { get; set; }

        public static string GetReportVersion()
        {
            return typeof(StiReport).Assembly.GetName().Version.ToString();
        }

        /// <summary>Reads a report from a compiled-report file, which holds the template.</summary>
        public static StiReport GetReportFromAssembly(string path, bool loadDocument)
        {
            var report = new StiReport();
            report.Load(path);
            return report;
        }

        public void RegData(DataSet dataSet)
        {
            DataStore.Add(dataSet);
        }

        public void Load(string path)
        {
            var root = XElement.Load(path);
            ReportName = (string)root.Attribute("name") ?? Path.GetFileNameWithoutExtension(path);
            ReportGuid = (string)root.Attribute("guid") ?? ReportGuid;
            CalculationMode = (StiCalculationMode)Enum.Parse(typeof(StiCalculationMode), (string)root.Attribute("calculationMode") ?? "Interpretation");
            var image = (string)root.Element("ReportImage");
            ReportImage = image == null ? null : Image.FromStream(new MemoryStream(Convert.FromBase64String(image)));
            Pages.Clear();
            Pages.AddRange(root.Elements("Page").Select(p => StiPage.FromXml(this, p)));
            RenderedPages.Clear();
            IsRendered = false;
            if ((bool?)root.Attribute("document") == true)
            {
                RenderedPages.AddRange(Pages.Select(p => p.Clone()));
                IsRendered = true;
            }
        }

        public void Save(string path)
        {
            Write(path, Pages, false);
        }

        public void SaveDocument(string path)
        {
            Write(path, RenderedPages, true);
        }

        private void Write(string path, StiPagesCollection pages, bool document)
        {
            var root = new XElement("StiReport", new XAttribute("name", ReportName), new XAttribute("guid", ReportGuid),
                new XAttribute("calculationMode", CalculationMode), new XAttribute("document", document));
            if (ReportImage != null)
                using (var ms = new MemoryStream())
                {
                    ReportImage.Save(ms, ImageFormat.Png);
                    root.Add(new XElement("ReportImage", Convert.ToBase64String(ms.ToArray())));
                }
            root.Add(pages.Select(p => p.ToXml()));
            root.Save(path);
        }

        public void Render()
        {
            IsStopped = false;
            RenderedPages.Clear();
            // Pages are copied as they stand and the data sets in DataStore are not used; the
            // library's engine fills the report's bands from the registered data.
            RenderedPages.AddRange(Pages.Select(p => p.Clone()));
            IsRendered = true;
        }

        public void RenderWithWpf()
        {
            // This is the same as Render here; the library renders through its WPF engine.
            Render();
        }

        public void Dispose()
        {
            ReportImage?.Dispose();
        }
    }
}

namespace Stimulsoft.Report.Engine
{
    public interface IStiProgressInformation
    {
    }
}

namespace Stimulsoft.Report.Components
{
    public abstract class StiComponent
    {
        public string Name { get; set; }
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; } = 100;
        public float Height { get; set; } = 20;
        public RectangleF ClientRectangle => new RectangleF(Left, Top, Width, Height);
    }

    public class StiText : StiComponent
    {
        public string Text { get; set; }
    }

    /// <summary>A page; sizes in pixels at 100 % zoom.</summary>
    public class StiPage : StiComponent
    {
        public StiPage(StiReport report)
        {
            Report = report;
            Name = "Page" + (report.Pages.Count + 1);
            Width = 794;
            Height = 1123;
        }

        public StiReport Report { get; }
        public List<StiText> Components { get; } = new List<StiText>();

        public StiPage Clone()
        {
            var page = new StiPage(Report) { Name = Name, Width = Width, Height = Height };
            page.Components.AddRange(Components.Select(c => new StiText { Name = c.Name, Text = c.Text, Left = c.Left, Top = c.Top, Width = c.Width, Height = c.Height }));
            return page;
        }

        internal static StiPage FromXml(StiReport report, XElement element)
        {
            var page = new StiPage(report) { Name = (string)element.Attribute("name"), Width = (float?)element.Attribute("width") ?? 794, Height = (float?)element.Attribute("height") ?? 1123 };
            page.Components.AddRange(element.Elements("Text").Select(t => new StiText
            {
                Name = (string)t.Attribute("name"), Text = t.Value,
                Left = (float)t.Attribute("left"), Top = (float)t.Attribute("top"),
                Width = (float)t.Attribute("width"), Height = (float)t.Attribute("height")
            }));
            return page;
        }

        internal XElement ToXml()
        {
            return new XElement("Page", new XAttribute("name", Name), new XAttribute("width", Width), new XAttribute("height", Height),
                Components.Select(c => new XElement("Text", new XAttribute("name", c.Name ?? ""), new XAttribute("left", c.Left), new XAttribute("top", c.Top),
                    new XAttribute("width", c.Width), new XAttribute("height", c.Height), c.Text)));
        }

        /// <summary>Draws the page at the zoom (1 is 100 %) with its top left corner at the origin.</summary>
        public void Draw(Graphics g, float zoom, bool dotMatrix = false)
        {
            g.FillRectangle(Brushes.White, 0, 0, Width * zoom, Height * zoom);
            g.DrawRectangle(Pens.Gray, 0, 0, Width * zoom - 1, Height * zoom - 1);
            using (var font = dotMatrix ? new Font(FontFamily.GenericMonospace, 10 * zoom) : new Font(FontFamily.GenericSansSerif, 10 * zoom))
                foreach (var text in Components)
                    g.DrawString(text.Text, font, Brushes.Black, new RectangleF(text.Left * zoom, text.Top * zoom, text.Width * zoom, text.Height * zoom));
        }

        public Bitmap GetImage(float zoom)
        {
            var bitmap = new Bitmap(Math.Max(1, (int)(Width * zoom)), Math.Max(1, (int)(Height * zoom)));
            using (var g = Graphics.FromImage(bitmap))
                Draw(g, zoom);
            return bitmap;
        }

        /// <summary>The page drawn to a PNG whose longer side is size pixels.</summary>
        public byte[] GetThumbnailAsBytes(int size)
        {
            using (var bitmap = GetImage(size / Math.Max(Width, Height)))
            using (var ms = new MemoryStream())
            {
                bitmap.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }
    }
}
