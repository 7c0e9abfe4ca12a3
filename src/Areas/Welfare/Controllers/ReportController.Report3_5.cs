/*
 * Builds a two-step food reservation statistics report. Report3_5Items queries reservations for
 * the chosen offices and date range, totals them per office and meal, adds an amount row for each
 * total, and serializes the rows with a title tuple into TempData["res"]. GetReport3_5 reads that
 * entry in a later request, turns the JSON into a DataSet and binds it to a Stimulsoft template.
 * The items action must therefore run first, or GetReport3_5 returns ReportDataMissing. Report10
 * only returns its view.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Linq.Dynamic;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using MD.PersianDateTime;
using AlvoFen.Models;
using Stimulsoft.Base;
using Stimulsoft.Report;
using Stimulsoft.Report.Mvc;

namespace AlvoFen.Areas.Welfare.Controllers
{
    public partial class ReportController : Controller
    {
        public ActionResult Report3_5Items(DateTime startDate, DateTime endDate, List<int> office)
        {
            #region Report 3_5

            try
            {
                // Keeps reservations for the listed offices whose dates fall in the range,
                // skipping group Type 4, Food -1, and temporary or removed groups. Price sums the
                // prices for the reservation's food across every price series whose
                // FromDate–ToDate covers the reservation date, so overlapping series add together.
                var reservations = _db.TblFoodReservations
                    .AsNoTracking()
                    .Where(
                        a => 
                             a.TblFoodReservationGroup.Type != 4 &&
                             office.Contains(a.TblFoodReservationGroup
                                 .TblOfficeDepartmentAccountNumber.TblOfficeDepartment
                                 .Office) &&
                             a.Date >= startDate && a.Date <= endDate
                            && a.Food != -1 &&
                            a.TblFoodReservationGroup.Temp == false &&
                            a.TblFoodReservationGroup.Remove == false)
                    .Select(a => new FoodReservationHelp
                    {
                        Name = "",
                        Family = "",
                        Meal = a.Meal,
                        MealTitle = a.TblMeal.Title,
                        OfficeTitle = a.TblFoodReservationGroup.TblOfficeDepartmentAccountNumber.TblOfficeDepartment.TblOffice.Title,
                        Price = a.TblContract.TblContractPriceSeries.Where(w=>w.Contract==a.Contract && 
                            a.Date>=w.FromDate && a.Date<=w.ToDate).Sum(b=>b.TblContractPriceSeriesFoods.Where(w=>w.TblContractFood.Food==a.Food).Sum(s=>s.Price)),
                        Office = a.TblFoodReservationGroup
                            .TblOfficeDepartmentAccountNumber.TblOfficeDepartment
                            .Office
                    }).ToList();

                // An empty result shows an error toast instead of an empty report.
                if (!reservations.Any())
                {
                    TempData["errorToast"] = "در بازه زمانی انتخاب شده هیچ داده ای وجود ندارد.";
                    return PartialView("_Message");
                }

                // Groups by office id and meal, and takes the titles from the group's first entry.
                // For example, three meal-1 reservations at one office priced 10, 10 and 12 give
                // Count 3 and Sum 32.
                var officeMealRows = reservations.GroupBy(g => new { g.Office, g.Meal }).Select(a => new Report3_2Model
                {
                    Meal = a.First().Meal,
                    MealTitle = a.First().MealTitle,
                    Count = a.Count(),
                    AccountNumber = "",
                    Office = a.First().OfficeTitle,
                    Restaurant = "",
                    Sum = a.Sum(s => s.Price)
                }).ToList();

                var rows = new List<Report3_2Model>();
                foreach (var a in officeMealRows.ToList())
                {
                    // Each amount row carries the group's money total in Count and uses Meal
                    // 100000. After sorting, these rows follow every meal id below that value.
                    var amountRow = new Report3_2Model
                    {
                        Meal = 100000,
                        MealTitle = "مبلغ",
                        Count = a.Sum,
                        Office = a.Office,
                        Restaurant = a.Restaurant,
                        Sum = decimal.Zero
                    };

                    rows.Add(amountRow);
                }

                rows.AddRange(officeMealRows);
                // OrderBy is stable, so rows with equal Meal keep the order in which they were
                // added.
                rows = rows.OrderBy(a => a.Meal).ToList();

                var title = new Tuple<string, string, string, string>(new PersianDateTime(startDate).ToString("yyyy/MM/dd"),
                    new PersianDateTime(endDate).ToString("yyyy/MM/dd"), "",
                    "آمار غذایی نفرات غیر نوبتکار ادارت  از تاریخ " +
                    new PersianDateTime(startDate).ToString("yyyy/MM/dd") + " تا تاریخ " +
                    new PersianDateTime(endDate).ToString("yyyy/MM/dd"));

                var res = new Tuple<List<Report3_2Model>, Tuple<string, string, string, string>>(rows, title);

                // Raising MaxJsonLength stops the serializer from throwing on large result sets.
                var serializer = new JavaScriptSerializer {MaxJsonLength = int.MaxValue};

                TempData["res"] = serializer.Serialize(res);

                return PartialView();
            #endregion
            }
            catch (Exception e)
            {
                // Any exception is reported to the user through its message, using the same
                // partial view as the empty case.
                TempData["errorToast"] = e.Message;
                return PartialView("_Message");
            }
        }

        public ActionResult GetReport3_5()
        {
            #region Report 3_5
            var report = StiReport.CreateNewReport();

            //Load report from url
            var filePath = Server.MapPath(@"~/Content/Reports/Report3-5.mrt");

            report.Load(filePath);

            // Without data from a prior Report3_5Items call there is nothing to bind.
            if (TempData["res"] == null)
                return ReportDataMissing();
            //Create new DataSet object
            var dataSet = StiJsonToDataSetConverterV2.GetDataSet(TempData["res"].ToString());

            // Clearing the template's own databases and data sources leaves only the registered
            // DataSet. Synchronize then rebuilds the dictionary to match it.
            report.Dictionary.Databases.Clear();
            report.Dictionary.DataSources.Clear();

            //Register DataSet object
            report.RegData(dataSet);

            report.Dictionary.Synchronize();

            return StiMvcViewer.GetReportResult(report);
            #endregion
        }

        public ActionResult Report10()
        {
            return View();
        }
    }
}
