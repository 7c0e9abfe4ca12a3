/*
 * A food reservation group row. It holds the user, account number, date and a type byte, Temp,
 * Remove and Confirm flags, an optional shift and an optional letter. The constructor starts the
 * group's reservations and shift persons as empty sets.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;

    public partial class TblFoodReservationGroup
    {
        public TblFoodReservationGroup()
        {
            TblFoodReservations = new HashSet<TblFoodReservation>();
            TblFoodReservationShiftPersons = new HashSet<TblFoodReservationShiftPerson>();
        }

        public int Id { get; set; }
        public int User { get; set; }
        public int AccountNumber { get; set; }
        public System.DateTime Date { get; set; }
        public byte Type { get; set; }
        public bool Temp { get; set; }
        public bool Remove { get; set; }
        public bool Confirm { get; set; }
        /// <summary>
        /// Shift and Letter are nullable, so a group can have neither of them.
        /// </summary>
        public Nullable<int> Shift { get; set; }
        public Nullable<int> Letter { get; set; }
        /// <summary>
        /// Des is a free-text description with no length rule in this class.
        /// </summary>
        public string Des { get; set; }

        public virtual TblUser TblUser { get; set; }
        public virtual TblOfficeDepartmentAccountNumber TblOfficeDepartmentAccountNumber { get; set; }
        public virtual TblFoodReservationShift TblFoodReservationShift { get; set; }
        public virtual TblFoodReservationLetter TblFoodReservationLetter { get; set; }
        public virtual ICollection<TblFoodReservation> TblFoodReservations { get; set; }
        public virtual ICollection<TblFoodReservationShiftPerson> TblFoodReservationShiftPersons { get; set; }
    }
}
