// Stand-in for Stimulsoft.Report.Mvc's StiMvcViewer (Stimulsoft Reports, not served here): instead of the
// interactive viewer it answers a plain HTML page: the report's name and one table per data table registered.
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace Stimulsoft.Report.Mvc
{
    public static class StiMvcViewer
    {
        const string SessionKey = "Stimulsoft.Report.Mvc.StiMvcViewer.Report";
        // Used when there is no session: the last report by user name.
        static readonly ConcurrentDictionary<string, StiReport> LastReports = new ConcurrentDictionary<string, StiReport>();

        public static ActionResult GetReportResult(StiReport report)
        {
            Remember(report);
            return Page(report);
        }

        // The viewer's follow-up requests: answered with the page of the last report shown to this user.
        public static ActionResult ViewerEventResult()
        {
            var report = GetReportObject();
            return report == null ? (ActionResult)new HttpNotFoundResult("No report has been shown") : Page(report);
        }

        // The report last shown to this user, or null.
        public static StiReport GetReportObject()
        {
            var session = HttpContext.Current?.Session;
            if (session != null) return session[SessionKey] as StiReport;
            return LastReports.TryGetValue(UserName(), out var report) ? report : null;
        }

        static void Remember(StiReport report)
        {
            var session = HttpContext.Current?.Session;
            if (session != null) session[SessionKey] = report;
            else LastReports[UserName()] = report;
        }

        static string UserName() => HttpContext.Current?.User?.Identity?.Name ?? "";

        static ActionResult Page(StiReport report)
        {
            // Only the characters HTML needs escaped (Mono's WebUtility would also turn Persian letters into entities).
            string Escape(object value) => Convert.ToString(value, CultureInfo.InvariantCulture)
                .Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&#39;");
            var dir = StiOptions.Viewer.RightToLeft == StiRightToLeftType.Yes ? "rtl" : "ltr";
            var html = new StringBuilder();
            html.Append("<!DOCTYPE html>\n<html dir=\"").Append(dir).Append("\"><head><meta charset=\"utf-8\"><title>")
                .Append(Escape(report.ReportName)).Append("</title></head>\n<body>\n<h1>").Append(Escape(report.ReportName)).Append("</h1>\n");
            foreach (var ds in report.DataStore)
                foreach (DataTable table in ds.Tables)
                {
                    html.Append("<h2>").Append(Escape(table.TableName)).Append("</h2>\n<table border=\"1\">\n<tr>");
                    foreach (DataColumn column in table.Columns) html.Append("<th>").Append(Escape(column.ColumnName)).Append("</th>");
                    html.Append("</tr>\n");
                    foreach (DataRow row in table.Rows)
                    {
                        html.Append("<tr>");
                        foreach (var cell in row.ItemArray) html.Append("<td>").Append(Escape(cell)).Append("</td>");
                        html.Append("</tr>\n");
                    }
                    html.Append("</table>\n");
                }
            html.Append("</body></html>\n");
            return new ContentResult { Content = html.ToString(), ContentType = "text/html", ContentEncoding = Encoding.UTF8 };
        }
    }
}
