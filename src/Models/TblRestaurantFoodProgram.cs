/*
 * Schedules one food for a restaurant, meal and date, with a default flag and an UpdateId string.
 */
namespace AlvoFen.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(RestaurantFoodProgramMetadata))]
    public partial class TblRestaurantFoodProgram
    {
        /// <summary>
        /// Guid key; the class has no constructor, so nothing here assigns it.
        /// </summary>
        public System.Guid Id { get; set; }
        public int Food { get; set; }
        public int Restaurant { get; set; }
        public int Meal { get; set; }
        public System.DateTime Date { get; set; }
        public string UpdateId { get; set; }
        public bool Default { get; set; }
    
        public virtual TblFood TblFood { get; set; }
        public virtual TblMeal TblMeal { get; set; }
        public virtual TblRestaurant TblRestaurant { get; set; }
    }
}
