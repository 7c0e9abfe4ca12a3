/*
 * Maps the application's tables to Entity Framework 6 entity sets and answers one stock query. The
 * static constructor turns off database initialization, so the context works against an existing
 * schema and never creates or alters it. OnModelCreating runs once when the model is first built.
 * It drops the pluralizing and cascade-delete conventions, keeps helper and search classes out of
 * the model, binds the meal time columns to text properties and declares the foreign keys with
 * their navigation pairs. Inventory builds on the entry document relationships declared there,
 * netting a product's incoming and outgoing line counts.
 */
namespace AlvoFen.Models
{
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.Entity.ModelConfiguration.Conventions;
    using System.Linq;

    /// <summary>
    /// پایگاه داده اصلی: هر جدول به نام کلاس آن و هر رابطه با کلید خارجی که کلاس ها دارند
    /// </summary>
    public partial class dbEntities : DbContext
    {
        /// <summary>
        /// Runs once per application domain, before the first context is made. A null initializer
        /// means EF never creates, migrates or checks the database against the model, so schema
        /// changes must be made outside this code and kept in step with these classes.
        /// </summary>
        static dbEntities()
        {
            Database.SetInitializer<dbEntities>(null);
        }

        /// <summary>
        /// The name= form makes EF read the connection string called dbEntities from the
        /// configuration file and throw if it is missing, rather than treating the text as a
        /// database name.
        /// </summary>
        public dbEntities()
            : base("name=dbEntities")
        {
        }

        /// <summary>
        /// Property names are plural, but with pluralizing removed below, each set reads the table
        /// named after its class; for example, TblAgents reads table TblAgent.
        /// </summary>
        public virtual DbSet<TblAgent> TblAgents { get; set; }
        public virtual DbSet<TblBed> TblBeds { get; set; }
        public virtual DbSet<TblBedStatu> TblBedStatus { get; set; }
        public virtual DbSet<TblBillOfLading> TblBillOfLadings { get; set; }
        public virtual DbSet<TblCategory1> TblCategory1 { get; set; }
        public virtual DbSet<TblCategory2> TblCategory2 { get; set; }
        public virtual DbSet<TblCompany> TblCompanies { get; set; }
        public virtual DbSet<TblContract> TblContracts { get; set; }
        public virtual DbSet<TblContractFood> TblContractFoods { get; set; }
        public virtual DbSet<TblContractor> TblContractors { get; set; }
        public virtual DbSet<TblContractPriceSery> TblContractPriceSeries { get; set; }
        public virtual DbSet<TblContractPriceSeriesFood> TblContractPriceSeriesFoods { get; set; }
        public virtual DbSet<TblContractRestaurant> TblContractRestaurants { get; set; }
        public virtual DbSet<TblContractRestaurantCheckout> TblContractRestaurantCheckouts { get; set; }
        public virtual DbSet<TblContractStatu> TblContractStatus { get; set; }
        public virtual DbSet<TblDocumentType> TblDocumentTypes { get; set; }
        public virtual DbSet<TblEntryDocument> TblEntryDocuments { get; set; }
        public virtual DbSet<TblEntryDocumentProduct> TblEntryDocumentProducts { get; set; }
        public virtual DbSet<TblFood> TblFoods { get; set; }
        public virtual DbSet<TblFoodCategory> TblFoodCategories { get; set; }
        public virtual DbSet<TblFoodReservation> TblFoodReservations { get; set; }
        public virtual DbSet<TblFoodReservationGroup> TblFoodReservationGroups { get; set; }
        public virtual DbSet<TblFoodReservationShift> TblFoodReservationShifts { get; set; }
        public virtual DbSet<TblFoodReservationShiftPerson> TblFoodReservationShiftPersons { get; set; }
        public virtual DbSet<TblFoodReservationStatu> TblFoodReservationStatus { get; set; }
        public virtual DbSet<TblFoodReservationStatusHistory> TblFoodReservationStatusHistories { get; set; }
        public virtual DbSet<TblLandingRemoveProduct> TblLandingRemoveProducts { get; set; }
        public virtual DbSet<TblManagement> TblManagements { get; set; }
        public virtual DbSet<TblMeal> TblMeals { get; set; }
        public virtual DbSet<TblMealUser> TblMealUsers { get; set; }
        public virtual DbSet<TblOffice> TblOffices { get; set; }
        public virtual DbSet<TblOfficeDepartment> TblOfficeDepartments { get; set; }
        public virtual DbSet<TblOfficeDepartmentAccountNumber> TblOfficeDepartmentAccountNumbers { get; set; }
        public virtual DbSet<TblOfficeFoodQuota> TblOfficeFoodQuotas { get; set; }
        public virtual DbSet<TblOfficeRestaurant> TblOfficeRestaurants { get; set; }
        public virtual DbSet<TblPerson> TblPersons { get; set; }
        public virtual DbSet<TblPersonGroup> TblPersonGroups { get; set; }
        public virtual DbSet<TblProduct> TblProducts { get; set; }
        public virtual DbSet<TblProductStatu> TblProductStatus { get; set; }
        public virtual DbSet<TblProductUnit> TblProductUnits { get; set; }
        public virtual DbSet<TblReport> TblReports { get; set; }
        public virtual DbSet<TblRestaurant> TblRestaurants { get; set; }
        public virtual DbSet<TblRestaurantFoodProgram> TblRestaurantFoodPrograms { get; set; }
        public virtual DbSet<TblRestaurantUser> TblRestaurantUsers { get; set; }
        public virtual DbSet<TblRole> TblRoles { get; set; }
        public virtual DbSet<TblRoom> TblRooms { get; set; }
        public virtual DbSet<TblRoomStatu> TblRoomStatus { get; set; }
        public virtual DbSet<TblRoomType> TblRoomTypes { get; set; }
        public virtual DbSet<TblStore> TblStores { get; set; }
        public virtual DbSet<TblStoreUser> TblStoreUsers { get; set; }
        public virtual DbSet<TblSubsidiary> TblSubsidiaries { get; set; }
        public virtual DbSet<TblSurvey> TblSurveys { get; set; }
        public virtual DbSet<TblSurveyQuestion> TblSurveyQuestions { get; set; }
        public virtual DbSet<TblSurveyQuestionOption> TblSurveyQuestionOptions { get; set; }
        public virtual DbSet<TblSurveyResponse> TblSurveyResponses { get; set; }
        public virtual DbSet<TblTemp> TblTemps { get; set; }
        public virtual DbSet<TblTemp2> TblTemp2 { get; set; }
        public virtual DbSet<TblTemp3> TblTemp3 { get; set; }
        public virtual DbSet<TblTest> TblTests { get; set; }
        public virtual DbSet<TblUser> TblUsers { get; set; }
        public virtual DbSet<TblUserGroup> TblUserGroups { get; set; }
        public virtual DbSet<TblUserGroupRole> TblUserGroupRoles { get; set; }
        public virtual DbSet<TblUserMessage> TblUserMessages { get; set; }
        public virtual DbSet<TblVehicle> TblVehicles { get; set; }
        public virtual DbSet<TblVehicleDriver> TblVehicleDrivers { get; set; }

        /// <summary>
        /// EF calls this once per context type and caches the resulting model for every later
        /// dbEntities instance, so nothing here can vary per instance.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Without this removal, EF would look for a table TblPersons instead of TblPerson and
            // fail against the existing tables.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
            // With this convention gone, deleting a principal such as a TblRestaurant does not
            // remove its rooms, reservations or other dependents through EF. Those must be deleted
            // or repointed first, or the save can fail on the required keys.
            modelBuilder.Conventions.Remove<OneToManyCascadeDeleteConvention>();
            // Keeps these classes out of the mapping, so EF expects no tables for them, and any
            // navigation property typed as one of them is left unmapped too.
            modelBuilder.Ignore(new[]
            {
                typeof(TblBedReception), typeof(TblBedReceptionStatu), typeof(TblBedStatusHistory), typeof(TblBookingCode),
                typeof(TblBookingRequest), typeof(TblBookingRequestGroup), typeof(TblCity), typeof(TblState), typeof(TblRoute),
                typeof(TblTrip), typeof(TblTripVehicle), typeof(TblFoodReservationLetter), typeof(TblFamilyRelationship),
                typeof(TblUserAccessTo), typeof(TblContractCheckout), typeof(TblContractFoodRestaurant),
                typeof(TblFoodReservationAdjustment), typeof(TblRestaurantStatu), typeof(TblRestaurantType), typeof(TblContractorStatu),
                typeof(SearchAdvancedUser), typeof(SearchAdvancedPerson), typeof(SearchAdvancedFoodReservation), typeof(SearchAdvancedTblSurveyResponse),
                typeof(SearchAdvancedBookingRequest), typeof(SearchAdvancedProduct), typeof(SearchAdvancedEntryDocumentProduct),
                typeof(SearchAdvancedDocument), typeof(SearchAdvancedLading), typeof(FoodReservationHelp)
            });

            // The four time columns are bound to the Text properties, so what EF loads and saves
            // is whatever those properties hold.
            var meal = modelBuilder.Entity<TblMeal>();
            // The plain-named properties must be ignored, because by convention StartTime would
            // also map to a column StartTime and clash with StartTimeText's column on the next
            // lines.
            meal.Ignore(a => a.StartTime).Ignore(a => a.EndTime).Ignore(a => a.ReservationEndTime).Ignore(a => a.ReservationDefaultFoodTime);
            // LINQ filters and ordering on meal times must use StartTimeText and its siblings. The
            // ignored properties can't be translated to SQL, and EF throws NotSupportedException
            // on them.
            meal.Property(a => a.StartTimeText).HasColumnName("StartTime");
            meal.Property(a => a.EndTimeText).HasColumnName("EndTime");
            meal.Property(a => a.ReservationEndTimeText).HasColumnName("ReservationEndTime");
            meal.Property(a => a.ReservationDefaultFoodTimeText).HasColumnName("ReservationDefaultFoodTime");

            // Each line names the dependent's navigation, the principal's collection and the key
            // property. HasRequired means the key must hold an existing principal id; for example,
            // a TblUser whose Person is 12 needs TblPerson 12.
            modelBuilder.Entity<TblUser>().HasRequired(a => a.TblPerson).WithMany(b => b.TblUsers).HasForeignKey(a => a.Person);
            // Group here points at TblUserGroup, while on TblPerson the same name points at
            // TblPersonGroup, and on TblFoodReservationShiftPerson at TblFoodReservationGroup.
            modelBuilder.Entity<TblUser>().HasRequired(a => a.TblUserGroup).WithMany(b => b.TblUsers).HasForeignKey(a => a.Group);
            // This is a self-reference: TblUser2 is the user named by Creator, and TblUser1 lists
            // the users that name this one. Every new user therefore needs an existing user id as
            // Creator.
            modelBuilder.Entity<TblUser>().HasRequired(a => a.TblUser2).WithMany(b => b.TblUser1).HasForeignKey(a => a.Creator);
            // Persons hang off a chain of required keys (department, office, management,
            // subsidiary, company), so a person can only be saved once each level above exists.
            modelBuilder.Entity<TblPerson>().HasRequired(a => a.TblOfficeDepartment).WithMany(b => b.TblPersons).HasForeignKey(a => a.OfficeDepartment);
            modelBuilder.Entity<TblPerson>().HasRequired(a => a.TblPersonGroup).WithMany(b => b.TblPersons).HasForeignKey(a => a.Group);
            modelBuilder.Entity<TblOfficeDepartment>().HasRequired(a => a.TblOffice).WithMany(b => b.TblOfficeDepartments).HasForeignKey(a => a.Office);
            modelBuilder.Entity<TblOffice>().HasRequired(a => a.TblManagement).WithMany(b => b.TblOffices).HasForeignKey(a => a.Management);
            modelBuilder.Entity<TblManagement>().HasRequired(a => a.TblSubsidiary).WithMany(b => b.TblManagements).HasForeignKey(a => a.Subsidiary);
            modelBuilder.Entity<TblSubsidiary>().HasRequired(a => a.TblCompany).WithMany(b => b.TblSubsidiaries).HasForeignKey(a => a.Company);
            modelBuilder.Entity<TblOfficeDepartmentAccountNumber>().HasRequired(a => a.TblOfficeDepartment).WithMany(b => b.TblOfficeDepartmentAccountNumbers).HasForeignKey(a => a.OfficeDepartment);
            modelBuilder.Entity<TblOfficeRestaurant>().HasRequired(a => a.TblOffice).WithMany(b => b.TblOfficeRestaurants).HasForeignKey(a => a.Office);
            // This link is optional, so OfficeDepartment is nullable, and a row may tie an office
            // to a restaurant without naming any department.
            modelBuilder.Entity<TblOfficeRestaurant>().HasOptional(a => a.TblOfficeDepartment).WithMany(b => b.TblOfficeRestaurants).HasForeignKey(a => a.OfficeDepartment);
            modelBuilder.Entity<TblOfficeRestaurant>().HasRequired(a => a.TblRestaurant).WithMany(b => b.TblOfficeRestaurants).HasForeignKey(a => a.Restaurant);
            modelBuilder.Entity<TblOfficeFoodQuota>().HasRequired(a => a.TblOffice).WithMany(b => b.TblOfficeFoodQuotas).HasForeignKey(a => a.Office);
            // TblUserGroupRole is the explicit join between user groups and roles; a group's roles
            // are read through its TblUserGroupRoles rows.
            modelBuilder.Entity<TblUserGroupRole>().HasRequired(a => a.TblRole).WithMany(b => b.TblUserGroupRoles).HasForeignKey(a => a.Role);
            modelBuilder.Entity<TblUserGroupRole>().HasRequired(a => a.TblUserGroup).WithMany(b => b.TblUserGroupRoles).HasForeignKey(a => a.Group);
            // A program row ties one food to one restaurant and one meal, and all three are
            // required.
            modelBuilder.Entity<TblRestaurantFoodProgram>().HasRequired(a => a.TblFood).WithMany(b => b.TblRestaurantFoodPrograms).HasForeignKey(a => a.Food);
            modelBuilder.Entity<TblRestaurantFoodProgram>().HasRequired(a => a.TblRestaurant).WithMany(b => b.TblRestaurantFoodPrograms).HasForeignKey(a => a.Restaurant);
            modelBuilder.Entity<TblRestaurantFoodProgram>().HasRequired(a => a.TblMeal).WithMany(b => b.TblRestaurantFoodPrograms).HasForeignKey(a => a.Meal);
            modelBuilder.Entity<TblRestaurantUser>().HasRequired(a => a.TblUser).WithMany(b => b.TblRestaurantUsers).HasForeignKey(a => a.User);
            modelBuilder.Entity<TblRestaurantUser>().HasRequired(a => a.TblRestaurant).WithMany(b => b.TblRestaurantUsers).HasForeignKey(a => a.Restaurant);
            // TblMealUser joins users to meals the same way TblRestaurantUser joins them to
            // restaurants.
            modelBuilder.Entity<TblMealUser>().HasRequired(a => a.TblUser).WithMany(b => b.TblMealUsers).HasForeignKey(a => a.User);
            modelBuilder.Entity<TblMealUser>().HasRequired(a => a.TblMeal).WithMany(b => b.TblMealUsers).HasForeignKey(a => a.Meal);
            modelBuilder.Entity<TblFood>().HasRequired(a => a.TblFoodCategory).WithMany(b => b.TblFoods).HasForeignKey(a => a.Category);

            // A reservation must reference a person, food, meal, restaurant, reservation group and
            // contract, so rows added through ReservationRepository must carry all six keys.
            modelBuilder.Entity<TblFoodReservation>().HasRequired(a => a.TblPerson).WithMany(b => b.TblFoodReservations).HasForeignKey(a => a.Person);
            modelBuilder.Entity<TblFoodReservation>().HasRequired(a => a.TblFood).WithMany(b => b.TblFoodReservations).HasForeignKey(a => a.Food);
            modelBuilder.Entity<TblFoodReservation>().HasRequired(a => a.TblMeal).WithMany(b => b.TblFoodReservations).HasForeignKey(a => a.Meal);
            modelBuilder.Entity<TblFoodReservation>().HasRequired(a => a.TblRestaurant).WithMany(b => b.TblFoodReservations).HasForeignKey(a => a.Restaurant);
            modelBuilder.Entity<TblFoodReservation>().HasRequired(a => a.TblFoodReservationGroup).WithMany(b => b.TblFoodReservations).HasForeignKey(a => a.Group);
            modelBuilder.Entity<TblFoodReservation>().HasRequired(a => a.TblContract).WithMany(b => b.TblFoodReservations).HasForeignKey(a => a.Contract);
            // Vehicle, Bed and BedUser may each be null. TblUser on a reservation is the BedUser,
            // while the reservation group's user is reached through
            // TblFoodReservationGroup.TblUser.
            modelBuilder.Entity<TblFoodReservation>().HasOptional(a => a.TblVehicle).WithMany(b => b.TblFoodReservations).HasForeignKey(a => a.Vehicle);
            modelBuilder.Entity<TblFoodReservation>().HasOptional(a => a.TblBed).WithMany(b => b.TblFoodReservations).HasForeignKey(a => a.Bed);
            modelBuilder.Entity<TblFoodReservation>().HasOptional(a => a.TblUser).WithMany(b => b.TblFoodReservations).HasForeignKey(a => a.BedUser);
            modelBuilder.Entity<TblFoodReservationGroup>().HasRequired(a => a.TblUser).WithMany(b => b.TblFoodReservationGroups).HasForeignKey(a => a.User);
            // AccountNumber is the key of a TblOfficeDepartmentAccountNumber row, reached through
            // TblOfficeDepartmentAccountNumber.
            modelBuilder.Entity<TblFoodReservationGroup>().HasRequired(a => a.TblOfficeDepartmentAccountNumber).WithMany(b => b.TblFoodReservationGroups).HasForeignKey(a => a.AccountNumber);
            // Shift is optional, so a reservation group need not belong to a shift.
            modelBuilder.Entity<TblFoodReservationGroup>().HasOptional(a => a.TblFoodReservationShift).WithMany(b => b.TblFoodReservationGroups).HasForeignKey(a => a.Shift);
            // A shift belongs to an office department through the key named Department, not
            // OfficeDepartment as elsewhere.
            modelBuilder.Entity<TblFoodReservationShift>().HasRequired(a => a.TblOfficeDepartment).WithMany(b => b.TblFoodReservationShifts).HasForeignKey(a => a.Department);
            // Links a person to a reservation group; a group can list many persons, and a person
            // can appear in many groups.
            modelBuilder.Entity<TblFoodReservationShiftPerson>().HasRequired(a => a.TblPerson).WithMany(b => b.TblFoodReservationShiftPersons).HasForeignKey(a => a.Person);
            modelBuilder.Entity<TblFoodReservationShiftPerson>().HasRequired(a => a.TblFoodReservationGroup).WithMany(b => b.TblFoodReservationShiftPersons).HasForeignKey(a => a.Group);
            // Each history row records one reservation and one status, and a reservation collects
            // any number of them in TblFoodReservationStatusHistories.
            modelBuilder.Entity<TblFoodReservationStatusHistory>().HasRequired(a => a.TblFoodReservation).WithMany(b => b.TblFoodReservationStatusHistories).HasForeignKey(a => a.Reservation);
            modelBuilder.Entity<TblFoodReservationStatusHistory>().HasRequired(a => a.TblFoodReservationStatu).WithMany(b => b.TblFoodReservationStatusHistories).HasForeignKey(a => a.Status);

            // Contracts require a contractor and a status. Foods and restaurants attach to a
            // contract through TblContractFood and TblContractRestaurant rows.
            modelBuilder.Entity<TblContract>().HasRequired(a => a.TblContractor).WithMany(b => b.TblContracts).HasForeignKey(a => a.Contractor);
            modelBuilder.Entity<TblContract>().HasRequired(a => a.TblContractStatu).WithMany(b => b.TblContracts).HasForeignKey(a => a.Status);
            modelBuilder.Entity<TblContractFood>().HasRequired(a => a.TblFood).WithMany(b => b.TblContractFoods).HasForeignKey(a => a.Food);
            modelBuilder.Entity<TblContractFood>().HasRequired(a => a.TblContract).WithMany(b => b.TblContractFoods).HasForeignKey(a => a.Contract);
            modelBuilder.Entity<TblContractRestaurant>().HasRequired(a => a.TblContract).WithMany(b => b.TblContractRestaurants).HasForeignKey(a => a.Contract);
            modelBuilder.Entity<TblContractRestaurant>().HasRequired(a => a.TblRestaurant).WithMany(b => b.TblContractRestaurants).HasForeignKey(a => a.Restaurant);
            modelBuilder.Entity<TblContractPriceSery>().HasRequired(a => a.TblContract).WithMany(b => b.TblContractPriceSeries).HasForeignKey(a => a.Contract);
            modelBuilder.Entity<TblContractPriceSery>().HasRequired(a => a.TblUser).WithMany(b => b.TblContractPriceSeries).HasForeignKey(a => a.User);
            // Price series rows point at TblContractFood rows rather than at TblFood, so a food
            // gets a price only through a contract food row.
            modelBuilder.Entity<TblContractPriceSeriesFood>().HasRequired(a => a.TblContractPriceSery).WithMany(b => b.TblContractPriceSeriesFoods).HasForeignKey(a => a.ContractPriceSeries);
            modelBuilder.Entity<TblContractPriceSeriesFood>().HasRequired(a => a.TblContractFood).WithMany(b => b.TblContractPriceSeriesFoods).HasForeignKey(a => a.ContractFood);
            // Checkouts hold two user links. User is required and reached by TblUser; RemoveUser
            // is optional and reached by TblUser1, listed on the user side as
            // TblContractRestaurantCheckouts1. Swapping the numbered names reads the other
            // relationship.
            modelBuilder.Entity<TblContractRestaurantCheckout>().HasRequired(a => a.TblContract).WithMany(b => b.TblContractRestaurantCheckouts).HasForeignKey(a => a.Contract);
            modelBuilder.Entity<TblContractRestaurantCheckout>().HasRequired(a => a.TblRestaurant).WithMany(b => b.TblContractRestaurantCheckouts).HasForeignKey(a => a.Restaurant);
            modelBuilder.Entity<TblContractRestaurantCheckout>().HasRequired(a => a.TblUser).WithMany(b => b.TblContractRestaurantCheckouts).HasForeignKey(a => a.User);
            modelBuilder.Entity<TblContractRestaurantCheckout>().HasOptional(a => a.TblUser1).WithMany(b => b.TblContractRestaurantCheckouts1).HasForeignKey(a => a.RemoveUser);
            // PriceSery may be null, leaving a checkout without a price series.
            modelBuilder.Entity<TblContractRestaurantCheckout>().HasOptional(a => a.TblContractPriceSery).WithMany(b => b.TblContractRestaurantCheckouts).HasForeignKey(a => a.PriceSery);

            // Surveys nest as survey, question and option, and each level requires its parent.
            modelBuilder.Entity<TblSurveyQuestion>().HasRequired(a => a.TblSurvey).WithMany(b => b.TblSurveyQuestions).HasForeignKey(a => a.Survey);
            modelBuilder.Entity<TblSurveyQuestionOption>().HasRequired(a => a.TblSurveyQuestion).WithMany(b => b.TblSurveyQuestionOptions).HasForeignKey(a => a.Question);
            // A response must name a question, a restaurant and a user; its option, food,
            // reservation and meal are each optional.
            modelBuilder.Entity<TblSurveyResponse>().HasRequired(a => a.TblSurveyQuestion).WithMany(b => b.TblSurveyResponses).HasForeignKey(a => a.Question);
            modelBuilder.Entity<TblSurveyResponse>().HasOptional(a => a.TblSurveyQuestionOption).WithMany(b => b.TblSurveyResponses).HasForeignKey(a => a.Option);
            modelBuilder.Entity<TblSurveyResponse>().HasOptional(a => a.TblFood).WithMany(b => b.TblSurveyResponses).HasForeignKey(a => a.Food);
            modelBuilder.Entity<TblSurveyResponse>().HasOptional(a => a.TblFoodReservation).WithMany(b => b.TblSurveyResponses).HasForeignKey(a => a.FoodReservation);
            modelBuilder.Entity<TblSurveyResponse>().HasOptional(a => a.TblMeal).WithMany(b => b.TblSurveyResponses).HasForeignKey(a => a.Meal);
            modelBuilder.Entity<TblSurveyResponse>().HasRequired(a => a.TblRestaurant).WithMany(b => b.TblSurveyResponses).HasForeignKey(a => a.Restaurant);
            modelBuilder.Entity<TblSurveyResponse>().HasRequired(a => a.TblUser).WithMany(b => b.TblSurveyResponses).HasForeignKey(a => a.User);
            // Both user keys point at TblUser: User through TblUser, and CreateUser through
            // TblUser1, with TblUserMessages1 on the other side. UserGroup may be null.
            modelBuilder.Entity<TblUserMessage>().HasRequired(a => a.TblUser).WithMany(b => b.TblUserMessages).HasForeignKey(a => a.User);
            modelBuilder.Entity<TblUserMessage>().HasRequired(a => a.TblUser1).WithMany(b => b.TblUserMessages1).HasForeignKey(a => a.CreateUser);
            modelBuilder.Entity<TblUserMessage>().HasOptional(a => a.TblUserGroup).WithMany(b => b.TblUserMessages).HasForeignKey(a => a.UserGroup);
            // Beds belong to rooms and rooms to restaurants. Both require a status, and rooms also
            // require a type.
            modelBuilder.Entity<TblBed>().HasRequired(a => a.TblRoom).WithMany(b => b.TblBeds).HasForeignKey(a => a.Room);
            modelBuilder.Entity<TblBed>().HasRequired(a => a.TblBedStatu).WithMany(b => b.TblBeds).HasForeignKey(a => a.Status);
            modelBuilder.Entity<TblRoom>().HasRequired(a => a.TblRestaurant).WithMany(b => b.TblRooms).HasForeignKey(a => a.Restaurant);
            modelBuilder.Entity<TblRoom>().HasRequired(a => a.TblRoomStatu).WithMany(b => b.TblRooms).HasForeignKey(a => a.Status);
            modelBuilder.Entity<TblRoom>().HasRequired(a => a.TblRoomType).WithMany(b => b.TblRooms).HasForeignKey(a => a.Type);

            // TblStoreUser joins users to stores. Products require two separate category tables, a
            // unit and a store.
            modelBuilder.Entity<TblStoreUser>().HasRequired(a => a.TblUser).WithMany(b => b.TblStoreUsers).HasForeignKey(a => a.User);
            modelBuilder.Entity<TblStoreUser>().HasRequired(a => a.TblStore).WithMany(b => b.TblStoreUsers).HasForeignKey(a => a.Store);
            modelBuilder.Entity<TblProduct>().HasRequired(a => a.TblCategory1).WithMany(b => b.TblProducts).HasForeignKey(a => a.Category1);
            modelBuilder.Entity<TblProduct>().HasRequired(a => a.TblCategory2).WithMany(b => b.TblProducts).HasForeignKey(a => a.Category2);
            modelBuilder.Entity<TblProduct>().HasRequired(a => a.TblProductUnit).WithMany(b => b.TblProducts).HasForeignKey(a => a.Unit);
            modelBuilder.Entity<TblProduct>().HasRequired(a => a.TblStore).WithMany(b => b.TblProducts).HasForeignKey(a => a.Store);
            // Suffix numbering differs by pair. For stores, the plain TblStore is the source
            // FromStore and TblStore1 the destination Store, but for person, office and department
            // the plain name is the To side and the 1 is the From side.
            modelBuilder.Entity<TblEntryDocument>().HasOptional(a => a.TblStore).WithMany(b => b.TblEntryDocuments).HasForeignKey(a => a.FromStore);
            // Store is the only required end; every From and To key besides it may be null.
            modelBuilder.Entity<TblEntryDocument>().HasRequired(a => a.TblStore1).WithMany(b => b.TblEntryDocuments1).HasForeignKey(a => a.Store);
            modelBuilder.Entity<TblEntryDocument>().HasRequired(a => a.TblUser).WithMany(b => b.TblEntryDocuments).HasForeignKey(a => a.User);
            modelBuilder.Entity<TblEntryDocument>().HasOptional(a => a.TblPerson).WithMany(b => b.TblEntryDocuments).HasForeignKey(a => a.ToPerson);
            modelBuilder.Entity<TblEntryDocument>().HasOptional(a => a.TblPerson1).WithMany(b => b.TblEntryDocuments1).HasForeignKey(a => a.FromPerson);
            modelBuilder.Entity<TblEntryDocument>().HasOptional(a => a.TblOffice).WithMany(b => b.TblEntryDocuments).HasForeignKey(a => a.ToOffice);
            modelBuilder.Entity<TblEntryDocument>().HasOptional(a => a.TblOffice1).WithMany(b => b.TblEntryDocuments1).HasForeignKey(a => a.FromOffice);
            modelBuilder.Entity<TblEntryDocument>().HasOptional(a => a.TblOfficeDepartment).WithMany(b => b.TblEntryDocuments).HasForeignKey(a => a.ToOfficeDepartment);
            modelBuilder.Entity<TblEntryDocument>().HasOptional(a => a.TblOfficeDepartment1).WithMany(b => b.TblEntryDocuments1).HasForeignKey(a => a.FromOfficeDepartment);
            // DocumentType is required. Agents, despite its plural name, is a single optional key
            // to TblAgent.
            modelBuilder.Entity<TblEntryDocument>().HasRequired(a => a.TblDocumentType).WithMany(b => b.TblEntryDocuments).HasForeignKey(a => a.DocumentType);
            modelBuilder.Entity<TblEntryDocument>().HasOptional(a => a.TblAgent).WithMany(b => b.TblEntryDocuments).HasForeignKey(a => a.Agents);
            // Document lines each name an entry document, a product and a product status, and
            // Inventory sums their Count.
            modelBuilder.Entity<TblEntryDocumentProduct>().HasRequired(a => a.TblEntryDocument).WithMany(b => b.TblEntryDocumentProducts).HasForeignKey(a => a.EntryDocument);
            modelBuilder.Entity<TblEntryDocumentProduct>().HasRequired(a => a.TblProduct).WithMany(b => b.TblEntryDocumentProducts).HasForeignKey(a => a.Product);
            modelBuilder.Entity<TblEntryDocumentProduct>().HasRequired(a => a.TblProductStatu).WithMany(b => b.TblEntryDocumentProducts).HasForeignKey(a => a.Status);
            // TblLandingRemoveProduct rows have the same three required keys as document lines,
            // but they are separate rows that Inventory does not read.
            modelBuilder.Entity<TblLandingRemoveProduct>().HasRequired(a => a.TblEntryDocument).WithMany(b => b.TblLandingRemoveProducts).HasForeignKey(a => a.EntryDocument);
            modelBuilder.Entity<TblLandingRemoveProduct>().HasRequired(a => a.TblProduct).WithMany(b => b.TblLandingRemoveProducts).HasForeignKey(a => a.Product);
            modelBuilder.Entity<TblLandingRemoveProduct>().HasRequired(a => a.TblProductStatu).WithMany(b => b.TblLandingRemoveProducts).HasForeignKey(a => a.Status);
            // A bill of lading requires an office, a ToPerson, a user and a store; its department
            // and vehicle may be null.
            modelBuilder.Entity<TblBillOfLading>().HasRequired(a => a.TblOffice).WithMany(b => b.TblBillOfLadings).HasForeignKey(a => a.Office);
            modelBuilder.Entity<TblBillOfLading>().HasOptional(a => a.TblOfficeDepartment).WithMany(b => b.TblBillOfLadings).HasForeignKey(a => a.OfficeDepartment);
            modelBuilder.Entity<TblBillOfLading>().HasRequired(a => a.TblPerson).WithMany(b => b.TblBillOfLadings).HasForeignKey(a => a.ToPerson);
            modelBuilder.Entity<TblBillOfLading>().HasRequired(a => a.TblUser).WithMany(b => b.TblBillOfLadings).HasForeignKey(a => a.User);
            modelBuilder.Entity<TblBillOfLading>().HasOptional(a => a.TblVehicle).WithMany(b => b.TblBillOfLadings).HasForeignKey(a => a.Vehicle);
            modelBuilder.Entity<TblBillOfLading>().HasRequired(a => a.TblStore).WithMany(b => b.TblBillOfLadings).HasForeignKey(a => a.Store);
            // Vehicles belong to an office, and TblVehicleDriver joins persons to vehicles.
            modelBuilder.Entity<TblVehicle>().HasRequired(a => a.TblOffice).WithMany(b => b.TblVehicles).HasForeignKey(a => a.Office);
            modelBuilder.Entity<TblVehicleDriver>().HasRequired(a => a.TblPerson).WithMany(b => b.TblVehicleDrivers).HasForeignKey(a => a.Person);
            modelBuilder.Entity<TblVehicleDriver>().HasRequired(a => a.TblVehicle).WithMany(b => b.TblVehicleDrivers).HasForeignKey(a => a.Vehicle);
        }

        /// <summary>
        /// موجودی یک کالا: ورودی ها (انبار، شخص، اداره و واحد مقصد) منهای خروجی ها (مبدا)، انبار صفر یعنی همه انبارها
        /// </summary>
        public virtual IEnumerable<decimal?> Inventory(string code, long? product, int? store, long? person, long? office, long? officeDepartment)
        {
            // lines stays an unexecuted query; each Sum below runs it as its own SQL statement, so
            // input and output take two round trips. Lines or documents flagged Remove are
            // skipped, and a null code keeps every code.
            var lines = TblEntryDocumentProducts.Where(a => a.Product == product && a.Remove == false && a.TblEntryDocument.Remove == false
                                                            && (code == null || a.Code == code));
            // انبار 0 بدون شخص و اداره: فقط انبارها (شناسه بزرگتر از صفر)، وگرنه هر ورودی خروجی هم حساب می شود
            var anyStore = store == 0 && person == null && office == null && officeDepartment == null;
            // Input checks where a document sends goods: Store, ToPerson, ToOffice and
            // ToOfficeDepartment. A zero store or a null argument drops that test. Summing as
            // decimal? lets an empty match give null, which ?? 0 turns into zero, so neither total
            // is ever null.
            var input = lines.Where(a => (store == 0 || a.TblEntryDocument.Store == store) && (!anyStore || a.TblEntryDocument.Store > 0)
                                         && (person == null || a.TblEntryDocument.ToPerson == person)
                                         && (office == null || a.TblEntryDocument.ToOffice == office)
                                         && (officeDepartment == null || a.TblEntryDocument.ToOfficeDepartment == officeDepartment))
                .Sum(a => (decimal?)a.Count) ?? 0;
            // Output mirrors input on the From side. FromStore is nullable, and a null FromStore
            // fails the > 0 test in SQL, so in the all-stores case documents without a source
            // store are not subtracted. For store 3: receipts of 10 and 5 into 3 and a transfer of
            // 4 from 3 to 7 give 15 - 4 = 11.
            var output = lines.Where(a => (store == 0 || a.TblEntryDocument.FromStore == store) && (!anyStore || a.TblEntryDocument.FromStore > 0)
                                          && (person == null || a.TblEntryDocument.FromPerson == person)
                                          && (office == null || a.TblEntryDocument.FromOffice == office)
                                          && (officeDepartment == null || a.TblEntryDocument.FromOfficeDepartment == officeDepartment))
                .Sum(a => (decimal?)a.Count) ?? 0;
            // With store 0 and no other filter, the same three lines give input 10 + 5 + 4 = 19
            // and output 4, so the single element is 15; the transfer counts once in and once out.
            // The array always holds exactly one element.
            return new decimal?[] { input - output };
        }
    }
}
