/*
 * Links a user to a restaurant by the User and Restaurant keys, with navigation properties to
 * both.
 */
namespace AlvoFen.Models
{
    public partial class TblRestaurantUser
    {
        public int Id { get; set; }
        public int User { get; set; }
        public int Restaurant { get; set; }

        public virtual TblUser TblUser { get; set; }
        public virtual TblRestaurant TblRestaurant { get; set; }
    }
}
