/*
 * Department within an office, holding contact fields, a code, optional Boss and Alternative ids,
 * and nine collections of linked rows. These include bills, booking requests, entry documents,
 * shifts, account numbers, restaurants and persons. The constructor gives every collection its own
 * empty set, so none starts null.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(OfficeDepartmentMetadata))]
    public partial class TblOfficeDepartment
    {
        public TblOfficeDepartment()
        {
            TblBillOfLadings = new HashSet<TblBillOfLading>();
            TblBookingRequests = new HashSet<TblBookingRequest>();
            // Booking requests and entry documents each come in two sets of the same type, the
            // second named with a 1 suffix. The two sets of a pair are kept apart and share no
            // items by themselves.
            TblBookingRequests1 = new HashSet<TblBookingRequest>();
            TblEntryDocuments = new HashSet<TblEntryDocument>();
            TblEntryDocuments1 = new HashSet<TblEntryDocument>();
            TblFoodReservationShifts = new HashSet<TblFoodReservationShift>();
            TblOfficeDepartmentAccountNumbers = new HashSet<TblOfficeDepartmentAccountNumber>();
            TblOfficeRestaurants = new HashSet<TblOfficeRestaurant>();
            TblPersons = new HashSet<TblPerson>();
        }
    
        public int Id { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Office is the int key of the owning office; TblOffice is its object, and this class does
        /// not fill it.
        /// </summary>
        public int Office { get; set; }
        public string Address { get; set; }
        public string Tel { get; set; }
        public string Body { get; set; }
        public string Code { get; set; }
        public Nullable<int> Boss { get; set; }
        public Nullable<int> Alternative { get; set; }
    
        public virtual TblOffice TblOffice { get; set; }
        public virtual ICollection<TblBillOfLading> TblBillOfLadings { get; set; }
        public virtual ICollection<TblBookingRequest> TblBookingRequests { get; set; }
        public virtual ICollection<TblBookingRequest> TblBookingRequests1 { get; set; }
        public virtual ICollection<TblEntryDocument> TblEntryDocuments { get; set; }
        public virtual ICollection<TblEntryDocument> TblEntryDocuments1 { get; set; }
        public virtual ICollection<TblFoodReservationShift> TblFoodReservationShifts { get; set; }
        public virtual ICollection<TblOfficeDepartmentAccountNumber> TblOfficeDepartmentAccountNumbers { get; set; }
        public virtual ICollection<TblOfficeRestaurant> TblOfficeRestaurants { get; set; }
        public virtual ICollection<TblPerson> TblPersons { get; set; }
    }
}
