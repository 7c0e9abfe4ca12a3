/*
 * Person record with identity codes, a birth date, a department, contact details and several
 * flags, plus ten collections of linked rows that the constructor sets to empty HashSets. Fullname
 * joins the trimmed name parts. The record also carries the byte fields FamilyRelationship and
 * Group, and the TblFamilyRelationship and TblPersonGroup references.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;


    [MetadataType(typeof(PersonMetadata))]
    public partial class TblPerson
    {
        /// <summary>
        /// Trims each part, then joins them with one space: Name " X " and Family "Y  " give "X Y".
        /// If Name or Family is null, Trim throws NullReferenceException. An empty Family yields a
        /// trailing space.
        /// </summary>
        public string Fullname()
        {
            return Name.Trim() + " " + Family.Trim();
        }


        /// <summary>
        /// Each collection gets its own empty HashSet, so callers can add to any of them right
        /// after construction.
        /// </summary>
        public TblPerson()
        {
            TblBedReceptions = new HashSet<TblBedReception>();
            TblBillOfLadings = new HashSet<TblBillOfLading>();
            TblBookingRequests = new HashSet<TblBookingRequest>();
            // Two separate entry document sets of the same type; an item added to one is not in
            // the other.
            TblEntryDocuments = new HashSet<TblEntryDocument>();
            TblEntryDocuments1 = new HashSet<TblEntryDocument>();
            TblFoodReservations = new HashSet<TblFoodReservation>();
            TblFoodReservationShiftPersons = new HashSet<TblFoodReservationShiftPerson>();
            TblTripVehicles = new HashSet<TblTripVehicle>();
            TblUsers = new HashSet<TblUser>();
            TblVehicleDrivers = new HashSet<TblVehicleDriver>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
        public string Family { get; set; }
        public string NationalCode { get; set; }
        public string PersonnelCode { get; set; }
        public byte FamilyRelationship { get; set; }
        /// <summary>
        /// BirthDate is not nullable, so a new instance holds DateTime.MinValue until it is set.
        /// </summary>
        public System.DateTime BirthDate { get; set; }
        public int OfficeDepartment { get; set; }
        public string Tel { get; set; }
        public string Mobile { get; set; }
        public string Mobile2 { get; set; }
        public byte Group { get; set; }
        public bool Disable { get; set; }
        public string Address { get; set; }
        public bool Retierd { get; set; }
        public bool ShiftWorker { get; set; }
        /// <summary>
        /// KodMeli is a nullable bool, so it has three states: true, false or null.
        /// </summary>
        public Nullable<bool> KodMeli { get; set; }
        public string Des { get; set; }
        public bool DayWorker { get; set; }
        public bool FoodReservAccess { get; set; }
    
        public virtual TblFamilyRelationship TblFamilyRelationship { get; set; }
        public virtual TblOfficeDepartment TblOfficeDepartment { get; set; }
        public virtual ICollection<TblBedReception> TblBedReceptions { get; set; }
        public virtual ICollection<TblBillOfLading> TblBillOfLadings { get; set; }
        public virtual ICollection<TblBookingRequest> TblBookingRequests { get; set; }
        public virtual ICollection<TblEntryDocument> TblEntryDocuments { get; set; }
        public virtual ICollection<TblEntryDocument> TblEntryDocuments1 { get; set; }
        public virtual ICollection<TblFoodReservation> TblFoodReservations { get; set; }
        public virtual ICollection<TblFoodReservationShiftPerson> TblFoodReservationShiftPersons { get; set; }
        public virtual TblPersonGroup TblPersonGroup { get; set; }
        public virtual ICollection<TblTripVehicle> TblTripVehicles { get; set; }
        public virtual ICollection<TblUser> TblUsers { get; set; }
        public virtual ICollection<TblVehicleDriver> TblVehicleDrivers { get; set; }
    }
}
