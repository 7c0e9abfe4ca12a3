/*
 * Holds one user's answer to one survey question, with the time, restaurant and date it belongs
 * to.
 */
using System;

namespace AlvoFen.Models
{
    public partial class TblSurveyResponse
    {
        public long Id { get; set; }
        public int User { get; set; }
        public DateTime Time { get; set; }
        public int Survey { get; set; }
        public int Question { get; set; }
        /// <summary>
        /// Nullable, so a response can exist without a chosen option, and Answer holds any text.
        /// </summary>
        public int? Option { get; set; }
        public string Answer { get; set; }
        /// <summary>
        /// FoodReservation, Meal and Food are nullable, so a response need not be tied to a
        /// reservation, meal or food.
        /// </summary>
        public int? FoodReservation { get; set; }
        public int Restaurant { get; set; }
        public int? Meal { get; set; }
        public DateTime Date { get; set; }
        public int? Food { get; set; }

        public virtual TblSurveyQuestion TblSurveyQuestion { get; set; }
        public virtual TblSurveyQuestionOption TblSurveyQuestionOption { get; set; }
        public virtual TblFood TblFood { get; set; }
        public virtual TblFoodReservation TblFoodReservation { get; set; }
        public virtual TblMeal TblMeal { get; set; }
        public virtual TblRestaurant TblRestaurant { get; set; }
        public virtual TblUser TblUser { get; set; }
    }
}
