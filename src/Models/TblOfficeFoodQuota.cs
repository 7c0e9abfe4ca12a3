/*
 * Quota record for one office over a StartDate to EndDate span, with initial, used and remaining
 * counts.
 */
namespace AlvoFen.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(OfficeFoodQuotaMetadata))]
    public partial class TblOfficeFoodQuota
    {
        public int Id { get; set; }
        public int Office { get; set; }
        /// <summary>
        /// Three separate ints; none is computed from the others here, so updating one leaves the
        /// others as they were.
        /// </summary>
        public int InitialQuota { get; set; }
        public int UsedQuota { get; set; }
        public int RemainingQuota { get; set; }
        public System.DateTime StartDate { get; set; }
        public System.DateTime EndDate { get; set; }
    
        public virtual TblOffice TblOffice { get; set; }
    }
}
