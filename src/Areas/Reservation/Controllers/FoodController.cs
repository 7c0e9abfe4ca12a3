/*
 * Lets a user build a temporary "letter" reservation request and shows the delayed-reservation
 * form. Letter and Letter2 first delete the user's leftover temporary letter group, so each visit
 * starts empty. AddLetter2ItemsToTempList then creates a new temporary group and fills it with
 * default-food reservations for each day and meal count posted in the form. Delayed1 only loads
 * lookup data into ViewBag for the "Delayed_Post" view. GetListDate expands a date range into
 * single days.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Mvc;
using MD.PersianDateTime;
using Newtonsoft.Json;
using AlvoFen.Interfaces;
using AlvoFen.Models;
using AlvoFen.Repository;
using Stimulsoft.Report.Dictionary;

namespace AlvoFen.Areas.Reservation.Controllers
{
    public partial class FoodController : Controller
    {
        [HttpPost]
        public async Task<ActionResult> Delayed1(int office, int officeDepartment, DateTime date, int count,List<int> person, List<int> meal,int restaurant, int food)
        {

            // Picks restaurants linked to the department through TblOfficeRestaurants. The Status
            // check applies to the restaurant, so a restaurant whose Status is not 1 yields an
            // empty inner list and is left out.
            var all = await _unitOfWork.GetRepository<TblRestaurant>().Get(a => a.TblOfficeRestaurants.Where(b => b.OfficeDepartment == officeDepartment&& a.Status==1).Select(b => b.Restaurant).Contains(a.Id), includeProperties: "TblOfficeRestaurants");
            List<TblRestaurant> listOfficeRestaurant = all.ToList();
            ViewBag.OfficeTitle = (await _unitOfWork.GetRepository<TblOffice>().GetSingle(a => a.Id == office)).Title;

            ViewBag.OfficeDepartmentTitle = (await _unitOfWork.GetRepository<TblOfficeDepartment>().GetSingle(a => a.Id == officeDepartment)).Title;
            ViewBag.Office = office;
            ViewBag.OfficeDepartment = officeDepartment;
            ViewBag.DateTitle = new PersianDateTime(date).ToLongDateString();
            ViewBag.Date = date;
            // The restaurant passed in is marked as the selected entry in the dropdown.
            ViewBag.Restaurant = new SelectList(listOfficeRestaurant, "Id", "Title", restaurant);
            ViewBag.RestaurantSelected = restaurant;
            // Only the meals whose ids were posted are loaded. Posting an empty list gives no
            // meals.
            ViewBag.Meal = await _unitOfWork.GetRepository<TblMeal>().Get(a => meal.Contains(a.Id));
            // The food list starts empty.
            ViewBag.Foods = new List<TblFood>();
            ViewBag.Food = food;
            ViewBag.Count = count;
            return View("Delayed_Post");

        }

         /// <summary>
         /// Returns every day from startDate to endDate, both ends included, and an empty list when
         /// startDate is later. Each entry keeps startDate's time of day. From Jan 1 10:00 to Jan 3
         /// 09:00 the result is Jan 1 and Jan 2, because Jan 3 10:00 is past endDate.
         /// </summary>
         static  List<DateTime> GetListDate(DateTime startDate, DateTime endDate)
        {
            List<DateTime> list= new List<DateTime>();

            for (DateTime date = startDate; date <= endDate; date = date.AddDays(1))
            {
               list.Add(date);
            }

            return list;
        }

        [Authorize(Roles = "163")]
        public ActionResult Letter2()
        {
            // The identity name is read as the numeric user id. Convert.ToInt32 throws if the name
            // is not a number.
            int user = Convert.ToInt32(User.Identity.Name);
            TblUser _tblUser = _db.TblUsers.Find(user);
            ViewBag.UserGroup = _tblUser.Group;
            // Only the first matching temporary letter group is removed on each visit. Its
            // reservations are deleted before the group, so none are left pointing at the removed
            // group's Id.
            if (_unitOfWork.GetRepository<TblFoodReservationGroup>().AnySync(a => a.User == user && (a.Temp && a.Type == (int)TblReservationGroupType.Letter)))
            {
                var group = _unitOfWork.GetRepository<TblFoodReservationGroup>().GetFirstSync(a => a.User == user && (a.Temp && a.Type == (int)TblReservationGroupType.Letter));
                _unitOfWork.GetRepository<TblFoodReservation>().DeleteRangeSync(a => a.Group == group.Id, user);
                _unitOfWork.GetRepository<TblFoodReservationGroup>().DeleteSync(group.Id, user);
            }
            return View();

        }
        [HttpPost]
        public ActionResult AddLetter2ItemsToTempList(DateTime endDate, DateTime startDate, int accountNumber, int restaurant)
        {
            Message message = new Message();
            try
            {
                int user = Convert.ToInt32(User.Identity.Name);
                List<TblFoodReservation> listAdd = new List<TblFoodReservation>();
                TblRestaurant restaurantSingle =
                    _unitOfWork.GetRepository<TblRestaurant>().GetSingleSync(a => a.Id == restaurant);
                // The group is inserted before any items, because every item stores insertGroup.Id
                // as its Group.
                TblFoodReservationGroup insertGroup = new TblFoodReservationGroup()
                {
                    Temp = true,
                    User = user,
                    AccountNumber = accountNumber,
                    Date = DateTime.Now,
                    Type = (int)TblReservationGroupType.Letter,

                };
                // If the restaurant requires confirmation, the group starts unconfirmed. Otherwise
                // it starts confirmed.
                insertGroup.Confirm = !restaurantSingle.ConfirmReservation;
                var (result, msg) = _unitOfWork.GetRepository<TblFoodReservationGroup>().InsertSync(insertGroup, user);
                // On failure nothing else has been written, so the repository message is returned
                // as is.
                if (!result)
                {
                    message.Msg = msg;
                    message.Result = false;
                    message.Type = "error";
                    return Json(message, JsonRequestBehavior.AllowGet);
                }

                var start = startDate;
                while (start <= endDate)
                {
                    //********************* Type Of Person At Restaurant
                    foreach (var key in Request.Form.AllKeys.Where(a => a.StartsWith("MealN")))
                    {

                        // Form keys look like "MealN-3". The part after the dash is the meal id
                        // and the form value is the head count. For example, "MealN-3" = "2" adds
                        // two items for meal 3 on each day.
                        var meal = Convert.ToInt32(key.Split('-')[1]);
                        int mealCount = Convert.ToInt32(Request.Form[key]);
                        if (mealCount > 0)
                        {
                            // The default food program must match the day exactly, including its
                            // time, because Date is compared with equality.
                            var foodProgram = _db.TblRestaurantFoodPrograms.FirstOrDefault(a =>
                                a.Restaurant == restaurant && a.Meal == meal && a.Date == start && a.Default == true);
                            for (int i = 0; i < mealCount; i++)
                            {
                                // Meal 0 needs no food program and is saved with Food 0. Any other
                                // meal without a default program for that day stops the whole
                                // request. The group inserted earlier stays in place, and the
                                // items collected so far are dropped.
                                if (meal == 0 || foodProgram != null)
                                {
                                    TblFoodReservation newItem = new TblFoodReservation()
                                    {
                                        Date = start,
                                        Food = meal == 0 ? 0 : foodProgram.Food,
                                        Meal = meal,
                                        Restaurant = restaurant,
                                        Person = (int)Classes.Person.Unavailable,
                                        Group = insertGroup.Id,
                                        Contract = (int)Classes.Contract.Unavailable,
                                        ItemNumber = i

                                    };
                                    listAdd.Add(newItem);
                                }
                                else
                                {
                                    message.Msg = string.Format(Resources.Public.FoodProgramForMealInNull, new PersianDateTime(start).ToString("yyyy/MM/dd"), MealTitle(meal));
                                    message.Result = false;
                                    message.Type = "error";
                                    return Json(message, JsonRequestBehavior.AllowGet);

                                }

                            }
                        }
                    }
                    start = start.AddDays(1);
                }

                if (listAdd.Any())
                {
                    // All items are inserted in one call. The reported number is the total over
                    // all days, so two people over three days gives 6.
                    var (result2, msg2) = _reservationRepository.InsertRangeSync(listAdd, user);
                    message.Msg = result2 ? string.Format(" تعداد {0} نفر با غذای پیش فرض به درخواست افزوده شد.", listAdd.Count()) : msg2;
                    message.Id = insertGroup.Id;
                    message.Result = result2;
                    message.Type = result2 ? "success" : "error";
                }
                else
                {
                    message.Msg = "مورد جدیدی برای اضافه شدن به جدول موقت وجود نداشت.";
                    message.Result = false;
                    message.Type = "warning";
                    // The group Id is returned even when no items were added, because the group
                    // was already inserted.
                    message.Id = insertGroup.Id;
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes an error message. A group inserted before the exception is
                // not removed here.
                message.Msg = ex.Message;
                message.Result = false;
                message.Type = "error";

            }

            return Json(message, JsonRequestBehavior.AllowGet);
        }
        [Authorize(Roles = "163")]
        public ActionResult Letter()
        {
            int user = Convert.ToInt32(User.Identity.Name);
            TblUser _tblUser = _db.TblUsers.Find(user);
            ViewBag.UserGroup = _tblUser.Group;
            // Same cleanup as Letter2: the first temporary letter group and its reservations are
            // deleted before the view is shown.
            if (_unitOfWork.GetRepository<TblFoodReservationGroup>().AnySync(a => a.User == user && (a.Temp && a.Type == (int)TblReservationGroupType.Letter)))
            {
                var group = _unitOfWork.GetRepository<TblFoodReservationGroup>().GetFirstSync(a => a.User == user && (a.Temp && a.Type == (int)TblReservationGroupType.Letter));
                _unitOfWork.GetRepository<TblFoodReservation>().DeleteRangeSync(a => a.Group == group.Id, user);
                _unitOfWork.GetRepository<TblFoodReservationGroup>().DeleteSync(group.Id, user);
            }
            return View();

        }
    }
}
