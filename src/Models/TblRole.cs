/*
 * Role record with a title, name, description, an int Order and an Enable flag, linked to user
 * group roles through a set that starts empty.
 */
namespace AlvoFen.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(RoleMetadata))]
    public partial class TblRole
    {
        public TblRole()
        {
            TblUserGroupRoles = new HashSet<TblUserGroupRole>();
        }
    
        public int Id { get; set; }
        public string Title { get; set; }
        public string Name { get; set; }
        public string Des { get; set; }
        public int Order { get; set; }
        /// <summary>
        /// Enable is false on a new instance until it is set.
        /// </summary>
        public bool Enable { get; set; }
    
        public virtual ICollection<TblUserGroupRole> TblUserGroupRoles { get; set; }
    }
}
