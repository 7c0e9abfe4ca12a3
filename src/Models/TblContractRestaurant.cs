/*
 * Links one contract to one restaurant through two int ids and references to both rows.
 */
namespace AlvoFen.Models
{
    public partial class TblContractRestaurant
    {
        public int Id { get; set; }
        public int Contract { get; set; }
        public int Restaurant { get; set; }
    
        public virtual TblContract TblContract { get; set; }
        public virtual TblRestaurant TblRestaurant { get; set; }
    }
}
