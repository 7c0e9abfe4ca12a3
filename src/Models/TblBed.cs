/*
 * A bed row holding a room number, the bed's own number, a status byte and a description. Its
 * constructor gives each new bed empty sets for receptions, status history and food reservations,
 * so these collections are not null before anything loads them.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;

    public partial class TblBed
    {
        public TblBed()
        {
            // With lazy loading turned off in UnitOfWork, these sets stay empty on loaded beds
            // unless the query lists them in includeProperties.
            TblBedReceptions = new HashSet<TblBedReception>();
            TblBedStatusHistories = new HashSet<TblBedStatusHistory>();
            TblFoodReservations = new HashSet<TblFoodReservation>();
        }

        public int Id { get; set; }
        public int Room { get; set; }
        public int Number { get; set; }
        public byte Status { get; set; }
        public string Des { get; set; }

        public virtual TblRoom TblRoom { get; set; }
        public virtual TblBedStatu TblBedStatu { get; set; }
        public virtual ICollection<TblBedReception> TblBedReceptions { get; set; }
        public virtual ICollection<TblBedStatusHistory> TblBedStatusHistories { get; set; }
        public virtual ICollection<TblFoodReservation> TblFoodReservations { get; set; }
    }
}
