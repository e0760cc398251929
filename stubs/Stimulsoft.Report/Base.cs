/*
 * Stand-in for the reporting library's base services (namespace Stimulsoft.Base and its parts):
 * screen scale, string helpers, error display, logging, sample data, file and resource helpers,
 * designer locations, licence events and JSON (handed on to Newtonsoft.Json). Only the members
 * that the program calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Stimulsoft.Base
{
    public enum SystemScaleID { Scale100, Scale125, Scale150, Scale200 }

    public class StiWindowsScale
    {
        public double Scale { get; set; }
    }

    public static class SystemWinApi
    {
        /// <summary>The screen's scale, from its resolution (96 dpi is 100 %).</summary>
        public static StiWindowsScale GetWindowsScale()
        {
            try
            {
                using (var g = Graphics.FromHwnd(IntPtr.Zero))
                    return new StiWindowsScale { Scale = Math.Round(g.DpiX / 96f, 2) };
            }
            catch
            {
                return new StiWindowsScale { Scale = 1 };
            }
        }

        public static SystemScaleID GetSystemScaleID()
        {
            var scale = GetWindowsScale().Scale;
            if (scale >= 2) return SystemScaleID.Scale200;
            if (scale >= 1.5) return SystemScaleID.Scale150;
            if (scale >= 1.25) return SystemScaleID.Scale125;
            return SystemScaleID.Scale100;
        }
    }

    public static class StiStringExt
    {
        public static bool StartsWithInvariantIgnoreCase(this string str, string value)
        {
            return str != null && str.StartsWith(value, StringComparison.InvariantCultureIgnoreCase);
        }
    }

    public class StiStringCollection : List<string>
    {
    }

    public static class StiHint
    {
        /// <summary>A menu or window caption: the text without a trailing ellipsis or colon.</summary>
        public static string CreateHint(string text)
        {
            return text == null ? null : text.TrimEnd('.', ':', ' ');
        }
    }

    /// <summary>
    /// Shows the program's dialogs and messages. Answer, when set, takes the place of the user:
    /// it gets the dialog (or the message text) and gives the result.
    /// </summary>
    public static class StiDialogs
    {
        public static Func<object, DialogResult> Answer;

        public static DialogResult Show(CommonDialog dialog)
        {
            return Answer != null ? Answer(dialog) : dialog.ShowDialog();
        }

        public static DialogResult Show(Form form)
        {
            return Answer != null ? Answer(form) : form.ShowDialog();
        }

        public static void Message(string text)
        {
            if (Answer != null) Answer(text);
            else MessageBox.Show(text);
        }
    }

    public static class StiExceptionProvider
    {
        public static void Show(Exception exception)
        {
            StiDialogs.Message(exception.Message);
        }
    }

    public static class StiLogService
    {
        public static void Write(Type type, string message)
        {
            Trace.WriteLine(string.Format("{0}: {1}", type.Name, message));
        }

        public static void Write(Type type, Exception exception)
        {
            Write(type, exception.ToString());
        }
    }

    public static class StiFriendlyData
    {
        /// <summary>Every XML data set in the folder, read with its schema.</summary>
        public static List<DataSet> GetFromFolder(string folder)
        {
            var list = new List<DataSet>();
            foreach (var file in Directory.GetFiles(folder, "*.xml"))
            {
                var dataSet = new DataSet(Path.GetFileNameWithoutExtension(file));
                dataSet.ReadXml(file);
                list.Add(dataSet);
            }
            return list.Count == 0 ? null : list;
        }
    }

    public static class StiFileUtils
    {
        /// <summary>Clears the read-only flag of an existing file so it can be written.</summary>
        public static void ProcessReadOnly(string path)
        {
            if (File.Exists(path) && (File.GetAttributes(path) & FileAttributes.ReadOnly) != 0)
                File.SetAttributes(path, File.GetAttributes(path) & ~FileAttributes.ReadOnly);
        }
    }
}

namespace Stimulsoft.Base
{
    /// <summary>Stand-in for the licence state: no key is ever installed here, so it never changes.</summary>
    public static class StiLicense
    {
        public static event EventHandler LicenseChanged { add { } remove { } }
    }
}

namespace Stimulsoft.Base.Services
{
    /// <summary>Names the menu image of a service class; a service without one gets none.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StiServiceBitmapAttribute : Attribute
    {
        public StiServiceBitmapAttribute(string resourceName)
        {
            ResourceName = resourceName;
        }

        public string ResourceName { get; }

        public static Image GetImage(Type type)
        {
            var attr = (StiServiceBitmapAttribute)GetCustomAttribute(type, typeof(StiServiceBitmapAttribute));
            if (attr == null) return null;
            var stream = type.Assembly.GetManifestResourceStream(attr.ResourceName);
            return stream == null ? null : Image.FromStream(stream);
        }
    }
}

namespace Stimulsoft.Base.Json
{
    public enum Formatting { None, Indented }

    /// <summary>Hands on to Newtonsoft.Json.</summary>
    public static class JsonConvert
    {
        public static string SerializeObject(object value, Formatting formatting)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(value, (Newtonsoft.Json.Formatting)formatting);
        }

        public static T DeserializeObject<T>(string value)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(value);
        }
    }
}

namespace Stimulsoft.Report.Dictionary
{
    public enum StiResourceType { Unknown, Image, Report, Data }
}

namespace Stimulsoft.Report.Helpers
{
    using Stimulsoft.Report.Dictionary;

    public static class StiResourceTypeHelper
    {
        public static StiResourceType GetTypeFromExtension(string extension)
        {
            switch (extension)
            {
                case ".png": case ".jpg": case ".jpeg": case ".gif": case ".bmp": case ".ico": case ".emf": case ".wmf":
                    return StiResourceType.Image;
                case ".mrt":
                    return StiResourceType.Report;
                case ".xml": case ".json": case ".csv":
                    return StiResourceType.Data;
            }
            return StiResourceType.Unknown;
        }
    }
}
