/*
 * Food entity with a title, description, an optional double Quota and an integer Category paired
 * with the TblFoodCategory navigation; survey responses, contract foods, reservations and
 * restaurant food programs link to it. Annotations come from FoodMetadata.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(FoodMetadata))]
    public partial class TblFood
    {
        public TblFood()
        {
            // The four collections start empty so a new food can take related rows without null
            // checks.
            this.TblSurveyResponses = new HashSet<TblSurveyResponse>();
            this.TblContractFoods = new HashSet<TblContractFood>();
            this.TblFoodReservations = new HashSet<TblFoodReservation>();
            this.TblRestaurantFoodPrograms = new HashSet<TblRestaurantFoodProgram>();
        }
    
        public int Id { get; set; }
        public string Title { get; set; }
        public string Des { get; set; }
        /// <summary>
        /// Quota is nullable, so readers must handle a food that has no quota value.
        /// </summary>
        public Nullable<double> Quota { get; set; }
        public int Category { get; set; }
    
        public virtual ICollection<TblSurveyResponse> TblSurveyResponses { get; set; }
        public virtual ICollection<TblContractFood> TblContractFoods { get; set; }
        public virtual TblFoodCategory TblFoodCategory { get; set; }
        public virtual ICollection<TblFoodReservation> TblFoodReservations { get; set; }
        public virtual ICollection<TblRestaurantFoodProgram> TblRestaurantFoodPrograms { get; set; }
    }
}
