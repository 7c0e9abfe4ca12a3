/*
 * Pairs a trip with a booking service by their two integer ids.
 */
namespace AlvoFen.Models
{
    public partial class TripBookingService
    {
        public int TripId { get; set; }
        public int BookingServiceId { get; set; }
    }
}
