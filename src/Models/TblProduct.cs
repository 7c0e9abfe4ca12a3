/*
 * A product row with two category keys, a unit, a store, an optional shelf life and a threshold.
 * It carries Requestable, Repairable, Show and Remove flags, and two document line collections
 * that the constructor creates empty.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;

    public partial class TblProduct
    {
        public TblProduct()
        {
            TblEntryDocumentProducts = new HashSet<TblEntryDocumentProduct>();
            TblLandingRemoveProducts = new HashSet<TblLandingRemoveProduct>();
        }

        /// <summary>
        /// Uses a long key, like TblEntryDocument.
        /// </summary>
        public long Id { get; set; }
        public string Title { get; set; }
        public int Category1 { get; set; }
        public int Category2 { get; set; }
        public int Unit { get; set; }
        public int Store { get; set; }
        /// <summary>
        /// Shelflife is nullable, so a product can have no value for it, unlike Threshold, which is
        /// a plain int.
        /// </summary>
        public Nullable<int> Shelflife { get; set; }
        public int Threshold { get; set; }
        public bool Requestable { get; set; }
        public bool Repairable { get; set; }
        /// <summary>
        /// Show and Remove are separate flags, so a product can be hidden without being removed,
        /// and removed without being hidden.
        /// </summary>
        public bool Show { get; set; }
        public bool Remove { get; set; }
        public string Des { get; set; }

        public virtual TblCategory1 TblCategory1 { get; set; }
        public virtual TblCategory2 TblCategory2 { get; set; }
        public virtual TblProductUnit TblProductUnit { get; set; }
        public virtual TblStore TblStore { get; set; }
        public virtual ICollection<TblEntryDocumentProduct> TblEntryDocumentProducts { get; set; }
        public virtual ICollection<TblLandingRemoveProduct> TblLandingRemoveProducts { get; set; }
    }
}
