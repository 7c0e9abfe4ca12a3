// Stand-in for Stimulsoft.Report (Stimulsoft Reports, not served here): a report that carries a name and the data
// registered for it. Nothing is laid out: the viewer (Mvc.cs) shows the data as plain HTML tables.
//
// The .mrt report files are read as plain XML; the only thing taken from them is the report's name, the text of the
// first ReportName element (or else a ReportName attribute of the root element), e.g.
//   <StiSerializer><ReportName>NReport1</ReportName></StiSerializer>
// With neither, the name is the file name without its extension.
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Stimulsoft.Report
{
    public class StiReport
    {
        public string ReportName { get; set; } = "Report";

        public Dictionary.StiDictionary Dictionary { get; }

        // The data sets given to RegData, in order.
        internal List<DataSet> DataStore { get; } = new List<DataSet>();

        public StiReport() { Dictionary = new Dictionary.StiDictionary(this); }

        public static StiReport CreateNewReport() => new StiReport();

        public void Load(string path)
        {
            var root = XDocument.Load(path).Root;
            ReportName = root.Descendants("ReportName").FirstOrDefault()?.Value
                ?? root.Attribute("ReportName")?.Value
                ?? Path.GetFileNameWithoutExtension(path);
        }

        public void RegData(DataSet dataSet) => DataStore.Add(dataSet);
    }

    public enum StiRightToLeftType { No, Yes }

    public static class StiOptions
    {
        public static class Viewer
        {
            // Direction of the viewer's page.
            public static StiRightToLeftType RightToLeft { get; set; } = StiRightToLeftType.No;
        }
    }
}

namespace Stimulsoft.Report.Dictionary
{
    // The report's data dictionary: the databases (data set names) and data sources (tables) it knows of.
    public class StiDictionary
    {
        readonly StiReport _report;

        internal StiDictionary(StiReport report) { _report = report; }

        public StiDatabaseCollection Databases { get; } = new StiDatabaseCollection();

        public StiDataSourcesCollection DataSources { get; } = new StiDataSourcesCollection();

        // Brings the dictionary in line with the data registered by RegData.
        public void Synchronize()
        {
            foreach (var ds in _report.DataStore)
            {
                if (!Databases.Contains(ds.DataSetName)) Databases.Add(ds.DataSetName);
                foreach (DataTable table in ds.Tables)
                    if (!DataSources.Contains(table)) DataSources.Add(table);
            }
        }
    }

    public class StiDatabaseCollection : List<string> { }

    public class StiDataSourcesCollection : List<DataTable> { }
}
