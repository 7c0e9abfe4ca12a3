// Stand-in for Stimulsoft.Base (Stimulsoft Reports, not served here): the license loader and the JSON-to-DataSet converter.
using System.Data;
using Newtonsoft.Json.Linq;

namespace Stimulsoft.Base
{
    public static class StiLicense
    {
        // No license key exists in this stand-in: the file is not read, and a missing file changes nothing.
        public static void LoadFromFile(string path) { }
    }

    public static class StiJsonToDataSetConverterV2
    {
        // A top-level object: each property holding an array of objects becomes a table (one row per object),
        // each property holding an object a one-row table, both named by the property; other properties are skipped.
        // A top-level array of objects becomes one table named "root".
        // Columns are the property names of the rows; a value that is itself an object or array is kept as its JSON text.
        public static DataSet GetDataSet(string json)
        {
            var ds = new DataSet();
            var token = JToken.Parse(json);
            if (token is JArray rootArray)
                AddTable(ds, "root", rootArray);
            else if (token is JObject root)
                foreach (var property in root.Properties())
                {
                    if (property.Value is JArray array) AddTable(ds, property.Name, array);
                    else if (property.Value is JObject obj) AddTable(ds, property.Name, new JArray(obj));
                }
            return ds;
        }

        static void AddTable(DataSet ds, string name, JArray rows)
        {
            var table = ds.Tables.Add(name);
            foreach (var row in rows)
            {
                if (!(row is JObject obj)) continue;
                var dataRow = table.NewRow();
                foreach (var p in obj.Properties())
                {
                    if (!table.Columns.Contains(p.Name)) table.Columns.Add(p.Name, typeof(object));
                    dataRow[p.Name] = p.Value is JValue v
                        ? v.Value ?? System.DBNull.Value
                        : p.Value.ToString(Newtonsoft.Json.Formatting.None);
                }
                table.Rows.Add(dataRow);
            }
        }
    }
}
