/*
 * Links one person to one food reservation group, keyed by a long id.
 */
namespace AlvoFen.Models
{
    public partial class TblFoodReservationShiftPerson
    {
        public long Id { get; set; }
        public int Person { get; set; }
        public int Group { get; set; }
    
        public virtual TblPerson TblPerson { get; set; }
        public virtual TblFoodReservationGroup TblFoodReservationGroup { get; set; }
    }
}
