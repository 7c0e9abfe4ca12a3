/*
 * Join row granting a role to a user group, where Group is a byte to match TblUserGroup.Id.
 */
namespace AlvoFen.Models
{
    public partial class TblUserGroupRole
    {
        public int Role { get; set; }
        public byte Group { get; set; }
        public int Id { get; set; }

        public virtual TblRole TblRole { get; set; }
        public virtual TblUserGroup TblUserGroup { get; set; }
    }
}
