/*
 * Holds one document type row: ID, DocType and Description.
 */
namespace AlvoFen.Models
{
    public partial class tblDocType
    {
        public int ID { get; set; }
        public string DocType { get; set; }
        public string Description { get; set; }
    }
}
