/*
 * Holds one tblBigOffice row: an int ID and bigOfficeName.
 */
namespace AlvoFen.Models
{
    public partial class tblBigOffice
    {
        public int ID { get; set; }
        public string bigOfficeName { get; set; }
    }
}
