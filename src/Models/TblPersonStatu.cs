/*
 * Byte-keyed status lookup holding a Title and a Des text.
 */
namespace AlvoFen.Models
{
    public partial class TblPersonStatu
    {
        public byte Id { get; set; }
        public string Title { get; set; }
        public string Des { get; set; }
    }
}
