/*
 * Models one product line on an entry document: the product, its code, a decimal count, a date, an
 * int status and an optional expiration, plus Remove and Exit flags and an optional Lading id.
 */
namespace AlvoFen.Models
{
    using System;
    
    public partial class TblEntryDocumentProduct
    {
        public long Id { get; set; }
        public long EntryDocument { get; set; }
        public long Product { get; set; }
        public string Code { get; set; }
        public bool Remove { get; set; }
        public bool Exit { get; set; }
        /// <summary>
        /// A decimal, so fractional counts are kept exactly.
        /// </summary>
        public decimal Count { get; set; }
        public Nullable<long> Lading { get; set; }
        public System.DateTime Date { get; set; }
        /// <summary>
        /// The Old-prefixed values are nullable and independent of the current Status and Date.
        /// </summary>
        public Nullable<int> OldId { get; set; }
        public Nullable<System.DateTime> OldGoodDate { get; set; }
        public Nullable<bool> OldBarname { get; set; }
        public Nullable<int> OldStatus { get; set; }
        public string Des { get; set; }
        public int Status { get; set; }
        public Nullable<System.DateTime> Expiration { get; set; }
    
        public virtual TblEntryDocument TblEntryDocument { get; set; }
        public virtual TblProduct TblProduct { get; set; }
        public virtual TblProductStatu TblProductStatu { get; set; }
     }
}
