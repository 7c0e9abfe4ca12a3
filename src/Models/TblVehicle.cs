/*
 * A vehicle row with title, plate, a Type byte alongside a TypeText string, capacity, an Enable
 * flag, description and owning office. The constructor creates empty sets for its drivers, trips,
 * food reservations and bill of ladings.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;

    public partial class TblVehicle
    {
        public TblVehicle()
        {
            TblVehicleDrivers = new HashSet<TblVehicleDriver>();
            TblTripVehicles = new HashSet<TblTripVehicle>();
            TblFoodReservations = new HashSet<TblFoodReservation>();
            TblBillOfLadings = new HashSet<TblBillOfLading>();
        }

        public int Id { get; set; }
        public string Title { get; set; }
        public string Plate { get; set; }
        /// <summary>
        /// Type and TypeText are stored as separate columns, so changing one does not update the
        /// other.
        /// </summary>
        public byte Type { get; set; }
        public string TypeText { get; set; }
        /// <summary>
        /// Capacity is a plain int with no range check in this class.
        /// </summary>
        public int Capacity { get; set; }
        public bool Enable { get; set; }
        public string Des { get; set; }
        public int Office { get; set; }

        public virtual TblOffice TblOffice { get; set; }
        public virtual ICollection<TblVehicleDriver> TblVehicleDrivers { get; set; }
        public virtual ICollection<TblTripVehicle> TblTripVehicles { get; set; }
        public virtual ICollection<TblFoodReservation> TblFoodReservations { get; set; }
        public virtual ICollection<TblBillOfLading> TblBillOfLadings { get; set; }
    }
}
