/*
 * Links a user to a meal by key values, with navigation properties to both.
 */
namespace AlvoFen.Models
{
    public partial class TblMealUser
    {
        public int Id { get; set; }
        public int User { get; set; }
        public int Meal { get; set; }

        public virtual TblUser TblUser { get; set; }
        public virtual TblMeal TblMeal { get; set; }
    }
}
