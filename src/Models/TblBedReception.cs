/*
 * Models one reception of a bed for a person over a FromDate to ToDate span, with a byte status
 * and an optional food reservation id.
 */
namespace AlvoFen.Models
{
    using System;

    public partial class TblBedReception
    {
        public int Person { get; set; }
        public System.DateTime FromDate { get; set; }
        public System.DateTime ToDate { get; set; }
        public byte Status { get; set; }
        public string Des { get; set; }
        /// <summary>
        /// Null when no food reservation is linked.
        /// </summary>
        public Nullable<int> FoodReservationId { get; set; }
        public int Id { get; set; }
        public int Bed { get; set; }
        /// <summary>
        /// A byte, so values run from 0 to 255.
        /// </summary>
        public byte Capectity { get; set; }
    
        public virtual TblPerson TblPerson { get; set; }
        public virtual TblBed TblBed { get; set; }
        public virtual TblBedReceptionStatu TblBedReceptionStatu { get; set; }
    }
}
