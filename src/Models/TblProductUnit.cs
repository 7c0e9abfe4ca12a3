/*
 * Unit lookup for products, and TblProducts holds every product that uses this unit.
 */
using System.Collections.Generic;

namespace AlvoFen.Models
{
    public partial class TblProductUnit
    {
        public TblProductUnit()
        {
            // Created empty, so the collection is not null on a new instance.
            TblProducts = new HashSet<TblProduct>();
        }

        public int Id { get; set; }
        public string Title { get; set; }

        public virtual ICollection<TblProduct> TblProducts { get; set; }
    }
}
