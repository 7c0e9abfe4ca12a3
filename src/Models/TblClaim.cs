/*
 * Models a claim type keyed by a byte, with the booking request links that use it.
 */
namespace AlvoFen.Models
{
    using System.Collections.Generic;
    
    public partial class TblClaim
    {
        public TblClaim()
        {
            // Starts as an empty set so a new claim can take links without a null check.
            this.TblBookingRequestClaims = new HashSet<TblBookingRequestClaim>();
        }
    
        public byte Id { get; set; }
        public string Title { get; set; }
        public string Des { get; set; }
    
        public virtual ICollection<TblBookingRequestClaim> TblBookingRequestClaims { get; set; }
    }
}
