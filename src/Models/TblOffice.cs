/*
 * Office record under a management unit, with contact fields, optional Boss and Alternative ids,
 * and eight collections of linked rows. The constructor gives each collection its own empty
 * HashSet. Bills, documents, letters, departments, quotas, restaurants and vehicles can then be
 * added to a new office without null checks.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(OfficeMetadata))]
    public partial class TblOffice
    {
        public TblOffice()
        {
            TblBillOfLadings = new HashSet<TblBillOfLading>();
            TblEntryDocuments = new HashSet<TblEntryDocument>();
            // TblEntryDocuments and TblEntryDocuments1 hold the same entity type but are separate
            // sets. Adding a document to one does not place it in the other.
            TblEntryDocuments1 = new HashSet<TblEntryDocument>();
            TblFoodReservationLetters = new HashSet<TblFoodReservationLetter>();
            TblOfficeDepartments = new HashSet<TblOfficeDepartment>();
            TblOfficeFoodQuotas = new HashSet<TblOfficeFoodQuota>();
            TblOfficeRestaurants = new HashSet<TblOfficeRestaurant>();
            TblVehicles = new HashSet<TblVehicle>();
        }
    
        public int Id { get; set; }
        public string Title { get; set; }
        public string Address { get; set; }
        public string Tel { get; set; }
        public string Body { get; set; }
        /// <summary>
        /// Management is a required int key; TblManagement is the object beside it and is set on
        /// its own.
        /// </summary>
        public int Management { get; set; }
        public Nullable<int> Boss { get; set; }
        public Nullable<int> Alternative { get; set; }
    
        public virtual TblManagement TblManagement { get; set; }
        public virtual ICollection<TblBillOfLading> TblBillOfLadings { get; set; }
        public virtual ICollection<TblEntryDocument> TblEntryDocuments { get; set; }
        public virtual ICollection<TblEntryDocument> TblEntryDocuments1 { get; set; }
        public virtual ICollection<TblFoodReservationLetter> TblFoodReservationLetters { get; set; }
        public virtual ICollection<TblOfficeDepartment> TblOfficeDepartments { get; set; }
        public virtual ICollection<TblOfficeFoodQuota> TblOfficeFoodQuotas { get; set; }
        public virtual ICollection<TblOfficeRestaurant> TblOfficeRestaurants { get; set; }
        public virtual ICollection<TblVehicle> TblVehicles { get; set; }
    }
}
