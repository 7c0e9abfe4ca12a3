/*
 * Links a user to a store by the User and Store keys, with navigation properties to both.
 */
namespace AlvoFen.Models
{
    public partial class TblStoreUser
    {
        public int Id { get; set; }
        public int User { get; set; }
        public int Store { get; set; }

        public virtual TblUser TblUser { get; set; }
        public virtual TblStore TblStore { get; set; }
    }
}
