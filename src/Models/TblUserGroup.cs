/*
 * User group lookup keyed by a byte and linked to its users, group messages and roles, with roles
 * attached through TblUserGroupRole rows.
 */
using System.Collections.Generic;

namespace AlvoFen.Models
{
    public partial class TblUserGroup
    {
        public TblUserGroup()
        {
            // All three collections start empty, so members, messages and roles can be added to a
            // new group without null checks.
            TblUsers = new HashSet<TblUser>();
            TblUserMessages = new HashSet<TblUserMessage>();
            TblUserGroupRoles = new HashSet<TblUserGroupRole>();
        }

        public byte Id { get; set; }
        public string Title { get; set; }
        public string Des { get; set; }

        public virtual ICollection<TblUser> TblUsers { get; set; }
        public virtual ICollection<TblUserMessage> TblUserMessages { get; set; }
        public virtual ICollection<TblUserGroupRole> TblUserGroupRoles { get; set; }
    }
}
