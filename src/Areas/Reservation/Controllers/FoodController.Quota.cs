using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Web.Mvc;
using AlvoFen.Implementations;
using AlvoFen.Interfaces;
using AlvoFen.Models;
using AlvoFen.Repository;

namespace AlvoFen.Areas.Reservation.Controllers
{
    public partial class FoodController
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly ReservationRepository _reservationRepository;

        /// <summary>
        /// MVC creates a new controller per request, so these contexts live for one request.
        /// </summary>
        public FoodController()
        {
            _db = new dbEntities();
            _unitOfWork = new UnitOfWork<dbEntities>();
            _reservationRepository = new ReservationRepository();
        }

        /// <summary>رزروهای قطعی: گروه موقت یا حذف شده نیست و خود رزرو حذف نشده است</summary>
        private IQueryable<TblFoodReservation> LiveReservations()
        {
            // Rows in temporary groups are never counted. An unfinished list therefore never uses
            // up any food or office quota.
            return _db.TblFoodReservations.Where(a => !a.Remove && !a.TblFoodReservationGroup.Temp && !a.TblFoodReservationGroup.Remove);
        }

        /// <summary>
        /// پیمان فعال رستوران که غذا را دارد و سهمیه آن غذا و سهمیه اداره تمام نشده است
        /// </summary>
        private (bool, TblContractFood, string) CalculateQuota(TblFoodReservation reservation, int office)
        {
            // Contract dates are compared by date only, and both ends are inclusive.
            var day = reservation.Date.Date;
            var contractFoods = _db.TblContractFoods.Include(a => a.TblContract).Include(a => a.TblFood)
                .Where(a => a.Food == reservation.Food && a.TblContract.Status == 1 && a.TblContract.StartDate <= day && a.TblContract.EndDate >= day
                            && a.TblContract.TblContractRestaurants.Any(b => b.Restaurant == reservation.Restaurant)).ToList();
            if (!contractFoods.Any())
                return (false, null, "پیمان فعالی برای این غذا در این رستوران وجود ندارد.");
            // The first contract with quota left is chosen. The count ignores this reservation's
            // own Id, so a row that is already saved is not counted twice. For example, with
            // InitialQuota 100, a count of 100 skips the contract and 99 selects it. The count
            // covers all dates, not one day.
            var contractFood = contractFoods.FirstOrDefault(a =>
                a.InitialQuota > LiveReservations().Count(b => b.Contract == a.Contract && b.Food == a.Food && b.Id != reservation.Id));
            if (contractFood == null)
                return (false, null, "سهمیه غذای " + contractFoods.First().TblFood.Title + " در پیمان به پایان رسیده است.");
            // Adds one portion to the office period's usage.
            if (!OfficeQuotaRemains(office, day, 1))
                return (false, null, Resources.Public.OfficeQuotaRemains);
            return (true, contractFood, "");
        }

        /// <summary>
        /// محدودیت های رزرو: وعده فعال، مهلت رزرو، رستوران اداره، رزرو تکراری و سهمیه اداره
        /// </summary>
        private (bool, string) ReviewRestrictions(TblFoodReservation reservation, int office, int count = 1, int graceDays = 0, bool editing = false)
        {
            var day = reservation.Date.Date;
            var meal = _db.TblMeals.Find(reservation.Meal);
            if (meal == null || !meal.Status || meal.ActivationDate > day || meal.DeactivationDate < day)
                return (false, "وعده " + MealTitle(reservation.Meal) + " در این روز فعال نیست.");
            // ReservationEndDay moves the deadline back in days and graceDays moves it forward.
            // For example, with day the 10th, EndDay 1, EndTime 14:00 and grace 0, the deadline is
            // the 9th at 14:00; with grace 2, it is the 11th at 14:00.
            var deadline = day.AddDays(graceDays - meal.ReservationEndDay).Add(meal.ReservationEndTime);
            if (DateTime.Now > deadline)
                return (false, "مهلت رزرو وعده " + meal.Title + " به پایان رسیده است.");
            if (!_db.TblOfficeRestaurants.Any(a => a.Office == office && a.Restaurant == reservation.Restaurant))
                return (false, "این رستوران برای اداره تعریف نشده است.");
            // Rows without a person are never treated as duplicates.
            if (reservation.Person != (int)Classes.Person.Unavailable && LiveReservations().Any(a => a.Person == reservation.Person && a.Date == day
                    && a.Meal == reservation.Meal && (!editing || a.Id != reservation.Id)))
                return (false, "برای این شخص در این روز و وعده قبلا غذا رزرو شده است.");
            if (!OfficeQuotaRemains(office, day, count))
                return (false, Resources.Public.OfficeQuotaRemains);
            return (true, "");
        }

        /// <summary>
        /// سهمیه اداره در دوره ای که روز در آن است؛ اداره بدون سهمیه محدودیتی ندارد
        /// </summary>
        private bool OfficeQuotaRemains(int office, DateTime day, int count)
        {
            // Only the first period covering the day is used. An office with no such period has no
            // limit.
            var quota = _db.TblOfficeFoodQuotas.FirstOrDefault(a => a.Office == office && a.StartDate <= day && a.EndDate >= day);
            if (quota == null)
                return true;
            // Usage covers every meal in the whole period, and Food -1 rows are not counted. For
            // example, with quota 500 and 498 used, a count of 2 passes and a count of 3 fails.
            var used = LiveReservations().Count(a => a.Food != -1 && a.Date >= quota.StartDate && a.Date <= quota.EndDate
                                                      && a.TblFoodReservationGroup.TblOfficeDepartmentAccountNumber.TblOfficeDepartment.Office == office);
            return quota.InitialQuota - used >= count;
        }

        private string MealTitle(int meal)
        {
            // Returns null for an unknown meal id, which leaves that part of a message empty.
            return _db.TblMeals.Find(meal)?.Title;
        }

        /// <summary>غذاهای برنامه رستوران در یک روز و وعده</summary>
        private List<Item> RestaurantFoodItems(DateTime day, int meal, int restaurant)
        {
            return _db.TblRestaurantFoodPrograms.Where(a => a.Date == day && a.Meal == meal && a.Restaurant == restaurant)
                .Select(a => new Item { Id = a.Food, Title = a.TblFood.Title }).ToList();
        }

        private string ConvertViewToString(string viewName, object model)
        {
            ViewData.Model = model;
            using (var writer = new StringWriter())
            {
                // View is null when no partial matches, so an unknown name throws on Render.
                var view = ViewEngines.Engines.FindPartialView(ControllerContext, viewName).View;
                view.Render(new ViewContext(ControllerContext, view, ViewData, TempData, writer), writer);
                return writer.ToString();
            }
        }
    }
}
