/*
 * User account tied to a person, holding a login name, password and salt strings, group and access
 * bytes, and a reservation lock flag. It also keeps last login and logout details and sixteen
 * collections of linked rows. The constructor gives every collection its own empty HashSet. The
 * type refers to itself through a TblUser1 collection and a single TblUser2 reference.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(UserMetadata))]
    public partial class TblUser
    {
        public TblUser()
        {
            TblSurveyResponses = new HashSet<TblSurveyResponse>();
            TblBedStatusHistories = new HashSet<TblBedStatusHistory>();
            TblBillOfLadings = new HashSet<TblBillOfLading>();
            TblBookingRequestGroups = new HashSet<TblBookingRequestGroup>();
            TblContractPriceSeries = new HashSet<TblContractPriceSery>();
            // Checkouts, and later user messages, each come in two sets of the same type, the
            // second with a 1 suffix. Each set is its own HashSet, so an item added to one is
            // absent from the other.
            TblContractRestaurantCheckouts = new HashSet<TblContractRestaurantCheckout>();
            TblContractRestaurantCheckouts1 = new HashSet<TblContractRestaurantCheckout>();
            TblFoodReservations = new HashSet<TblFoodReservation>();
            TblFoodReservationGroups = new HashSet<TblFoodReservationGroup>();
            TblMealUsers = new HashSet<TblMealUser>();
            TblRestaurantUsers = new HashSet<TblRestaurantUser>();
            TblEntryDocuments = new HashSet<TblEntryDocument>();
            TblStoreUsers = new HashSet<TblStoreUser>();
            // TblUser1 is a collection of other users and TblUser2 below is a single user
            // reference; this class fills neither.
            TblUser1 = new HashSet<TblUser>();
            TblUserMessages = new HashSet<TblUserMessage>();
            TblUserMessages1 = new HashSet<TblUserMessage>();
        }
    
        public int Id { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// Password and PasswordSalt are plain strings here; this class neither hashes nor compares
        /// them.
        /// </summary>
        public string Password { get; set; }
        public string PasswordSalt { get; set; }
        public int Person { get; set; }
        public bool ImportantMessage { get; set; }
        /// <summary>
        /// Creator is a non-nullable int id, so every user carries some value, 0 if it is never
        /// set.
        /// </summary>
        public int Creator { get; set; }
        public byte Group { get; set; }
        /// <summary>
        /// Group and AccessTo are bytes, 0 to 255, kept apart from the TblUserGroup and
        /// TblUserAccessTo objects.
        /// </summary>
        public byte AccessTo { get; set; }
        public bool FoodReservationLock { get; set; }
        /// <summary>
        /// LastTime and LastTimeLogout are not nullable, so a new instance holds DateTime.MinValue
        /// in both until they are set.
        /// </summary>
        public System.DateTime LastTime { get; set; }
        public string LastIp { get; set; }
        public string LastSystem { get; set; }
        public string Des { get; set; }
        public System.DateTime LastTimeLogout { get; set; }
    
        public virtual TblPerson TblPerson { get; set; }
        public virtual ICollection<TblSurveyResponse> TblSurveyResponses { get; set; }
        public virtual ICollection<TblBedStatusHistory> TblBedStatusHistories { get; set; }
        public virtual ICollection<TblBillOfLading> TblBillOfLadings { get; set; }
        public virtual ICollection<TblBookingRequestGroup> TblBookingRequestGroups { get; set; }
        public virtual ICollection<TblContractPriceSery> TblContractPriceSeries { get; set; }
        public virtual ICollection<TblContractRestaurantCheckout> TblContractRestaurantCheckouts { get; set; }
        public virtual ICollection<TblContractRestaurantCheckout> TblContractRestaurantCheckouts1 { get; set; }
        public virtual ICollection<TblFoodReservation> TblFoodReservations { get; set; }
        public virtual ICollection<TblFoodReservationGroup> TblFoodReservationGroups { get; set; }
        public virtual ICollection<TblMealUser> TblMealUsers { get; set; }
        public virtual ICollection<TblRestaurantUser> TblRestaurantUsers { get; set; }
        public virtual ICollection<TblEntryDocument> TblEntryDocuments { get; set; }
        public virtual ICollection<TblStoreUser> TblStoreUsers { get; set; }
        public virtual ICollection<TblUser> TblUser1 { get; set; }
        public virtual TblUser TblUser2 { get; set; }
        public virtual TblUserAccessTo TblUserAccessTo { get; set; }
        public virtual TblUserGroup TblUserGroup { get; set; }
        public virtual ICollection<TblUserMessage> TblUserMessages { get; set; }
        public virtual ICollection<TblUserMessage> TblUserMessages1 { get; set; }
    }
}
