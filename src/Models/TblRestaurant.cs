/*
 * Restaurant record with contact fields, a room count, byte Status and Type codes and a
 * reservation confirmation flag. It also holds nine collections of linked rows, from survey
 * responses and contracts to food programs, users and rooms. The constructor gives each collection
 * an empty set.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(RestaurantMetadata))]
    public partial class TblRestaurant
    {
        public TblRestaurant()
        {
            TblSurveyResponses = new HashSet<TblSurveyResponse>();
            TblContractFoodRestaurants = new HashSet<TblContractFoodRestaurant>();
            TblContractRestaurants = new HashSet<TblContractRestaurant>();
            TblContractRestaurantCheckouts = new HashSet<TblContractRestaurantCheckout>();
            TblFoodReservations = new HashSet<TblFoodReservation>();
            TblOfficeRestaurants = new HashSet<TblOfficeRestaurant>();
            TblRestaurantFoodPrograms = new HashSet<TblRestaurantFoodProgram>();
            TblRestaurantUsers = new HashSet<TblRestaurantUser>();
            TblRooms = new HashSet<TblRoom>();
        }
    
        public int Id { get; set; }
        public string Title { get; set; }
        public string Address { get; set; }
        public string Tel { get; set; }
        /// <summary>
        /// NumberOfRooms is a stored int; nothing here ties it to the size of TblRooms.
        /// </summary>
        public int NumberOfRooms { get; set; }
        /// <summary>
        /// Status and Type are bytes, matching the byte Id of TblRestaurantStatu and
        /// TblRestaurantType, so both range from 0 to 255.
        /// </summary>
        public byte Status { get; set; }
        public byte Type { get; set; }
        /// <summary>
        /// Plain bool, false on a new instance until it is set.
        /// </summary>
        public bool ConfirmReservation { get; set; }
    
        public virtual ICollection<TblSurveyResponse> TblSurveyResponses { get; set; }
        public virtual ICollection<TblContractFoodRestaurant> TblContractFoodRestaurants { get; set; }
        public virtual ICollection<TblContractRestaurant> TblContractRestaurants { get; set; }
        public virtual ICollection<TblContractRestaurantCheckout> TblContractRestaurantCheckouts { get; set; }
        public virtual ICollection<TblFoodReservation> TblFoodReservations { get; set; }
        public virtual ICollection<TblOfficeRestaurant> TblOfficeRestaurants { get; set; }
        /// <summary>
        /// Single references to the status and type lookups; they are set on their own, apart from
        /// the byte codes.
        /// </summary>
        public virtual TblRestaurantStatu TblRestaurantStatu { get; set; }
        public virtual TblRestaurantType TblRestaurantType { get; set; }
        public virtual ICollection<TblRestaurantFoodProgram> TblRestaurantFoodPrograms { get; set; }
        public virtual ICollection<TblRestaurantUser> TblRestaurantUsers { get; set; }
        public virtual ICollection<TblRoom> TblRooms { get; set; }
    }
}
