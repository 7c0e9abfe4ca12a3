/*
 * Meal definition holding serving hours, reservation cut-off settings, an on/off flag and optional
 * activation and deactivation dates. It also holds four collections of linked rows, each set to an
 * empty HashSet by the constructor.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(MealMetadata))]
    public partial class TblMeal
    {
        public TblMeal()
        {
            TblSurveyResponses = new HashSet<TblSurveyResponse>();
            TblFoodReservations = new HashSet<TblFoodReservation>();
            TblMealUsers = new HashSet<TblMealUser>();
            TblRestaurantFoodPrograms = new HashSet<TblRestaurantFoodProgram>();
        }
    
        public int Id { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// These are TimeSpan values, and this class sets no range on them. The type itself allows
        /// negative spans and spans longer than one day.
        /// </summary>
        public System.TimeSpan StartTime { get; set; }
        public System.TimeSpan EndTime { get; set; }
        public System.TimeSpan ReservationEndTime { get; set; }
        public bool Status { get; set; }
        /// <summary>
        /// ReservationEndDay and ReservationDefaultFoodDay are bytes, 0 to 255, each paired with a
        /// TimeSpan field.
        /// </summary>
        public byte ReservationEndDay { get; set; }
        public System.TimeSpan ReservationDefaultFoodTime { get; set; }
        public byte ReservationDefaultFoodDay { get; set; }
        /// <summary>
        /// Both dates are nullable, so a meal may have neither.
        /// </summary>
        public Nullable<System.DateTime> ActivationDate { get; set; }
        public Nullable<System.DateTime> DeactivationDate { get; set; }
    
        public virtual ICollection<TblSurveyResponse> TblSurveyResponses { get; set; }
        public virtual ICollection<TblFoodReservation> TblFoodReservations { get; set; }
        public virtual ICollection<TblMealUser> TblMealUsers { get; set; }
        public virtual ICollection<TblRestaurantFoodProgram> TblRestaurantFoodPrograms { get; set; }
    }
}
