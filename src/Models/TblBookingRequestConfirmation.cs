/*
 * Models a confirmation entry for a booking code between two cities, holding six independent bool
 * confirmation flags and references to two other entries of the same type.
 */
namespace AlvoFen.Models
{
    public partial class TblBookingRequestConfirmation
    {
        public string Des { get; set; }
        public byte BookingCode { get; set; }
        /// <summary>
        /// Origin and Destination are short, the same type as TblCity.Id.
        /// </summary>
        public short Origin { get; set; }
        public short Destination { get; set; }
        public bool Confirmation1 { get; set; }
        public bool Confirmation2 { get; set; }
        public bool Confirmation3 { get; set; }
        public bool Confirmation4 { get; set; }
        public bool Confirmation5 { get; set; }
        public bool Confirmation6 { get; set; }
        public int Id { get; set; }
    
        public virtual TblCity TblCity { get; set; }
        public virtual TblCity TblCity1 { get; set; }
        public virtual TblBookingCode TblBookingCode { get; set; }
        /// <summary>
        /// Self references, so an entry can point to two other confirmation entries.
        /// </summary>
        public virtual TblBookingRequestConfirmation TblBookingRequestConfirmation1 { get; set; }
        public virtual TblBookingRequestConfirmation TblBookingRequestConfirmation2 { get; set; }
    }
}
