/*
 * Flat row with no navigation properties, in which every value, including Shomare and both
 * KodMelli fields, is kept as a string.
 */
namespace AlvoFen.Models
{
    public partial class TblTemp2
    {
        public int Id { get; set; }
        public string Shomare { get; set; }
        public string NoeKhodro { get; set; }
        public string Pelak { get; set; }
        public string EdareEstefade { get; set; }
        public string Rannade1 { get; set; }
        public string KodMelli1 { get; set; }
        public string Rannade2 { get; set; }
        public string KodMelli2 { get; set; }
    }
}
