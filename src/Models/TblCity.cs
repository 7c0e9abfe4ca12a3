/*
 * Models a city with a short key, a title, a byte state and an Enable flag, linked to its state
 * and to booking requests, confirmations and routes. Each of those three row types appears in two
 * collections, one plain and one suffixed 1. The confirmation pair mirrors the two city references
 * that TblBookingRequestConfirmation holds (TblCity and TblCity1).
 */
namespace AlvoFen.Models
{
    using System.Collections.Generic;

    public partial class TblCity
    {
        public TblCity()
        {
            // All six sets start empty so a new city can collect related rows without null checks.
            this.TblBookingRequests = new HashSet<TblBookingRequest>();
            this.TblBookingRequests1 = new HashSet<TblBookingRequest>();
            this.TblBookingRequestConfirmations = new HashSet<TblBookingRequestConfirmation>();
            this.TblBookingRequestConfirmations1 = new HashSet<TblBookingRequestConfirmation>();
            this.TblRoutes = new HashSet<TblRoute>();
            this.TblRoutes1 = new HashSet<TblRoute>();
        }

        /// <summary>
        /// A short key, so there are at most 65,536 distinct ids.
        /// </summary>
        public short Id { get; set; }
        public string Title { get; set; }
        public byte State { get; set; }
        public bool Enable { get; set; }

        public virtual ICollection<TblBookingRequest> TblBookingRequests { get; set; }
        public virtual ICollection<TblBookingRequest> TblBookingRequests1 { get; set; }
        public virtual ICollection<TblBookingRequestConfirmation> TblBookingRequestConfirmations { get; set; }
        public virtual ICollection<TblBookingRequestConfirmation> TblBookingRequestConfirmations1 { get; set; }
        public virtual TblState TblState { get; set; }
        public virtual ICollection<TblRoute> TblRoutes { get; set; }
        public virtual ICollection<TblRoute> TblRoutes1 { get; set; }
    }
}
