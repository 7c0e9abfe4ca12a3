/*
 * Byte-keyed route type lookup, and TblRoutes, created empty in the constructor, holds the routes
 * of this type.
 */
using System.Collections.Generic;

namespace AlvoFen.Models
{
    public partial class TblRouteType
    {
        public TblRouteType()
        {
            TblRoutes = new HashSet<TblRoute>();
        }

        public byte Id { get; set; }
        public string Title { get; set; }
        public string Des { get; set; }

        public virtual ICollection<TblRoute> TblRoutes { get; set; }
    }
}
