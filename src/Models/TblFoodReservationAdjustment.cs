/*
 * Records an adjustment to a food reservation with a decimal Price, an int Adjustment and a
 * Checkout flag.
 */
namespace AlvoFen.Models
{
    public partial class TblFoodReservationAdjustment
    {
        public int Id { get; set; }
        public int FoodReservation { get; set; }
        public decimal Price { get; set; }
        public int Adjustment { get; set; }
        public bool Checkout { get; set; }
    
        public virtual TblFoodReservation TblFoodReservation { get; set; }
    }
}
