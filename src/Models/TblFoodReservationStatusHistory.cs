/*
 * Records one status change of a food reservation: the byte status, time, user and Des text.
 */
namespace AlvoFen.Models
{
    using System;
    
    public partial class TblFoodReservationStatusHistory
    {
        /// <summary>
        /// A Guid key, so ids can be made without reading the table.
        /// </summary>
        public System.Guid Id { get; set; }
        public byte Status { get; set; }
        public System.DateTime Time { get; set; }
        public int User { get; set; }
        public string Des { get; set; }
        public int Reservation { get; set; }
    
        public virtual TblFoodReservation TblFoodReservation { get; set; }
        public virtual TblFoodReservationStatu TblFoodReservationStatu { get; set; }
    }
}
