/*
 * Plain row holding an id, a Title and a NationalCode.
 */
namespace AlvoFen.Models
{
    public partial class TblTemp
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string NationalCode { get; set; }
    }
}
