/*
 * Defines a food reservation record and FoodReservationHelp, a subtype that adds flat text and
 * number fields. The record keeps int keys for person, food, meal, restaurant, group and contract
 * alongside virtual navigation properties of those types. Its constructor fills its three
 * collections with empty sets, so items can be added to them at once.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;


    [MetadataType(typeof(FoodReservationMetadata))]
    public partial class TblFoodReservation
    {
        /// <summary>
        /// Each collection starts as an empty HashSet, never null. Adding an item that is already
        /// in a set leaves the set unchanged.
        /// </summary>
        public TblFoodReservation()
        {
            TblFoodReservationAdjustments = new HashSet<TblFoodReservationAdjustment>();
            TblSurveyResponses = new HashSet<TblSurveyResponse>();
            TblFoodReservationStatusHistories = new HashSet<TblFoodReservationStatusHistory>();
        }
    
        public int Id { get; set; }
        /// <summary>
        /// These int keys are plain auto-properties. Changing one does not change the matching
        /// navigation property, and changing the navigation property does not change the key.
        /// </summary>
        public int Person { get; set; }
        public int Food { get; set; }
        public int Meal { get; set; }
        public System.DateTime Date { get; set; }
        /// <summary>
        /// Nullable, so a reservation may have no item number; the same holds for Vehicle, Bed and
        /// BedUser below.
        /// </summary>
        public Nullable<int> ItemNumber { get; set; }
        public int Restaurant { get; set; }
        public int Group { get; set; }
        public int Contract { get; set; }
        public bool Serving { get; set; }
        public Nullable<int> Vehicle { get; set; }
        public bool Survey { get; set; }
        public Nullable<int> Bed { get; set; }
        public bool Remove { get; set; }
        public string Des { get; set; }
        public Nullable<int> BedUser { get; set; }
    
        public virtual ICollection<TblFoodReservationAdjustment> TblFoodReservationAdjustments { get; set; }
        public virtual TblPerson TblPerson { get; set; }
        public virtual ICollection<TblSurveyResponse> TblSurveyResponses { get; set; }
        public virtual TblUser TblUser { get; set; }
        public virtual TblVehicle TblVehicle { get; set; }
        public virtual TblBed TblBed { get; set; }
        public virtual TblContract TblContract { get; set; }
        public virtual TblFood TblFood { get; set; }
        public virtual TblFoodReservationGroup TblFoodReservationGroup { get; set; }
        public virtual TblMeal TblMeal { get; set; }
        public virtual TblRestaurant TblRestaurant { get; set; }
        public virtual ICollection<TblFoodReservationStatusHistory> TblFoodReservationStatusHistories { get; set; }
    }
        


    /// <summary>
    /// Inherits every reservation field and the base constructor, then adds titles, codes, a price
    /// and letter fields that nothing in this class fills. Price is nullable and may stay null.
    /// </summary>
    public class FoodReservationHelp : TblFoodReservation
    {
        public string NationalCode { get; set; }
        public string PersonnelCode { get; set; }
        public string Name { get; set; }
        public string Family { get; set; }
        public string MealTitle { get; set; }
        public string FoodTitle { get; set; }
        public string ContractTitle { get; set; }
        public int ContractInitialQuota { get; set; }
        public string AccountNumberTitle { get; set; }
        public string OfficeTitle { get; set; }
        public string RestaurantTitle { get; set; }
        public Nullable<decimal> Price { get; set; }

        public DateTime GroupDate { get; set; }
        public string Letter { get; set; }

        public int Office { get; set; }
    }
}
