/*
 * Holds a nullable capacity for one pair of trip and booking code.
 */
namespace AlvoFen.Models
{
    public partial class TripCapacity
    {
        public int TripId { get; set; }
        public int BookingCodeId { get; set; }
        public int? Capacity { get; set; }
    }
}
