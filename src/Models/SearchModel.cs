using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace AlvoFen.Models
{
    #region مدیریت امنیت
    /// <summary>
    /// جستجوی پیشرفته برای کاربران
    /// </summary>
    public partial class SearchAdvancedUser : TblUser
    {
        /// <summary>
        /// گروه کاربری
        /// </summary>
        public List<byte> Group { get; set; } = new List<byte> { 255 };
        /// <summary>
        /// آزاد رزرو غذا
        /// </summary>
        public bool? FoodReservationLock { get; set; }
    }

    #region اعضا
    /// <summary>
    /// جستجوی پیشرفته برای اعضا
    /// </summary>
    public partial class SearchAdvancedPerson : TblPerson
    {
        /// <summary>
        /// شرکت فرعی غیر هلدینگ
        /// </summary>
        public int Subsidiary { get; set; }
        /// <summary>
        /// شرکت همکار
        /// </summary>
        public int Company { get; set; }
        /// <summary>
        /// مدیریت تابعه
        /// </summary>
        public int Management { get; set; }
        /// <summary>
        /// دفتر
        /// </summary>
        public int Office { get; set; }
        /// <summary>
        /// واحد سازمانی
        /// <para>
        /// -1 همه
        /// </para>
        /// <para>0 بدون رابطه</para>
        /// </summary>
        public int OfficeDepartment { get; set; } = -1;
        /// <summary>
        /// گروه هویتی
        /// </summary>
        public List<byte> Group { get; set; } = new List<byte> { 0 };
        /// <summary>
        /// بستگی
        /// </summary>
        public List<byte> FamilyRelationship { get; set; } = new List<byte> { 255 };
        /// <summary>
        /// شیفت کار
        /// </summary>
        public bool? ShiftWorker { get; set; }
        /// <summary>
        /// بازنشسته
        /// </summary>
        public bool? Retierd { get; set; }
        /// <summary>
        /// غیرفعال
        /// </summary>
        public bool? Disable { get; set; }

    }
    #endregion

    #region مدیریت رزروها
    /// <summary>
    /// جستجوی پیشرفته برای داده تکمیلی رزروها
    /// </summary>
    public partial class SearchAdvancedFoodReservation : TblFoodReservation
    {
        /// <summary>
        /// نام کاربر یا میهمان
        /// </summary>
        public string UserName { get; set; } 
        /// <summary>
        /// تاریخ شروع
        /// </summary>
        public DateTime StartDate { get; set; }
        /// <summary>
        /// تاریخ پایان
        /// </summary>
        public DateTime EndDate { get; set; }
        /// <summary>
        /// رستوران
        /// </summary>
        public List<int> Restaurant { get; set; } = new List<int> { -5 };
        /// <summary>
        /// وعده غذایی
        /// </summary>
        public List<int> Meal { get; set; } = new List<int> { -5 };
        /// <summary>
        /// غذا
        /// </summary>
        public List<int> Food { get; set; } = new List<int> { -5 };
        /// <summary>
        /// سرو
        /// </summary>
        public bool? Serving { get; set; }
        /// <summary>
        /// تائید
        /// </summary>
        public bool? Confirm { get; set; }
        /// <summary>
        /// نوع
        /// </summary>
        public int? Type { get; set; }
        /// <summary>
        /// حساب
        /// </summary>
        public List<int> AccountNumber { get; set; } = new List<int> { 0 };
        /// <summary>
        /// وضعیت
        /// </summary>
        public List<int> Status { get; set; } = new List<int> { 0 };
    }

    /// <summary>
    /// جستجوی پیشرفته برای نظرسنجی ها
    /// </summary>
    public partial class SearchAdvancedTblSurveyResponse : TblSurveyResponse
    {
        /// <summary>
        /// نام کاربر یا میهمان
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// تاریخ شروع
        /// </summary>
        public DateTime StartDate { get; set; }
        /// <summary>
        /// تاریخ پایان
        /// </summary>
        public DateTime EndDate { get; set; }
        /// <summary>
        /// زمان شروع
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// زمان پایان
        /// </summary>
        public DateTime EndTime { get; set; }
        /// <summary>
        /// رستوران
        /// </summary>
        public List<int> Restaurant { get; set; } = new List<int> { -5 };
        /// <summary>
        /// سوال
        /// </summary>
        public List<int> Question { get; set; } = new List<int> { -5 };
        /// <summary>
        /// نظرسنجی
        /// </summary>
        public List<int> Survey { get; set; } = new List<int> { -5 };
        /// <summary>
        /// وعده غذایی
        /// </summary>
        public List<int?> Meal { get; set; } = new List<int?> { -5 };
        /// <summary>
        /// غذا
        /// </summary>
        public List<int?> Food { get; set; } = new List<int?> { -5 };
        /// <summary>
        /// سرو
        /// </summary>
        public bool? Serving { get; set; }
        /// <summary>
        /// تائید
        /// </summary>
        public bool? Confirm { get; set; }
        /// <summary>
        /// نوع
        /// </summary>
        public int? Type { get; set; }
        /// <summary>
        /// حساب
        /// </summary>
        public List<int> AccountNumber { get; set; } = new List<int> { 0 };
        /// <summary>
        /// وضعیت
        /// </summary>
        public List<int> Status { get; set; } = new List<int> { 0 };
    }
    /// <summary>
    /// جستجوی پیشرفته برای درخواست رزرو
    /// </summary>
    public partial class SearchAdvancedBookingRequest : TblBookingRequest
    {
        /// <summary>
        /// تاریخ شروع
        /// </summary>
        public DateTime StartDate { get; set; }
        /// <summary>
        /// تاریخ پایان
        /// </summary>
        public DateTime EndDate { get; set; }
        /// <summary>
        /// حساب
        /// </summary>
        public List<int> AccountNumber { get; set; } = new List<int> { 0 };
        /// <summary>
        /// ردیف مبدا
        /// </summary>
        public List<byte> BookingCode { get; set; } = new List<byte> { 0 };
    }
    #endregion

    #region مدیریت کالا
    /// <summary>
    /// جستجوی پیشرفته برای کالا
    /// </summary>
    public partial class SearchAdvancedProduct : TblProduct
    {
        /// <summary>
        /// جستجوی پیشرفته برای کالا
        /// </summary>
        public bool Remove { get; set; }
        /// <summary>
        /// قابل تعمیر باشند
        /// </summary>
        public bool? Repairable { get; set; }
        /// <summary>
        /// قابل درخواست
        /// </summary>
        public bool? Requestable { get; set; }
        /// <summary>
        /// انبار مبدا
        /// </summary>
        public int? FromStore { get; set; }
        /// <summary>
        /// تعداد انبار
        /// </summary>
        public int CountStore { get; set; }
        /// <summary>
        /// ازشخص
        /// </summary>
        public long? FromPerson { get; set; }
        /// <summary>
        /// از دفتر
        /// </summary>
        public long? FromOffice { get; set; }
        /// <summary>
        /// از واحد سازمانی
        /// </summary>
        public long? FromOfficeDepartment { get; set; }
        /// <summary>
        /// موجودی انبار
        /// </summary>
        public bool Inventory { get; set; }
        /// <summary>
        /// کد
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// انبار
        /// </summary>
        public List<int> Store { get; set; } = new List<int> { -3 };
        /// <summary>
        /// شماره بارنامه
        /// </summary>
        public long? Lading { get; set; } = 0;

    }
    /// <summary>
    /// جستجوی پیشرفته برای کالا اسناد ورودی
    /// </summary>
    public partial class SearchAdvancedEntryDocumentProduct : TblEntryDocumentProduct
    {
        /// <summary>
        /// تصنیف 1
        /// </summary>
        public int Category1 { get; set; }
        /// <summary>
        /// تصنیف 2
        /// </summary>
        public int Category2 { get; set; }
        /// <summary>
        /// جستجوی پیشرفته برای کالا
        /// </summary>
        public bool Remove { get; set; }
        /// <summary>
        /// قابل تعمیر باشند
        /// </summary>
        public bool? Repairable { get; set; }
        /// <summary>
        /// قابل درخواست
        /// </summary>
        public bool? Requestable { get; set; }
        /// <summary>
        /// به واحد سازمانی
        /// </summary>
        public int ToOfficeDepartment { get; set; }
        /// <summary>
        /// به دفتر
        /// </summary>
        public int ToOffice { get; set; }
        /// <summary>
        /// شناسه سند
        /// </summary>
        public long? DocumentId { get; set; }
        /// <summary>
        /// کد
        /// </summary>
        public string ProductCode { get; set; }
        /// <summary>
        /// شماره بارنامه
        /// </summary>
        public long? Lading { get; set; } = 0;
        /// <summary>
        /// انبار
        /// </summary>
        public List<int> Store { get; set; } = new List<int> { -3 };

    }
    #endregion
    #region مدیریت اسناد
    /// <summary>
    /// جستجوی پیشرفته برای اسناد
    /// </summary>
    public partial class SearchAdvancedDocument : TblEntryDocument
    {
        /// <summary>
        /// کالا
        /// </summary>
        public int? Product { get; set; }
        /// <summary>
        /// تاریخ شروع
        /// </summary>
        public DateTime StartDate { get; set; }
        /// <summary>
        /// تاریخ پایان
        /// </summary>
        public DateTime EndDate { get; set; }
        /// <summary>
        /// انبار
        /// </summary>
        public List<int> Store { get; set; } = new List<int> { -3 };
        /// <summary>
        /// مدیریت
        /// </summary>
        public int? Management { get; set; }
        /// <summary>
        /// دفتر
        /// </summary>
        public int? Office { get; set; }
        /// <summary>
        /// واحد سازمانی
        /// </summary>
        public int? OfficeDepartment { get; set; }
        /// <summary>
        /// انبار مبدا
        /// </summary>
        public List<int> FromStore { get; set; } = new List<int> { -3 };

    }
    #endregion
    #region مدیریت بارنامه
    /// <summary>
    /// جستجوی پیشرفته برای بارنامه
    /// </summary>
    public partial class SearchAdvancedLading : TblBillOfLading
    {
        /// <summary>
        /// کالا
        /// </summary>
        public int? Product { get; set; }
        /// <summary>
        /// تحویل گیرنده
        /// </summary>
        public int? ToPerson { get; set; }
        /// <summary>
        /// شناسه
        /// </summary>
        public long? Id { get; set; }
        /// <summary>
        /// شماره درخواست برداشت
        /// </summary>
        public int? RequestId { get; set; }
        /// <summary>
        /// انبار
        /// </summary>
        public List<int> Store { get; set; } = new List<int> { -3 };
        /// <summary>
        /// مدیریت
        /// </summary>
        public int? Management { get; set; }
        /// <summary>
        /// دفتر
        /// </summary>
        public int? Office { get; set; }
        /// <summary>
        /// واحد سازمانی
        /// </summary>
        public int? OfficeDepartment { get; set; }
        /// <summary>
        /// انبار مبدا
        /// </summary>
        public int FromStore { get; set; }
        /// <summary>
        /// تاریخ شروع
        /// </summary>
        public DateTime StartDate { get; set; }
        /// <summary>
        /// تاریخ پایان
        /// </summary>
        public DateTime EndDate { get; set; }
    }
    #endregion
    #region بلیغ
    /// <summary>
    /// جستجوی پیشرفته برای درخواست رزرو
    /// </summary>
    public partial class SearchAdvancedBookingRequest2
    {
        /// <summary>
        /// تاریخ مورد نظر
        /// </summary>
        public String SearchDate { get; set; }
        /// <summary>
        /// تاریخ از 
        /// </summary>
        public DateTime? DateFrom()
        {
            // Parses the lower bound of the date range. A null or empty SearchDate returns null,
            // which means no lower bound. A whitespace-only value passes this check and reaches
            // Convert.ToDateTime, which then throws a FormatException.
            if (!String.IsNullOrEmpty(SearchDate))
            {
                // '-' separates the two ends of the range, so the dates themselves must not use
                // '-' inside them. For "A-B" the start is A; with no '-' the whole string is the
                // start. Convert.ToDateTime parses with the current culture, so the date order
                // must match it.
                return Convert.ToDateTime(SearchDate.Split(new char[] { '-' })[0]);
            }
            // Null means no lower bound.
            return null;
        }
        /// <summary>
        /// تاریخ تا 
        /// </summary>
        public DateTime? DateTo()
        {
            // Same empty rule as DateFrom. A null or empty SearchDate gives no upper bound.
            if (!String.IsNullOrEmpty(SearchDate))
            {
                // Last() picks the final piece, so any middle pieces of "A-B-C" are ignored. With
                // no '-', start and end come from the same date, giving a one-day range.
                // AddDays(1) makes the bound exclusive and the whole last day included. For
                // example, an end of midnight on the 10th becomes midnight on the 11th, so callers
                // must compare with < rather than <=.
                return Convert.ToDateTime(SearchDate.Split(new char[] { '-' }).Last()).AddDays(1);
            }
            // Null means no upper bound.
            return null;
        }
        /// <summary>
        /// تاریخ درخواست
        /// </summary>
        public String SearchRequestDate { get; set; }
        /// <summary>
        /// تاریخ درخواست از 
        /// </summary>
        public DateTime? RequestDateFrom()
        {
            // Same parsing rules as DateFrom, applied to SearchRequestDate. Null or empty gives no
            // lower bound, and whitespace only makes Convert.ToDateTime throw.
            if (!String.IsNullOrEmpty(SearchRequestDate))
            {
                // The first '-' separated piece is the start, parsed in the current culture. With
                // no '-', the whole value is used.
                return Convert.ToDateTime(SearchRequestDate.Split(new char[] { '-' })[0]);
            }
            // Null means no lower bound on the request date.
            return null;
        }
        /// <summary>
        /// تاریخ تا 
        /// </summary>
        public DateTime? RequestDateTo()
        {
            // Same parsing rules as DateTo, applied to SearchRequestDate.
            if (!String.IsNullOrEmpty(SearchRequestDate))
            {
                // The last piece plus one day gives an exclusive upper bound that still covers the
                // entire final day. A single date yields a one-day range.
                return Convert.ToDateTime(SearchRequestDate.Split(new char[] { '-' }).Last()).AddDays(1);
            }
            // Null means no upper bound on the request date.
            return null;
        }
        /// <summary>
        /// زمان رفت درخواست
        /// </summary>
        public TimeSpan? SearchTimeGo { get; set; }
        /// <summary>
        /// شماره پرسنلی
        /// </summary>
        public String SearchPersonalCode { get; set; }
        /// <summary>
        /// کد ملی
        /// </summary>
        public String SearchNationalCode { get; set; }
        /// <summary>
        /// نام
        /// </summary>
        public String SearchName { get; set; }
        /// <summary>
        /// نام خانوادگی
        /// </summary>
        public String SearchFamily { get; set; }
        /// <summary>
        /// تلفن همراه
        /// </summary>
        public String SearchMobile { get; set; }
        /// <summary>
        /// تلفن ثابت
        /// </summary>
        public String SearchTel { get; set; }
        /// <summary>
        /// توضیحات
        /// </summary>
        public String SearchDes { get; set; }
        /// <summary>
        /// اسکان
        /// </summary>
        public bool? SearchResidence { get; set; }
        /// <summary>
        /// غذا ناهار
        /// </summary>
        public bool? SearchFoodLunch { get; set; }
        /// <summary>
        /// غذا شام
        /// </summary>
        public bool? SearchFoodDinner { get; set; }
        /// <summary>
        /// صندلی اضافی
        /// </summary>
        public bool? SearchExtraChair { get; set; }
        /// <summary>
        /// خدمات ویژه
        /// </summary>
        public bool? SearchSpecialServices { get; set; }
        /// <summary>
        /// شماره درخواست
        /// </summary>
        public int? SearchRequestNumber { get; set; }
        /// <summary>
        /// وضعیت پرداخت
        /// </summary>
        public bool? SearchPayment { get; set; }
        /// <summary>
        /// درخواست کنسل شده
        /// </summary>
        public bool? SearchCancel { get; set; }
        /// <summary>
        /// حساب
        /// </summary>
        public List<int> SearchAccountNumber { get; set; } = new List<int> { 0 };
        /// <summary>
        /// نوع خودرو
        /// </summary>
        public List<byte> SearchVehicleType { get; set; } = new List<byte> { 0 };
        /// <summary>
        /// مبدا
        /// </summary>
        public List<int> SearchOrigin { get; set; } = new List<int> { 0 };
        /// <summary>
        /// مقصد
        /// </summary>
        public List<int> SearchDestination { get; set; } = new List<int> { 0 };
        /// <summary>
        /// مسیر
        /// </summary>
        public List<int> SearchRoute { get; set; } = new List<int> { 0 };
        /// <summary>
        /// مسافرت
        /// </summary>
        public List<int> SearchTrip { get; set; } = new List<int> { 0 };
        /// <summary>
        /// ردیف مبدا
        /// </summary>
        public List<int> SearchBookingCode { get; set; } = new List<int> { 0 };
        /// <summary>
        /// وضعیت
        /// </summary>
        public List<int> SearchStatus { get; set; } = new List<int> { 0 };
        /// <summary>
        /// مدیریت
        /// </summary>
        public List<int> SearchManagement { get; set; } = new List<int> { 0 };
        /// <summary>
        /// دفتر
        /// </summary>
        public List<int> SearchOffice { get; set; } = new List<int> { 0 };
        /// <summary>
        /// واحد سازمانی
        /// </summary>
        public List<int> SearchOfficeDepartment { get; set; } = new List<int> { 0 };

    }
    #endregion
    #endregion
}
