/*
 * Groups booking requests under one booking code and one user, with a date, Des, five free text
 * fields and Temp and Remove flags.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class TblBookingRequestGroup
    {
        public TblBookingRequestGroup()
        {
            // Starts as an empty set so requests can be added to a new group without a null check.
            this.TblBookingRequests = new HashSet<TblBookingRequest>();
        }
    
        public int Id { get; set; }
        public System.DateTime Date { get; set; }
        public string Des { get; set; }
        public bool Temp { get; set; }
        public byte BookingCode { get; set; }
        public bool Remove { get; set; }
        /// <summary>
        /// Text1 to Text5 are independent strings, and any of them may be null.
        /// </summary>
        public string Text1 { get; set; }
        public string Text2 { get; set; }
        public string Text3 { get; set; }
        public string Text4 { get; set; }
        public string Text5 { get; set; }
        public int User { get; set; }
    
        public virtual TblUser TblUser { get; set; }
        public virtual TblBookingCode TblBookingCode { get; set; }
        public virtual ICollection<TblBookingRequest> TblBookingRequests { get; set; }
    }
}
