/*
 * Records one status change of a booking request: the byte status, its time, the user and Des
 * text.
 */
namespace AlvoFen.Models
{
    using System;
    
    public partial class TblBookingRequestStatusHistory
    {
        /// <summary>
        /// A Guid key, so an id can be made without reading the table.
        /// </summary>
        public System.Guid Id { get; set; }
        public int BookingRequest { get; set; }
        public byte Status { get; set; }
        public System.DateTime Time { get; set; }
        public int User { get; set; }
        public string Des { get; set; }
    
        public virtual TblBookingRequest TblBookingRequest { get; set; }
        public virtual TblBookingRequestStatu TblBookingRequestStatu { get; set; }
    }
}
