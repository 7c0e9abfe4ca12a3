/*
 * Property bag for one diagram row: name, two integer ids, nullable version and binary definition.
 */
namespace AlvoFen.Models
{
    public partial class sysdiagram
    {
        public string name { get; set; }
        public int principal_id { get; set; }
        public int diagram_id { get; set; }
        public System.Nullable<int> version { get; set; }
        public byte[] definition { get; set; }
    }
}
