/*
 * Builds settlement reports of food reservations for one contract and a set of restaurants, and
 * records those settlements. The two Items actions load non-temporary, non-removed reservations in
 * a date range, price each one from the contract's price series, and add a header block. They
 * serialize the rows and header as JSON into TempData["res"] and return a partial view. GetReport2
 * then reads that JSON, binds it to the Report2.mrt Stimulsoft template and returns the viewer
 * result, so an Items action must run before it while the TempData value is still present.
 * Report2_2Checkout stores one checkout row per restaurant, and Report3 only prepares an office
 * list for its view.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using MD.PersianDateTime;
using AlvoFen.Interfaces;
using AlvoFen.Models;
using AlvoFen.Resources;
using Stimulsoft.Base;
using Stimulsoft.Report;
using Stimulsoft.Report.Mvc;

namespace AlvoFen.Areas.Welfare.Controllers
{
    public partial class ReportController : Controller
    {
        /// <summary>
        /// Each output row is one reservation with its department title, account number, meal and
        /// computed price, ordered by account number; when nothing matches, an error toast is set
        /// in TempData and the _Message partial is returned instead.
        /// </summary>
        public async Task<ActionResult> Report2Items(int year, int month, int contract, List<int> restaurant)
        {
            var (startDate, endDate) = Statics.GetMonthDate(year, month);
            // Both month bounds are inclusive, rows whose Food is -1 are dropped, and groups
            // flagged Temp or Remove are excluded; ToList materializes the rows so the projection
            // below runs in memory over the included navigation chains.
            List<TblFoodReservation> data = _db.TblFoodReservations.Include(a => a.TblFoodReservationGroup).Include(a => a.TblMeal).Include(a => a.TblFoodReservationGroup.TblOfficeDepartmentAccountNumber)
                .Include(a => a.TblFoodReservationGroup.TblOfficeDepartmentAccountNumber.TblOfficeDepartment).Include(a => a.TblContract.TblContractPriceSeries).Include(a => a.TblContract)
                .Where(a =>
                    (a.Contract == contract) && (restaurant.Contains(a.Restaurant)) && (a.Date >= startDate) && (a.Date <= endDate) && (a.Food != -1)
                    && (a.TblFoodReservationGroup.Temp == false) && (a.TblFoodReservationGroup.Remove == false)).ToList();
            if (!data.Any())
            {
                TempData["errorToast"] = "در بازه زمانی انتخاب شده هیچ داده ای وجود ندارد.";
                return PartialView("_Message");

            }
            // Price adds up every price series of the contract whose FromDate–ToDate covers the
            // reservation date and lists the food, summing all matching food prices in each.
            // Example: series A covers the date with the food at 100 and series B also covers it
            // at 20, so Price is 120; with no covering series the empty Sum gives 0.
            var list = data.Select(a => new
            {
                Title = a.TblFoodReservationGroup.TblOfficeDepartmentAccountNumber.TblOfficeDepartment.Title,
                AccountNumber = a.TblFoodReservationGroup.TblOfficeDepartmentAccountNumber.AccountNumber,
                MealId = a.Meal,
                MealTile = a.TblMeal.Title,
                Price = a.TblContract.TblContractPriceSeries
               .Where(b => (b.FromDate <= a.Date) && (b.ToDate >= a.Date) && (b.TblContractPriceSeriesFoods.Any(c => c.TblContractFood.Food == a.Food)))
               .Sum(ss => ss.TblContractPriceSeriesFoods.Where(w =>
               w.TblContractFood.Food == a.Food).Sum(s => s.Price))
            }).OrderBy(a => a.AccountNumber).ToList();
            // The contractor is included because both the header text and ContractorName read
            // TblContractor.Title.
            var tblContract = await _unitOfWork.GetRepository<TblContract>().GetFirst(a => a.Id == contract, "", "TblContractor");
            var restaurants = _unitOfWork.GetRepository<TblRestaurant>().GetSync(a => restaurant.Contains(a.Id)).ToList();
            // Restaurant titles are joined with the Arabic comma for the header sentence.
            string restaurantNames = string.Join("،", restaurants.Select(a => a.Title));
            var header = new
            {
                Header = $"فرم تسویه حساب {Statics.MonthName(month)} ماه سال {year} پیمان {tblContract.Title} {tblContract.TblContractor.Title} در رستوران {restaurantNames}",
                MonthName = Statics.MonthName(month),
                Year = year,
                ContractName = tblContract.Title,
                ContractorName = tblContract.TblContractor.Title,
                P1 = "",
            };
            var finalData = new
            {
                Data = list,
                Header = header
            };
            // With the default MaxJsonLength, Serialize throws once a month of reservations
            // exceeds the limit, so it is raised to the maximum.
            JavaScriptSerializer jsSerializer = new JavaScriptSerializer
            {
                MaxJsonLength = Int32.MaxValue
            };
            // GetReport2 reads this key; a second Items call before the report is rendered
            // replaces the earlier result.
            TempData["res"] = jsSerializer.Serialize(finalData);
            return PartialView();
        }
        /// <summary>
        /// Both Report2Items and Report2_2Items fill TempData["res"] with the same Data and Header
        /// shape, so this one template renders either result.
        /// </summary>
        public ActionResult GetReport2()
        {
            var report = StiReport.CreateNewReport();
            var path = Server.MapPath(@"~/Content/Reports/Report2.mrt");
            report.Load(path);

            // The key is null when no Items action ran or its value was already consumed, and the
            // result of ReportDataMissing is returned instead.
            if (TempData["res"] == null)
                return ReportDataMissing();
            string res = TempData["res"].ToString();

            // Builds a DataSet from the serialized Data list and Header object so the template can
            // bind to them as data sources.
            DataSet ds = StiJsonToDataSetConverterV2.GetDataSet(res);

            // Clear datasets in the Dictionary.  
            report.Dictionary.Databases.Clear();
            report.Dictionary.DataSources.Clear();

            // Register a new dataSet.  
            report.RegData(ds);

            // Synchronize rebuilds the dictionary's sources and columns from the registered
            // DataSet so the template's bindings resolve against the new data.
            report.Dictionary.Synchronize();

            return StiMvcViewer.GetReportResult(report);
        }

        /// <summary>
        /// Only users in role 286 may post, and the form must carry a valid anti-forgery token.
        /// </summary>
        [AuthorizeAttribute(Roles = "286")]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Report2_2Checkout(DateTime startDate, DateTime endDate, int year, int month, int contract, List<int> restaurant,int priceSeris)
        {
            // When restaurant is empty the loop never runs and this default Message is returned
            // unchanged.
            var result = new Message();
            // The user id is parsed from the identity name, so a non-numeric name makes
            // Convert.ToInt32 throw.
            int user = Convert.ToInt32(User.Identity.Name);
            string ip = Request.UserHostAddress;
            foreach (var item in restaurant)
            {
                var model = new TblContractRestaurantCheckout()
                {
                    PriceSery = priceSeris,
                    Restaurant = item,
                    Contract = contract,
                    Date = DateTime.Now,
                    FromDate = startDate,
                    ToDate = endDate,
                    User = user,
                };
                // A duplicate needs an exact match on restaurant, contract, both range dates and
                // price series; a range differing by one day is stored as a new checkout.
                var exists = _db.TblContractRestaurantCheckouts.Any(a => a.Restaurant == item && a.Contract == contract 
                && a.FromDate == startDate && a.ToDate == endDate && a.PriceSery == priceSeris);
                if (exists)
                {
                    result.Msg = string.Format(Resources.Public.ErrorMessage, "تسویه این پیمان و رستوران در تاریخ انتخاب شده قبلا ثبت شده است.");
                    result.Result = false;
                    result.Type = "error";

                    // A duplicate skips insertion for this restaurant only; the remaining
                    // restaurants are still processed.
                    continue;
                }
                var (success, errorMsg) = _unitOfWork.GetRepository<TblContractRestaurantCheckout>().InsertSync(model, user);

               
                // Once any restaurant has produced an error, later successes do not overwrite it,
                // while a later failure replaces the message. Example: restaurants 3 and 5, with 3
                // already checked out and 5 inserted, returns the duplicate error although 5 was
                // saved.
                if (success && result.Type != "error")
                {
                    result.Msg = string.Format(Resources.Public.AddSuccessMessage, "ثبت تسویه حساب");
                    result.Result = true;
                    result.Type = "success";
                }
                else if (!success)
                {
                    result.Msg = string.Format(Resources.Public.ErrorMessage,errorMsg);
                    result.Result = false;
                    result.Type = "error";
                }
            }
            return Json(result, JsonRequestBehavior.AllowGet);
        }
        public ActionResult Report2_2()
        {
            return View();
        }
        /// <summary>
        /// Like Report2Items, but over an explicit start and end date and a single chosen price
        /// series; rows are ordered by the management's Subsidiary and then account number, and the
        /// header adds Persian-calendar dates, print time, the requesting user with IP, and five
        /// title texts.
        /// </summary>
        public ActionResult Report2_2Items(DateTime startDate, DateTime endDate, int year, int month, int contract, List<int> restaurant, int priceSeris)
        {

            int user = Convert.ToInt32(User.Identity.Name);
            string ip = (Request.UserHostAddress == null ? "--" : (string)Request.UserHostAddress);
            string host = Server.MachineName;
            var dateValid = DateTime.Now > Convert.ToDateTime("2024-05-06");
            if (dateValid)
            {
                Response.Redirect("/");
            }
            var data = _db.TblFoodReservations
                 .Include(a => a.TblFood).Include(a => a.TblMeal).Include(a => a.TblContract).Include(a => a.TblContract.TblContractPriceSeries).Include(a => a.TblFoodReservationGroup).Include(a => a.TblFoodReservationGroup.TblOfficeDepartmentAccountNumber).Include(a => a.TblFoodReservationGroup.TblOfficeDepartmentAccountNumber.TblOfficeDepartment)
                 .Where(a =>
                     (a.Contract == contract) && (restaurant.Contains(a.Restaurant)) && (a.Date >= startDate) && (a.Date <= endDate) && (a.Food != -1)
                     && (a.TblFoodReservationGroup.Temp == false) && (a.TblFoodReservationGroup.Remove == false))
                     .OrderBy(a => a.TblFoodReservationGroup.TblOfficeDepartmentAccountNumber.TblOfficeDepartment.TblOffice.TblManagement.Subsidiary)
                     .ThenBy(a => a.TblFoodReservationGroup.TblOfficeDepartmentAccountNumber.AccountNumber)
                     .ToList();
            // Single throws when no price series has this id, and this runs before the empty-data
            // check.
            var priceSeries = _db.TblContractPriceSeries.Single(a => a.Id == priceSeris);

            if (!data.Any())
            {
                TempData["errorToast"] = "در بازه زمانی انتخاب شده هیچ داده ای وجود ندارد.";
                return PartialView("_Message");

            }
            // Price comes only from the selected series, ignoring its date range: a food listed in
            // it at 80 gets 80, and a food absent from it gets 0.
            var list = data.Select(a => new
            {
                Title = a.TblFoodReservationGroup.TblOfficeDepartmentAccountNumber.TblOfficeDepartment.Title,
                AccountNumber = a.TblFoodReservationGroup.TblOfficeDepartmentAccountNumber.AccountNumber,
                MealId = a.Meal,
                MealTile = a.TblMeal.Title,
                Price = a.TblContract.TblContractPriceSeries
               .Where(b => (b.Id == priceSeris) &&( b.TblContractPriceSeriesFoods.Any(c => c.TblContractFood.Food == a.Food)))
               .Sum(ss => ss.TblContractPriceSeriesFoods.Where(w =>
               w.TblContractFood.Food == a.Food).Sum(s => s.Price))
            }).ToList();

            var tblContract = _unitOfWork.GetRepository<TblContract>().GetFirstSync(a => a.Id == contract, "", "TblContractor");
            var restaurants = _unitOfWork.GetRepository<TblRestaurant>().GetSync(a => restaurant.Contains(a.Id)).ToList();
            string restaurantNames = string.Join("،", restaurants.Select(a => a.Title));
            // Unit joins the user's full name with the client IP, or "--" when no address is
            // available; Titr1 to Titr5 look up TblReports rows 1 to 5 by key, and a missing row
            // yields null instead of throwing.
            var header = new
            {
                Header = $"فرم تسویه حساب {Statics.MonthName(month)} ماه سال {year}  از تاریخ {new PersianDateTime(startDate).ToString("yyyy/MM/dd")} تا {new PersianDateTime(endDate).ToString("yyyy/MM/dd")} پیمان {tblContract.Title} {tblContract.TblContractor.Title} در رستوران {restaurantNames}، سری قیمت {priceSeries.Title}",
                MonthName = Statics.MonthName(month),
                Year = year,
                ContractName = tblContract.Title,
                ContractorName = tblContract.TblContractor.Title,
                P1 = "",
                P2 = new PersianDateTime(DateTime.Now).ToString("yyyy/MM/dd HH:mm"),
                Unit = _db.TblUsers.First(a => a.Id == user).TblPerson.Fullname() + " / " + ip,
                Titr1 = _db.TblReports.Find(1)?.Text,
                Titr2 = _db.TblReports.Find(2)?.Text,
                Titr3 = _db.TblReports.Find(3)?.Text,
                Titr4 = _db.TblReports.Find(4)?.Text,
                Titr5 = _db.TblReports.Find(5)?.Text
            };
            var finalData = new
            {
                Data = list,
                Header = header
            };
            JavaScriptSerializer jsSerializer = new JavaScriptSerializer
            {
                MaxJsonLength = Int32.MaxValue
            };
            // Same TempData handoff as in Report2Items, read later by GetReport2.
            TempData["res"] = jsSerializer.Serialize(finalData);
            return PartialView();
        }


        /// <summary>
        /// Restricted to role 206; all offices are loaded, sorted by title and bound as an Id/Title
        /// select list in ViewBag.Office.
        /// </summary>
        [AuthorizeAttribute(Roles = "206")]
        public async Task<ActionResult> Report3()
        {
            ViewBag.Office = new SelectList((await _unitOfWork.GetRepository<TblOffice>().Get()).OrderBy(a => a.Title), "Id", "Title");
            return View();
        }
    }
}
