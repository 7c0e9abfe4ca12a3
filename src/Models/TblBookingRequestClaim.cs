/*
 * Links a booking request to a claim; Claim is a byte like TblClaim.Id, and BookingRequest is an
 * int.
 */
namespace AlvoFen.Models
{
    public partial class TblBookingRequestClaim
    {
        public int Id { get; set; }
        public byte Claim { get; set; }
        public int BookingRequest { get; set; }
    
        public virtual TblBookingRequest TblBookingRequest { get; set; }
        public virtual TblClaim TblClaim { get; set; }
    }
}
