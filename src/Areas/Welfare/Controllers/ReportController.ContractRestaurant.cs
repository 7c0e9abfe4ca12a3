/*
 * Backs a restaurant-contract report page and two server-side paging endpoints for a
 * DataTables-style grid, both reading food reservations through the unit of work.
 * ContractRestaurant2 loads meals and a contract select list into ViewBag for its view. Each list
 * action reads the start, length, draw and order[...] form values and turns them into a skip
 * count, a page size and a sort string. It then fetches one ordered page of reservations with
 * their related person, restaurant, food, meal and reservation-group data, and wraps tuple rows in
 * a DataTablesResponse returned as JSON. The nested classes are row models with no behavior of
 * their own.
 */
namespace AlvoFen.Areas.Welfare.Controllers
{
    using MD.PersianDateTime;
    using Microsoft.Ajax.Utilities;
    using Newtonsoft.Json;
    using AlvoFen.Controllers;
    using AlvoFen.Interfaces;
    using AlvoFen.Models;
    using Stimulsoft.Report;
    using Stimulsoft.Report.Mvc;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Net.Http;
    using System.Threading.Tasks;
    using System.Web;
    using System.Web.Mvc;

    public partial class ReportController : Controller
    {
        public async Task<ActionResult> ContractRestaurant2()
        {
            ViewBag.Meals = await _unitOfWork.GetRepository<TblMeal>().Get();
            // The select list uses each contract's Id as the option value and its Title as the
            // shown text.
            ViewBag.Contract = new SelectList(await _unitOfWork.GetRepository<TblContract>().Get(), "Id", "Title");
            return View();
        }

        public async Task<JsonResult> ContractRestaurantList()
        {
            // Convert.ToInt32 returns 0 for a missing (null) value, so an absent start means
            // skipping nothing and an absent length falls to the page-size default below.
            var skip = Convert.ToInt32(Request["start"]);
            var pageSize = Convert.ToInt32(Request["length"]);
            var draw = Request["draw"];

            var sort = "";

            // Each order entry adds "name dir," to the sort string. For example,
            // order[0][column]=2 with columns[2][name]=Title and order[0][dir]=asc yields "Title
            // asc,". The result is only well formed if each column key is enumerated before its
            // dir key.
            foreach (var key in Request.Form.AllKeys.Where(a => a.StartsWith("order")))
                if (key.EndsWith("[column]")) sort += Request["columns[" + Request[key] + "][name]"] + " ";
                else if (key.EndsWith("[dir]")) sort += (Request[key] + ",");
            pageSize = (pageSize == 0) ? 10 : pageSize;
            // The trailing comma is cut off. With no order keys, the sort falls back to "Id desc".
            sort = (string.IsNullOrEmpty(sort)) ? "Id desc" : sort.Substring(0, sort.Length - 1);

            // The include string lists the navigation paths to load with each reservation. The
            // nested TblFoodReservationGroup paths feed the department title and account number
            // read below.
            var (data, recordsFiltered, recordsTotal) = await _unitOfWork.GetRepository<TblFoodReservation>().GetOrdered(null,
                                                                                            sort, @"TblPerson,
                                        TblRestaurant,
                                        TblFood,
                                        TblMeal,
                                        TblFoodReservationGroup.TblUser.TblPerson,
                                        TblFoodReservationGroup.TblOfficeDepartmentAccountNumber,
                                        TblFoodReservationGroup.TblOfficeDepartmentAccountNumber.TblOfficeDepartment,
                                        TblFoodReservationGroup", pageSize, skip);

            // The lambda captures i and increments it once per projected row, so row numbers run
            // from 1 within the page and do not add skip.
            var i = 1;

            // Page rows are grouped by Id. Each group becomes a tuple of the row number, an empty
            // string, the group's distinct meals sorted by Meal (each as 0, meal number and meal
            // title), the group's row count, and the department title and account number taken
            // from the group's first row. If data is null, rows is null.
            var rows = data?.GroupBy(a => a.Id).Select(a => new Tuple<int, string, Tuple<int, int, string>[], int, string, string>(i++, "", a.OrderBy(item => item.Meal).GroupBy(item => item.Meal).Select(c => new Tuple<int, int, string>(0, c.First().Meal, c.First().TblMeal.Title)).ToArray(), a.Count(), a.First().TblFoodReservationGroup.TblOfficeDepartmentAccountNumber.TblOfficeDepartment.Title, a.First().TblFoodReservationGroup.TblOfficeDepartmentAccountNumber.AccountNumber)).ToList();
            // The total and filtered counts are sent as strings alongside the echoed draw value.
            var result = new DataTablesResponse<string, string, string, List<Tuple<int, string, Tuple<int, int, string>[], int, string, string>>>(draw, recordsTotal.ToString(), recordsFiltered.ToString(), rows);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Uses the same paging and sort parsing as ContractRestaurantList but emits one row per
        /// reservation with no grouping.
        /// </summary>
        public async Task<JsonResult> ContractRestaurantList2()
        {
            var skip = Convert.ToInt32(Request["start"]);
            var pageSize = Convert.ToInt32(Request["length"]);
            var draw = Request["draw"];

            var sort = "";

            foreach (var key in Request.Form.AllKeys.Where(a => a.StartsWith("order")))
                if (key.EndsWith("[column]")) sort += Request["columns[" + Request[key] + "][name]"] + " ";
                else if (key.EndsWith("[dir]")) sort += (Request[key] + ",");
            pageSize = (pageSize == 0) ? 10 : pageSize;
            sort = (string.IsNullOrEmpty(sort)) ? "Id desc" : sort.Substring(0, sort.Length - 1);

            var (data, recordsFiltered, recordsTotal) = await _unitOfWork.GetRepository<TblFoodReservation>().GetOrdered(null,
                                                                                            sort, @"TblPerson,
                                        TblRestaurant,
                                        TblFood,
                                        TblMeal,
                                        TblFoodReservationGroup.TblUser.TblPerson,
                                        TblFoodReservationGroup.TblOfficeDepartmentAccountNumber,
                                        TblFoodReservationGroup.TblOfficeDepartmentAccountNumber.TblOfficeDepartment,
                                        TblFoodReservationGroup", pageSize, skip);

            var i = 1;

            // Each tuple holds the row number, an empty string, the meal number and title, the
            // department title and the account number.
            var rows = data.Select(a => new Tuple<int, string, int, string, string, string>(i++, "", a.Meal, a.TblMeal.Title, a.TblFoodReservationGroup.TblOfficeDepartmentAccountNumber.TblOfficeDepartment.Title, a.TblFoodReservationGroup.TblOfficeDepartmentAccountNumber.AccountNumber)).ToList();
            var result = new DataTablesResponse<string, string, string, List<Tuple<int, string, int, string, string, string>>>(draw, recordsTotal.ToString(), recordsFiltered.ToString(), rows);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        public class Foods
        {
            public int Id { get; set; }
            public string Date { get; set; }
            public string Food { get; set; }
            public string MealTitle { get; set; }
            public int Count { get; set; }
            public int Meal { get; set; }
            public int Row { get; set; }
        }

        /// <summary>
        /// Count and Sum are nullable decimals, so a row can carry no amount at all.
        /// </summary>
        public class Report3_2Model
        {

            public int Row { get; set; }
            public int Id { get; set; }
            public long RequestId { get; set; }
            public string NationalCode { get; set; }
            public string PersonnelCode { get; set; }
            public string Name { get; set; }
            public string Family { get; set; }
            public int Meal { get; set; }
            public string MealTitle { get; set; }
            public decimal? Count { get; set; }
            public string AccountNumber { get; set; }
            public string Office { get; set; }
            public string Restaurant { get; set; }
            public decimal? Sum { get; set; }
        }

        /// <summary>
        /// Differs from FoodsReport8 by carrying a Date and by using long for Price and Sum.
        /// </summary>
        private class FoodsReport6
        {
            public DateTime Date { get; set; }
            public int Line { get; set; }
            public string Title { get; set; }
            public long Price { get; set; }
            public string MealTitle { get; set; }
            public int Count { get; set; }
            public int Meal { get; set; }
            public long Sum { get; set; }
        }

        private class FoodsReport8
        {
            public int Line { get; set; }
            public string Title { get; set; }
            public int Price { get; set; }
            public string MealTitle { get; set; }
            public int Count { get; set; }
            public int Meal { get; set; }
            public int Sum { get; set; }
        }
    }
}
