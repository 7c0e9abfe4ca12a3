/*
 * One class per entity name, with slots for data annotations on that entity's properties.
 * MealMetadata is the only class that declares any members; every other class here is empty. The
 * properties are typed object because they hold no data: only their names and Display attributes
 * carry information.
 */
namespace AlvoFen.Models
{
    using System.ComponentModel.DataAnnotations;

    public class BedReservationMetadata
    {
    }

    public class BedReservationStatusMetadata
    {
    }

    public class BedStatusMetadata
    {
    }

    public class CompanyMetadata
    {
    }

    public class ContractFoodAdjustmentMetadata
    {
    }

    public class ContractFoodMetadata
    {
    }

    public class ContractMetadata
    {
    }

    public class ContractPriceSeriesFoodMetadata
    {
    }

    public class ContractStatusMetadata
    {
    }

    public class ContractorStatusMetadata
    {
    }

    public class FoodCategoryMetadata
    {
    }

    public class FoodMetadata
    {
    }

    public class FoodReservationLetterMetadata
    {
    }

    public class FoodReservationMetadata
    {
    }

    public class FoodReservationStatusMetadata
    {
    }

    public class ManagementMetadata
    {
    }

    /// <summary>
    /// Gives Persian display labels to eleven meal properties, such as id, title, start and end
    /// time, status, and activation and deactivation dates.
    /// </summary>
    public class MealMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "عنوان")]
        public object Title { get; set; }
        [Display(Name = "ساعت شروع")]
        public object StartTime { get; set; }
        [Display(Name = "ساعت پایان")]
        public object EndTime { get; set; }
        /// <summary>
        /// The labels keep the meal's own end time separate from the reservation end time and the
        /// reservation end day, which are separate properties.
        /// </summary>
        [Display(Name = "ساعت پایان رزرو")]
        public object ReservationEndTime { get; set; }
        [Display(Name = "وضعیت")]
        public object Status { get; set; }
        [Display(Name = "روز پایان رزرو")]
        public object ReservationEndDay { get; set; }
        /// <summary>
        /// Default-food time and day are also labelled separately, like the reservation end pair
        /// above.
        /// </summary>
        [Display(Name = "ساعت غذای پیش فرض")]
        public object ReservationDefaultFoodTime { get; set; }
        [Display(Name = "روز غذای پیش فرض")]
        public object ReservationDefaultFoodDay { get; set; }
        [Display(Name = "تاریخ فعال سازی")]
        public object ActivationDate { get; set; }
        [Display(Name = "تاریخ غیرفعال سازی")]
        public object DeactivationDate { get; set; }
    }

    public class OfficeDepartmentAccountNumberMetadata
    {
    }

    public class OfficeDepartmentMetadata
    {
    }

    public class OfficeFoodQuotaMetadata
    {
    }

    public class OfficeMetadata
    {
    }

    public class OfficeRestaurantMetadata
    {
    }

    public class PersonMetadata
    {
    }

    public class RestaurantFoodProgramMetadata
    {
    }

    public class RestaurantMetadata
    {
    }

    public class RestaurantStatusMetadata
    {
    }

    public class RestaurantTypeMetadata
    {
    }

    public class RoleMetadata
    {
    }

    public class RoomMetadata
    {
    }

    public class RoomStatusMetadata
    {
    }

    public class RoomTypeMetadata
    {
    }

    public class SubsidiaryMetadata
    {
    }

    public class UserMetadata
    {
    }
}
