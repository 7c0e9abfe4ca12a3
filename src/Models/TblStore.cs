/*
 * A store row with title and description. It holds products, bill of ladings, store users and two
 * entry document collections, and the constructor starts each of these as an empty set.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;

    public partial class TblStore
    {
        public TblStore()
        {
            TblProducts = new HashSet<TblProduct>();
            TblEntryDocuments = new HashSet<TblEntryDocument>();
            TblEntryDocuments1 = new HashSet<TblEntryDocument>();
            TblBillOfLadings = new HashSet<TblBillOfLading>();
            TblStoreUsers = new HashSet<TblStoreUser>();
        }

        public int Id { get; set; }
        public string Title { get; set; }
        public string Des { get; set; }

        public virtual ICollection<TblProduct> TblProducts { get; set; }
        /// <summary>
        /// There are two entry document collections because TblEntryDocument has two store
        /// navigations. With lazy loading off, each one is filled only when a query includes it.
        /// </summary>
        public virtual ICollection<TblEntryDocument> TblEntryDocuments { get; set; }
        public virtual ICollection<TblEntryDocument> TblEntryDocuments1 { get; set; }
        public virtual ICollection<TblBillOfLading> TblBillOfLadings { get; set; }
        public virtual ICollection<TblStoreUser> TblStoreUsers { get; set; }
    }
}
