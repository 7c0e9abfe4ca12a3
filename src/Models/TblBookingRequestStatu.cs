/*
 * Models one booking request status keyed by a byte, with the requests in that status and the
 * history rows that record it.
 */
namespace AlvoFen.Models
{
    using System.Collections.Generic;
    
    public partial class TblBookingRequestStatu
    {
        public TblBookingRequestStatu()
        {
            // Both sets start empty so a new status can take requests and history rows at once.
            this.TblBookingRequests = new HashSet<TblBookingRequest>();
            this.TblBookingRequestStatusHistories = new HashSet<TblBookingRequestStatusHistory>();
        }
    
        public byte Id { get; set; }
        public string Title { get; set; }
        public string Des { get; set; }
        /// <summary>
        /// A byte separate from Id, so its values run from 0 to 255.
        /// </summary>
        public byte Confirmation { get; set; }
    
        public virtual ICollection<TblBookingRequest> TblBookingRequests { get; set; }
        public virtual ICollection<TblBookingRequestStatusHistory> TblBookingRequestStatusHistories { get; set; }
    }
}
