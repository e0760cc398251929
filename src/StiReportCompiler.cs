/*
 * Prepares a report for viewing. A report in compilation mode is loaded from a cached assembly
 * when one exists; otherwise it is checked and replaced by its CompiledReport when that is set.
 * Reports in other modes pass through unchanged.
 */
using Stimulsoft.Report;
using Stimulsoft.Report.Check;
using System.IO;
using System.Runtime.InteropServices;

namespace Viewer
{
    internal class StiReportCompiler
    {
        #region Methods

        internal static StiReport Compile(string path, StiReport report, ref StiCheckHelper checkHelper)
        {
            if (report.CalculationMode == StiCalculationMode.Compilation)
            {
                var folder = StiFolderHelper.GetCompiledReportsFolder(path);
                // The cache is split by CLR runtime version, and each file name carries the report
                // library version and the ReportGuid, so a change to any of these leads to a cache
                // miss.
                folder = Path.Combine(folder, RuntimeEnvironment.GetSystemVersion());

                var reportName = Path.GetFileNameWithoutExtension(path);
                var assemblyPath = Path.Combine(folder, GetReportAssemblyCacheName(reportName, report));

                // On a cache hit, checkHelper is left as it was passed in. Only a miss builds
                // fresh checks, and it returns null when they report any errors.
                if (File.Exists(assemblyPath))
                {
                    report = StiReport.GetReportFromAssembly(assemblyPath, true);
                }
                else
                {
                    if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);

                    checkHelper = new StiCheckHelper();
                    checkHelper.BuildChecks(report);
                    if (checkHelper.ErrorsCount > 0) return null;

                    report = report.CompiledReport ?? report;
                }
            }

            return report;
        }

        private static string GetReportAssemblyCacheName(string reportFile, StiReport report)
        {
            return $"{reportFile}-{StiReport.GetReportVersion()}-{report.ReportGuid}.dll";
        }

        #endregion
    }
}
