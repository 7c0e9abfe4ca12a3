/*
 * Minimal row with a long key and a Title.
 */
namespace AlvoFen.Models
{
    public partial class TblTest
    {
        public long Id { get; set; }
        public string Title { get; set; }
    }
}
