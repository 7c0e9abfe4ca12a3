/*
 * Builds and reads back each user's temporary food reservation lists. AddLetterItemsToTempList
 * inserts a temporary letter-type reservation group for the current user. It then fills the group
 * with placeholder reservations: `count` copies for each day and each requested meal, using that
 * day's default food program. LetterTempList and DelayedTempList read the user's temporary groups
 * of the letter or delayed type and fold the rows into one entry per day and copy. They attach the
 * selectable foods per meal and return a rendered partial view with a people-per-day figure. The
 * user id comes from parsing the identity name as an integer.
 */
using Newtonsoft.Json;
using AlvoFen.Classes;
using AlvoFen.Classes.Display;
using AlvoFen.Classes.Filters;
using AlvoFen.Interfaces;
using AlvoFen.Models;
using AlvoFen.Resources;
using Stimulsoft.Report;
using Stimulsoft.Report.Mvc;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Linq;
using System.Linq.Dynamic;
using System.Web.Mvc;
using static AlvoFen.Classes.Filters.RoleFilter;

namespace AlvoFen.Areas.Reservation.Controllers
{
    public partial class FoodController : Controller
    {
        /// <summary>
        /// Returns a Message as JSON. Once the group exists, every path except the missing-program
        /// error and an exception also carries the new group id.
        /// </summary>
        [HttpPost]
        public ActionResult AddLetterItemsToTempList(int count, DateTime endDate, DateTime startDate, int accountNumber, int restaurant, List<int> meals)
        {
            Message msg = new Message();
            try
            {
                var user = Convert.ToInt32(User.Identity.Name);
                var reservations = new List<TblFoodReservation>();
                // A restaurant id that matches nothing leaves this null, so reading
                // ConfirmReservation below throws and the catch turns it into an error message.
                var tblRestaurant = _unitOfWork.GetRepository<TblRestaurant>().GetSingleSync(a => a.Id == restaurant, string.Empty);
                var group = new TblFoodReservationGroup()
                {
                    Temp = true,
                    User = user,
                    AccountNumber = accountNumber,
                    Date = DateTime.Now,
                    Type = (int)TblReservationGroupType.Letter
                };
                // The group starts confirmed only when the restaurant does not require
                // reservations to be confirmed.
                group.Confirm = !tblRestaurant.ConfirmReservation;
                (bool isOk, var error) = _unitOfWork.GetRepository<TblFoodReservationGroup>().InsertSync(group, user);
                // The group is inserted before any item so that group.Id can be set on each
                // reservation; if this insert fails, nothing else is written.
                if (!isOk)
                {
                    msg.Msg = error;
                    msg.Result = false;
                    msg.Type = MsgType.Error.Name();
                    return Json(msg, JsonRequestBehavior.AllowGet);
                }

                // The date range is inclusive. For example, start Monday, end Wednesday, two meals
                // and count 3 give 3 × 2 × 3 = 18 reservations. A start after the end runs no
                // iterations and ends in the warning branch.
                for (DateTime i = startDate; i <= endDate; i = i.AddDays(1))
                {
                    foreach (int meal in meals)
                    {
                        // Only the restaurant's default program for this date and meal is looked
                        // up, once per day and meal rather than once per copy.
                        var program = _unitOfWork.GetRepository<TblRestaurantFoodProgram>()
                            .GetSingleSync(a => a.Restaurant == restaurant && a.Meal == meal && a.Date == i && a.Default, string.Empty);
                        for (int j = 0; j < count; j++)
                        {
                            // Meal 0 needs no program and gets food 0. Any other meal without a
                            // default program aborts the whole request before the range insert, so
                            // the group already inserted keeps no items.
                            if (meal == 0 || program != null)
                            {
                                // Person and Contract are left as Unavailable placeholders.
                                // ItemNumber j numbers the copies within one day and meal, and the
                                // list views group on it to rebuild rows.
                                TblFoodReservation reservation = new TblFoodReservation
                                {
                                    Date = i,
                                    Food = meal == 0 ? 0 : program.Food,
                                    Meal = meal,
                                    Restaurant = restaurant,
                                    Person = (int)Person.Unavailable,
                                    Group = group.Id,
                                    Contract = (int)Contract.Unavailable,
                                    ItemNumber = j
                                };
                                reservations.Add(reservation);                    
                            }                            
                            else
                            {
                                msg.Msg = Public.FoodProgramIsNull;
                                msg.Result = false;
                                msg.Type = MsgType.Error.Name();
                                return Json(msg, JsonRequestBehavior.AllowGet);
                            }

                        }
                    }
                }
                if (reservations.Any())
                {
                    // All items are written in one range insert after the loops, so a missing
                    // program found late leaves no partial items.
                    var res = _reservationRepository.InsertRangeSync(reservations, user);
                    msg.Msg = res.result ? $" تعداد {count} نفر با غذای پیش فرض به درخواست افزوده شد." : res.error;
                    msg.Id = group.Id;
                    msg.Result = res.result;
                    msg.Type = res.result ? MsgType.Success.Name() : MsgType.Error.Name();
                }
                else
                {
                    // Reached when meals is empty or the date range is empty; the group id is
                    // still returned.
                    msg.Msg = "مورد جدیدی برای اضافه شدن به جدول موقت وجود نداشت.";
                    msg.Result = false;
                    msg.Type = MsgType.Warning.Name();
                    msg.Id = group.Id;
                }

            }
            catch (Exception e)
            {
                // Also catches a non-numeric identity name and any repository exception.
                msg.Msg = e.Message;
                msg.Result = false;
                msg.Type = MsgType.Error.Name();
            }

            return Json(msg, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Renders the current user's temporary letter-type reservations as HTML plus the number of
        /// people per day.
        /// </summary>
        public JsonResult LetterTempList()
        {
            var user = Convert.ToInt32(User.Identity.Name);
            var reservations = _unitOfWork.GetRepository<TblFoodReservation>().GetSync(
                  filter: a => a.TblFoodReservationGroup.Temp && a.TblFoodReservationGroup.User == user && a.TblFoodReservationGroup.Type == (int)TblReservationGroupType.Letter,
                  includeProperties: "TblPerson,TblRestaurant.TblRestaurantFoodPrograms");
            // Distinct meal ids in ascending order become the meal columns passed to the view
            // through ViewBag.Meals.
            var mealIds = reservations.Select(s => s.Meal).Distinct().OrderBy(a => a).ToList();

            var meals = new List<Item>();
            foreach (var mealId in mealIds)
            {
                Item meal = new Item
                {
                    Id = mealId,
                    Title = MealTitle(mealId),
                };
                meals.Add(meal);
            }
            ViewBag.Meals = meals;


            // Each (Date, ItemNumber) group is one row: one placeholder person on one day across
            // all meals. Row fields come from the group's first reservation. Each meal cell takes
            // the first reservation for that meal and the food choices from RestaurantFoodItems
            // for that date, meal and restaurant.
            var list = reservations
                .GroupBy(g => new { g.Date, g.ItemNumber })
                .Select(a => new TempModel
                {
                    DateEn = a.First().Date,
                    Person = a.First().Person,
                    Date = new MD.PersianDateTime.PersianDateTime(a.First().Date).ToString("yyyy/MM/dd"),
                    Name = a.First().TblPerson.Name,
                    Family = a.First().TblPerson.Family,
                    NationalCode = a.First().TblPerson.NationalCode,
                    PersonnelCode = a.First().TblPerson.PersonnelCode,
                    Meals = a.GroupBy(g => g.Meal).Select(b => new TempModel.MealsModel
                    {
                        Id = b.First().Id,
                        Meal = b.First().Meal,
                        Food = b.First().Food,
                        Programs = RestaurantFoodItems(a.First().Date, b.First().Meal, a.First().Restaurant)
                    }).ToList()
                }).ToList();

            // Divides rows by distinct days. With 18 reservations over 3 days, 2 meals and count
            // 3, there are 9 rows / 3 days = 3 people. The integer division drops any remainder,
            // and no reservations gives 0.
            var dayCount = reservations.GroupBy(g => new { g.Date }).Count();
            var countPerson = dayCount == 0 ? 0 : list.Count / dayCount;

            ViewBag.CountPerson = countPerson;
            // The view is rendered to a string on the server so the client gets HTML and the count
            // in one JSON object.
            var jsonResult = new
            {
                ViewPart = ConvertViewToString("LetterTempList", list),
                CountPerson = countPerson
            };
            return Json(jsonResult, JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        /// Same as LetterTempList but for delayed-type groups, and it renders the same
        /// LetterTempList view.
        /// </summary>
        public JsonResult DelayedTempList()
        {
            var user = Convert.ToInt32(User.Identity.Name);
            var reservations = _unitOfWork.GetRepository<TblFoodReservation>().GetSync(
                  filter: a => a.TblFoodReservationGroup.Temp && a.TblFoodReservationGroup.User == user && a.TblFoodReservationGroup.Type == (int)TblReservationGroupType.Delayed,
                  includeProperties: "TblPerson,TblRestaurant.TblRestaurantFoodPrograms");
            var mealIds = reservations.Select(s => s.Meal).Distinct().OrderBy(a => a).ToList();

            var meals = new List<Item>();
            foreach (var mealId in mealIds)
            {
                Item meal = new Item
                {
                    Id = mealId,
                    Title = MealTitle(mealId),
                };
                meals.Add(meal);
            }
            ViewBag.Meals = meals;


            // Grouping also by Person keeps different persons that share a date and ItemNumber on
            // separate rows.
            var list = reservations
                .GroupBy(g => new { g.Date, g.ItemNumber, g.Person })
                .Select(a => new TempModel
                {
                    DateEn = a.First().Date,
                    Person = a.First().Person,
                    Date = new MD.PersianDateTime.PersianDateTime(a.First().Date).ToString("yyyy/MM/dd"),
                    Name = a.First().TblPerson.Name,
                    Family = a.First().TblPerson.Family,
                    NationalCode = a.First().TblPerson.NationalCode,
                    PersonnelCode = a.First().TblPerson.PersonnelCode,
                    Meals = a.GroupBy(g => g.Meal).Select(b => new TempModel.MealsModel
                    {
                        Id = b.First().Id,
                        Meal = b.First().Meal,
                        Food = b.First().Food,
                        Programs = RestaurantFoodItems(a.First().Date, b.First().Meal, a.First().Restaurant)
                    }).ToList()
                }).ToList();

            var dayCount = reservations.GroupBy(g => new { g.Date }).Count();
            // Rows per distinct day, truncated. Because rows here also split by person, the figure
            // can exceed the number of copies per day.
            var countPerson = dayCount == 0 ? 0 : list.Count / dayCount;

            ViewBag.CountPerson = countPerson;
            var jsonResult = new
            {
                ViewPart = ConvertViewToString("LetterTempList", list),
                CountPerson = countPerson
            };
            return Json(jsonResult, JsonRequestBehavior.AllowGet);
        }
    }
}
