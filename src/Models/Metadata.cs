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
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "عنوان")]
        public object Title { get; set; }
        [Display(Name = "توضیحات")]
        public object Des { get; set; }
        [Display(Name = "رنگ")]
        public object Color { get; set; }
    }

    public class CompanyMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "عنوان")]
        public object Title { get; set; }
        [Display(Name = "توضیحات")]
        public object Des { get; set; }
    }

    public class ContractFoodAdjustmentMetadata
    {
    }

    public class ContractFoodMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "غذا")]
        public object Food { get; set; }
        [Display(Name = "پیمان")]
        public object Contract { get; set; }
        [Display(Name = "سهمیه اولیه")]
        public object InitialQuota { get; set; }
        [Display(Name = "سهمیه مصرف شده")]
        public object UsedQuota { get; set; }
        [Display(Name = "سهمیه باقیمانده")]
        public object RemainingQuota { get; set; }
    }

    public class ContractMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "عنوان")]
        public object Title { get; set; }
        [Display(Name = "پیمانکار")]
        public object Contractor { get; set; }
        [Display(Name = "متن")]
        public object Body { get; set; }
        [Display(Name = "تاریخ شروع")]
        public object StartDate { get; set; }
        [Display(Name = "تاریخ پایان")]
        public object EndDate { get; set; }
        [Display(Name = "شماره")]
        public object Number { get; set; }
        [Display(Name = "وضعیت")]
        public object Status { get; set; }
        [Display(Name = "سهمیه اولیه")]
        public object InitialQuota { get; set; }
        [Display(Name = "مبلغ")]
        public object Amount { get; set; }
        [Display(Name = "سهمیه باقیمانده")]
        public object RemainingQuota { get; set; }
        [Display(Name = "سهمیه مصرف شده")]
        public object UsedQuota { get; set; }
    }

    public class ContractPriceSeriesFoodMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "قیمت")]
        public object Price { get; set; }
    }

    public class ContractStatusMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "عنوان")]
        public object Title { get; set; }
        [Display(Name = "توضیحات")]
        public object Des { get; set; }
    }

    public class ContractorStatusMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "عنوان")]
        public object Title { get; set; }
        [Display(Name = "توضیحات")]
        public object Des { get; set; }
    }

    public class FoodCategoryMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "عنوان")]
        public object Title { get; set; }
    }

    public class FoodMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "عنوان")]
        public object Title { get; set; }
        [Display(Name = "توضیحات")]
        public object Des { get; set; }
        [Display(Name = "سهمیه")]
        public object Quota { get; set; }
        [Display(Name = "دسته")]
        public object Category { get; set; }
    }

    public class FoodReservationLetterMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "موضوع")]
        public object Subject { get; set; }
        [Display(Name = "تاریخ")]
        public object Date { get; set; }
        [Display(Name = "شماره")]
        public object Number { get; set; }
        [Display(Name = "اداره")]
        public object Office { get; set; }
        [Display(Name = "کاربر")]
        public object User { get; set; }
        [Display(Name = "تعداد")]
        public object Count { get; set; }
    }

    public class FoodReservationMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "شخص")]
        public object Person { get; set; }
        [Display(Name = "غذا")]
        public object Food { get; set; }
        [Display(Name = "وعده")]
        public object Meal { get; set; }
        [Display(Name = "تاریخ")]
        public object Date { get; set; }
        [Display(Name = "رستوران")]
        public object Restaurant { get; set; }
        [Display(Name = "گروه")]
        public object Group { get; set; }
        [Display(Name = "پیمان")]
        public object Contract { get; set; }
        [Display(Name = "توضیحات")]
        public object Des { get; set; }
    }

    public class FoodReservationStatusMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "عنوان")]
        public object Title { get; set; }
    }

    public class ManagementMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "عنوان")]
        public object Title { get; set; }
        [Display(Name = "آدرس")]
        public object Address { get; set; }
        [Display(Name = "تلفن")]
        public object Tel { get; set; }
        [Display(Name = "متن")]
        public object Body { get; set; }
        [Display(Name = "شرکت فرعی")]
        public object Subsidiary { get; set; }
    }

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
        [Display(Name = "ساعت پایان رزرو")]
        public object ReservationEndTime { get; set; }
        [Display(Name = "وضعیت")]
        public object Status { get; set; }
        [Display(Name = "روز پایان رزرو")]
        public object ReservationEndDay { get; set; }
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
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "واحد سازمانی")]
        public object OfficeDepartment { get; set; }
        [Display(Name = "شماره حساب")]
        public object AccountNumber { get; set; }
        [Display(Name = "عنوان")]
        public object Title { get; set; }
    }

    public class OfficeDepartmentMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "عنوان")]
        public object Title { get; set; }
        [Display(Name = "اداره")]
        public object Office { get; set; }
        [Display(Name = "آدرس")]
        public object Address { get; set; }
        [Display(Name = "تلفن")]
        public object Tel { get; set; }
        [Display(Name = "متن")]
        public object Body { get; set; }
    }

    public class OfficeFoodQuotaMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "اداره")]
        public object Office { get; set; }
        [Display(Name = "سهمیه اولیه")]
        public object InitialQuota { get; set; }
        [Display(Name = "سهمیه مصرف شده")]
        public object UsedQuota { get; set; }
        [Display(Name = "سهمیه باقیمانده")]
        public object RemainingQuota { get; set; }
        [Display(Name = "تاریخ شروع")]
        public object StartDate { get; set; }
        [Display(Name = "تاریخ پایان")]
        public object EndDate { get; set; }
    }

    public class OfficeMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "عنوان")]
        public object Title { get; set; }
        [Display(Name = "آدرس")]
        public object Address { get; set; }
        [Display(Name = "تلفن")]
        public object Tel { get; set; }
        [Display(Name = "متن")]
        public object Body { get; set; }
        [Display(Name = "مدیریت")]
        public object Management { get; set; }
    }

    public class OfficeRestaurantMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "اداره")]
        public object Office { get; set; }
        [Display(Name = "واحد سازمانی")]
        public object OfficeDepartment { get; set; }
        [Display(Name = "رستوران")]
        public object Restaurant { get; set; }
    }

    public class PersonMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "نام")]
        public object Name { get; set; }
        [Display(Name = "نام خانوادگی")]
        public object Family { get; set; }
        [Display(Name = "کد ملی")]
        public object NationalCode { get; set; }
        [Display(Name = "کد پرسنلی")]
        public object PersonnelCode { get; set; }
        [Display(Name = "تاریخ تولد")]
        public object BirthDate { get; set; }
        [Display(Name = "واحد سازمانی")]
        public object OfficeDepartment { get; set; }
        [Display(Name = "تلفن")]
        public object Tel { get; set; }
        [Display(Name = "تلفن همراه")]
        public object Mobile { get; set; }
        [Display(Name = "گروه")]
        public object Group { get; set; }
        [Display(Name = "غیرفعال")]
        public object Disable { get; set; }
        [Display(Name = "آدرس")]
        public object Address { get; set; }
        [Display(Name = "نوبتکار")]
        public object ShiftWorker { get; set; }
        [Display(Name = "توضیحات")]
        public object Des { get; set; }
    }

    public class RestaurantFoodProgramMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "غذا")]
        public object Food { get; set; }
        [Display(Name = "رستوران")]
        public object Restaurant { get; set; }
        [Display(Name = "وعده")]
        public object Meal { get; set; }
        [Display(Name = "تاریخ")]
        public object Date { get; set; }
        [Display(Name = "پیش فرض")]
        public object Default { get; set; }
    }

    public class RestaurantMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "عنوان")]
        public object Title { get; set; }
        [Display(Name = "آدرس")]
        public object Address { get; set; }
        [Display(Name = "تلفن")]
        public object Tel { get; set; }
        [Display(Name = "تعداد اتاق")]
        public object NumberOfRooms { get; set; }
        [Display(Name = "وضعیت")]
        public object Status { get; set; }
        [Display(Name = "نوع")]
        public object Type { get; set; }
        [Display(Name = "تایید رزرو")]
        public object ConfirmReservation { get; set; }
    }

    public class RestaurantStatusMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "عنوان")]
        public object Title { get; set; }
        [Display(Name = "توضیحات")]
        public object Des { get; set; }
    }

    public class RestaurantTypeMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "عنوان")]
        public object Title { get; set; }
        [Display(Name = "توضیحات")]
        public object Des { get; set; }
    }

    public class RoleMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "عنوان")]
        public object Title { get; set; }
        [Display(Name = "نام")]
        public object Name { get; set; }
        [Display(Name = "توضیحات")]
        public object Des { get; set; }
        [Display(Name = "ترتیب")]
        public object Order { get; set; }
        [Display(Name = "فعال")]
        public object Enable { get; set; }
    }

    public class RoomMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "رستوران")]
        public object Restaurant { get; set; }
        [Display(Name = "شماره")]
        public object Number { get; set; }
        [Display(Name = "وضعیت")]
        public object Status { get; set; }
        [Display(Name = "ظرفیت")]
        public object Capacity { get; set; }
        [Display(Name = "توضیحات")]
        public object Des { get; set; }
        [Display(Name = "نوع")]
        public object Type { get; set; }
    }

    public class RoomStatusMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "عنوان")]
        public object Title { get; set; }
        [Display(Name = "توضیحات")]
        public object Des { get; set; }
        [Display(Name = "رنگ")]
        public object Color { get; set; }
    }

    public class RoomTypeMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "عنوان")]
        public object Title { get; set; }
        [Display(Name = "توضیحات")]
        public object Des { get; set; }
    }

    public class SubsidiaryMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "عنوان")]
        public object Title { get; set; }
        [Display(Name = "توضیحات")]
        public object Des { get; set; }
        [Display(Name = "شرکت")]
        public object Company { get; set; }
    }

    public class UserMetadata
    {
        [Display(Name = "شناسه")]
        public object Id { get; set; }
        [Display(Name = "نام کاربری")]
        public object UserName { get; set; }
        [Display(Name = "رمز عبور")]
        public object Password { get; set; }
        [Display(Name = "شخص")]
        public object Person { get; set; }
        [Display(Name = "گروه")]
        public object Group { get; set; }
        [Display(Name = "توضیحات")]
        public object Des { get; set; }
    }
}
