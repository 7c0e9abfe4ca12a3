/*
 * Byte-keyed lookup, and TblUsers, created empty in the constructor, holds the users that
 * reference this row.
 */
using System.Collections.Generic;

namespace AlvoFen.Models
{
    public partial class TblUserAccessTo
    {
        public TblUserAccessTo()
        {
            TblUsers = new HashSet<TblUser>();
        }

        public byte Id { get; set; }
        public string Title { get; set; }

        public virtual ICollection<TblUser> TblUsers { get; set; }
    }
}
