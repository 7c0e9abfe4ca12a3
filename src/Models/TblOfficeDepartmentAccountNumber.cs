/*
 * Account number record for a department, with the number kept as a string, a title, and sets of
 * booking requests and reservation groups that start empty.
 */
namespace AlvoFen.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(OfficeDepartmentAccountNumberMetadata))]
    public partial class TblOfficeDepartmentAccountNumber
    {
        public TblOfficeDepartmentAccountNumber()
        {
            TblBookingRequests = new HashSet<TblBookingRequest>();
            TblFoodReservationGroups = new HashSet<TblFoodReservationGroup>();
        }
    
        public int Id { get; set; }
        public int OfficeDepartment { get; set; }
        /// <summary>
        /// Stored as a string, so leading zeros and non-digit characters are kept as entered.
        /// </summary>
        public string AccountNumber { get; set; }
        public string Title { get; set; }
    
        public virtual TblOfficeDepartment TblOfficeDepartment { get; set; }
        public virtual ICollection<TblBookingRequest> TblBookingRequests { get; set; }
        public virtual ICollection<TblFoodReservationGroup> TblFoodReservationGroups { get; set; }
    }
}
