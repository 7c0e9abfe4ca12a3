/*
 * Has the same price and cancellation fee fields as TblFlightDefaultTariff, but for one trip given
 * by Trip and its TblTrip reference.
 */
namespace AlvoFen.Models
{
    public partial class TblFlightTripTariff
    {
        public int Id { get; set; }
        public int Trip { get; set; }
        public int Price { get; set; }
        public int Under2 { get; set; }
        public int Under12 { get; set; }
        public int CancellationFee3DaysAgo { get; set; }
        public int CancellationFee24HoursAgo { get; set; }
        public int CancellationFeeLessThan24HoursAgo { get; set; }
    
        public virtual TblTrip TblTrip { get; set; }
    }
}
