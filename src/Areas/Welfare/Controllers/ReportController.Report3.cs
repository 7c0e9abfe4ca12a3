/*
 * Builds a per-person meal-reservation report for chosen offices and dates and hands it to a
 * Stimulsoft viewer. Report3Items filters reservations, counts and prices them per person and
 * meal, serializes the rows with a header block into TempData["res"], and returns a partial view.
 * GetReport3 must run in a later request while that TempData entry is still there: it loads the
 * report template and binds the stored JSON to it. Report3_2 serves the page to role "218".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using AlvoFen.Interfaces;
using AlvoFen.Models;

namespace AlvoFen.Areas.Welfare.Controllers
{
    public partial class ReportController : Controller
    {
        public async Task<ActionResult> Report3Items(DateTime startDate,DateTime endDate,List<int>office)
        {
            // Rows with Food -1, or from temporary or removed groups, are excluded.
            var  dbData= await _unitOfWork.GetRepository<TblFoodReservation>().Get(a => office.Contains(a.TblFoodReservationGroup.TblOfficeDepartmentAccountNumber.TblOfficeDepartment.Office) && a.Date>=startDate && a.Date<=endDate && a.Food!=-1 && a.TblFoodReservationGroup.Temp==false && a.TblFoodReservationGroup.Remove==false,null, @"
                                        TblPerson,TblMeal,
                                        TblContract.TblContractPriceSeries,
                                        TblContract.TblContractPriceSeries.TblContractPriceSeriesFoods,
                                        TblContract.TblContractPriceSeries.TblContractPriceSeriesFoods.TblContractFood
                                        ");
            if (!dbData.Any())
            {
                TempData["errorToast"] = "در بازه زمانی انتخاب شده هیچ داده ای وجود ندارد.";
                return PartialView("_Message");
            }
            // Each reservation is priced by summing, over contract price series whose date range
            // covers its date, the prices of entries for its food; so three lunches at 50000 give
            // Count 3, Sum 150000.
            var data =dbData.GroupBy(g => new {g.Person,g.Meal}).Select(a => new { Id = a.First().TblPerson.Id, NationalCode = a.First().TblPerson.NationalCode, PersonnelCode = a.First().TblPerson.PersonnelCode, Name = a.First().TblPerson.Name, Family = a.First().TblPerson.Family, a.First().Meal, MealName = a.First().TblMeal.Title, Count = a.Count(), Sum = a.Sum(b => b.TblContract.TblContractPriceSeries.Where(w => b.Date >= w.FromDate && b.Date <= w.ToDate).Sum(p => p.TblContractPriceSeriesFoods.Where(w => w.TblContractFood.Food == b.Food).Sum(s => s.Price))) });
            // The loop walks the original grouped query while data is reassigned, adding one
            // amount row per group whose Count carries that group's Sum.
            foreach (var item in data)
            {
                var amountRow = new { item.Id, item.NationalCode, item.PersonnelCode, item.Name, item.Family, Meal = 100000, MealName = "مبلغ", Count = item.Sum, Sum = 0 };
                data= data.Append(amountRow);
            }
            // Amount rows use Meal 100000, so they sort after meal rows with smaller ids.
            data = data.OrderBy(a => a.Meal);
            var offices = await _unitOfWork.GetRepository<TblOffice>().Get(a => office.Contains(a.Id), null, "");
            // Dates are shown in the Persian calendar and office titles are joined into one line.
            var other = new { startDate = new MD.PersianDateTime.PersianDateTime(startDate).ToString("yyyy/MM/dd"), endDate = new MD.PersianDateTime.PersianDateTime(endDate).ToString("yyyy/MM/dd"), office = string.Join("، ", offices.Select(a => a.Title)) };
            var res = new { data, other };
            TempData["res"] = new JavaScriptSerializer().Serialize(res);
            return PartialView();
        }
        public ActionResult GetReport3()
        {
            var report = Stimulsoft.Report.StiReport.CreateNewReport();
            string pathReport = Server.MapPath("~/Content/Reports/Report3.mrt");
            report.Load(pathReport);
            if (TempData["res"] == null)
                return ReportDataMissing();
            var dataSet = Stimulsoft.Base.StiJsonToDataSetConverterV2.GetDataSet(TempData["res"].ToString());
            // The template's own data connections are cleared so only the registered data set
            // feeds it.
            report.Dictionary.Databases.Clear();
            report.Dictionary.DataSources.Clear();
            report.RegData(dataSet);
            report.Dictionary.Synchronize();
            return Stimulsoft.Report.Mvc.StiMvcViewer.GetReportResult(report);
        }

        [Authorize(Roles = "218")]
        public ActionResult Report3_2()
        {
            return View();
        }
    }
}
