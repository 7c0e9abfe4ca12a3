/*
 * Row pairing a national code and a personnel code with an integer OfficeDepartment, with no
 * navigation properties.
 */
namespace AlvoFen.Models
{
    public partial class TblTemp3
    {
        public int Id { get; set; }
        public string NationalCode { get; set; }
        public string PersonnelCode { get; set; }
        public int OfficeDepartment { get; set; }
    }
}
