/*
 * Product status lookup, referenced by entry-document products and landing-remove products through
 * the two collections.
 */
using System.Collections.Generic;

namespace AlvoFen.Models
{
    public partial class TblProductStatu
    {
        public TblProductStatu()
        {
            // Both collections start empty, so items can be added to a new instance without a null
            // check.
            TblEntryDocumentProducts = new HashSet<TblEntryDocumentProduct>();
            TblLandingRemoveProducts = new HashSet<TblLandingRemoveProduct>();
        }

        public int Id { get; set; }
        public string Title { get; set; }

        public virtual ICollection<TblEntryDocumentProduct> TblEntryDocumentProducts { get; set; }
        public virtual ICollection<TblLandingRemoveProduct> TblLandingRemoveProducts { get; set; }
    }
}
