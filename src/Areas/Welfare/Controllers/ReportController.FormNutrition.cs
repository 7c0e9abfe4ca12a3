/*
 * Builds a monthly report of reservation counts per date and meal for one contract and restaurant,
 * and renders it with Stimulsoft. FormNutrition6 queries the reservations, groups and numbers
 * them, and stores the rows plus a header tuple as JSON in TempData["res"]. GetFormNutrition6 must
 * run in a later request: it reads that JSON, binds it as the report's data and returns the viewer
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using AlvoFen.Models;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Script.Serialization;
using Stimulsoft.Report;

namespace AlvoFen.Areas.Welfare.Controllers
{
    public partial class ReportController : Controller
    {
        public async Task<ActionResult> FormNutrition6(int contract, int restaurant, int year,
            int month)
        {
            // Both bounds come from GetMonthDate and are compared inclusively in the query below.
            var startDate = Statics.GetMonthDate(year, month).Item1;
            var endDate = Statics.GetMonthDate(year, month).Item2;
            var list = await _unitOfWork.GetRepository<TblFoodReservation>().Get(a =>
                a.Contract == contract && a.Restaurant == restaurant && a.Date >= startDate &&
                a.Date <= endDate && a.Food != -1 && a.TblFoodReservationGroup.Temp == false &&
                a.TblFoodReservationGroup.Remove == false, includeProperties:
                @"TblFood,TblMeal,
                                            TblContract.TblContractPriceSeries,
                                            TblContract.TblContractPriceSeries.TblContractPriceSeriesFoods,
                                            TblContract.TblContractPriceSeries.TblContractPriceSeriesFoods.TblContractFood
                                            ");
            // An empty month leaves TempData["res"] unset, so a following GetFormNutrition6 call
            // returns ReportDataMissing.
            if (!list.Any())
            {
                TempData["errorToast"] = "در بازه زمانی انتخاب شده هیچ داده ای وجود ندارد.";
                return PartialView("_Message");
            }
            // One row per distinct date and meal pair, where Count is the number of distinct
            // reservations in that group. For example, three lunch reservations on one day give
            // one lunch row with Count 3.
            IEnumerable<FoodsReport6> foodsReports = list.GroupBy(a => new
            {
                a.Date,
                a.Meal
            }).Select(a => new FoodsReport6
            {
                Date = a.First().Date,
                Meal = a.First().Meal,
                MealTitle = a.First().TblMeal.Title,
                Count = a.Distinct().Count()
            });

            // foodsReports is a lazy sequence, so each enumeration builds new row objects.
            // Numbering works only because the objects that receive Line are the same ones added
            // here.
            List<FoodsReport6> foodsReports2 = new List<FoodsReport6>();
            foreach (var meal in foodsReports.Select(a => a.Meal).Distinct())
            {
                // Line restarts at 1 for each meal: lunch rows on days 1 and 2 get 1 and 2, and
                // dinner starts again at 1.
                int i = 1;
                foreach (var foodsReport in foodsReports.Where(a => a.Meal == meal))
                {
                    foodsReport.Line = i++;
                    foodsReports2.Add(foodsReport);
                }
            }


            var tblContract = await _unitOfWork.GetRepository<TblContract>().GetFirst(a => a.Id == contract,
                includeProperties: "TblContractor");
            TblRestaurant rest = await _unitOfWork.GetRepository<TblRestaurant>().GetFirst(a => a.Id == restaurant);
            // Serialized as Item1 to Item5: month name, year, contract title, contractor title and
            // restaurant title.
            Tuple<string, int, string, string, string> header = new Tuple<string, int, string, string, string>(
                Statics.MonthName(month),
                year, tblContract.Title, tblContract.TblContractor.Title, rest.Title
            );
            Tuple<List<FoodsReport6>, Tuple<string, int, string, string, string>> reportData =
                new Tuple<List<FoodsReport6>, Tuple<string, int, string, string, string>>(foodsReports2, header);
            TempData["res"] = new JavaScriptSerializer().Serialize(reportData);

            return PartialView();
        }

        public ActionResult GetFormNutrition6()
        {
            var report = StiReport.CreateNewReport();
            report.Load(Server.MapPath("~/Content/Reports/FormNutrition6.mrt"));
            if (TempData["res"] == null)
                return ReportDataMissing();
            var ds = Stimulsoft.Base.StiJsonToDataSetConverterV2.GetDataSet(TempData["res"].ToString());
            // Clearing the template's saved connections and sources lets Synchronize rebuild them
            // from the registered dataset alone.
            report.Dictionary.Databases.Clear();
            report.Dictionary.DataSources.Clear();
            report.RegData(ds);
            report.Dictionary.Synchronize();
            return Stimulsoft.Report.Mvc.StiMvcViewer.GetReportResult(report);
        }
    }
}
