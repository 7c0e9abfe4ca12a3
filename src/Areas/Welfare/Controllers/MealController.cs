/*
 * Manages meal records. Lookup endpoints return meals as JSON or partial views, List serves paged,
 * sorted and searched rows to a server-side datatable, and Create, Edit and Delete write through
 * unit-of-work repositories, passing the numeric user id parsed from the login name. The
 * constructor opens both a unit of work and a separate context, and AddMealUser and CheckTimeMeal
 * use that context directly. Index runs CheckTimeMeal before showing the page, so meals past their
 * deactivation date are switched off whenever the list is opened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web.Mvc;
using AlvoFen.Implementations;
using AlvoFen.Interfaces;
using AlvoFen.Models;
using MD.PersianDateTime;

namespace AlvoFen.Areas.Welfare.Controllers
{
    [Authorize]
    public class MealController : Controller
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly dbEntities _db;

        public MealController()
        {
            _db = new dbEntities();
            _unitOfWork = new UnitOfWork<dbEntities>();
        }

        /// <summary>
        /// Starts from all meals or only those with Status true. Setting shift keeps ids 0 to 5,
        /// and setting bed to false drops ids of 0 or less, so shift with bed false leaves at most
        /// ids 1 to 5. Only Id and Title are sent.
        /// </summary>
        public JsonResult Items(bool all = false, bool shift = false, bool bed = true)
        {
            IEnumerable<TblMeal> meals = all ? _unitOfWork.GetRepository<TblMeal>().GetSync() : _unitOfWork.GetRepository<TblMeal>().GetSync(a => a.Status);
            if (shift)
            {
                var mShift = new List<int> { 0, 1, 2, 3, 4 ,5 };
                meals = meals.Where(a => mShift.Contains(a.Id));
            }
            if (!bed)
            {
                meals = meals.Where(a => a.Id > 0);
            }
            return Json(meals.Select(a => new { Id = a.Id, Title = a.Title }), JsonRequestBehavior.AllowGet);
        }
        public JsonResult Items_User(bool all = false, bool shift = false)
        {
            // The login name must hold the numeric user id, or int.Parse throws.
            int user = int.Parse(User.Identity.Name);
            // With all set, every meal is returned whatever the user's assignments. Otherwise
            // meals come through the user's TblMealUser rows with TblMeal loaded eagerly, and only
            // active meals are kept.
            IEnumerable<TblMeal> meals = all ? _unitOfWork.GetRepository<TblMeal>().GetSync() : _unitOfWork.GetRepository<TblMealUser>().GetSync(a => a.User == user && a.TblMeal.Status, null, "TblMeal").Select(a=>a.TblMeal);
            if (shift)
            {
                var mShift = new List<int> { 0, 1, 2, 3, 4, 5 };
                meals = meals.Where(a => mShift.Contains(a.Id));
            }
            return Json(meals.Select(a => new { Id = a.Id, Title = a.Title }), JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Makes the same active-or-all choice as Items, but loads asynchronously and renders a
        /// partial view.
        /// </summary>
        public async Task<PartialViewResult> ItemsSwitch(bool all = false)
        {
            IEnumerable<TblMeal> meals = all ? await _unitOfWork.GetRepository<TblMeal>().Get() : await _unitOfWork.GetRepository<TblMeal>().Get(a => a.Status);
            return PartialView(meals);
        }
        public async Task<string> GetTitle(int id)
        {
            return (await _unitOfWork.GetRepository<TblMeal>().GetSingle(a => a.Id == id)).Title;
        }

        public ActionResult Index()
        {
            CheckTimeMeal();
            return View();
        }

        public async Task<JsonResult> List()
        {
            //Datatable Request Key
            var start = Convert.ToInt32(Request["start"]);
            var length = Convert.ToInt32(Request["length"]);
            var searchValue = Request["search[value]"];
            var draw = Request["draw"];
            string orderBy = "";
            //Build the order clause from the datatable order columns and directions
            foreach (string key in Request.Form.AllKeys.Where(a=>a.StartsWith("order")))
            {
                if (key.EndsWith("[column]"))
                {
                    orderBy += $"{Request[$"columns[{Request[key]}][name]"]} ";
                }
                else if (key.EndsWith("[dir]"))
                {
                    orderBy += $"{Request[key]},";
                }
            }
            // A length of 0, which includes a missing parameter, falls back to 10 rows per page.
            length = length == 0 ? 10 : length;
            // Cuts the trailing comma left by the loop. With no order keys, rows are sorted by Id
            // descending.
            orderBy = string.IsNullOrEmpty(orderBy) ? "Id desc" : orderBy.Substring(0, orderBy.Length - 1);
            var repository = _unitOfWork.GetRepository<TblMeal>();
            // An empty search passes a null filter, so every row counts. Otherwise rows match when
            // Title contains the search text.
            var (data, filteredCount, totalCount) = !string.IsNullOrEmpty(searchValue) ? await repository.GetOrdered(a => a.Title.Contains(searchValue), orderBy, "", length, start) : await repository.GetOrdered(null, orderBy, "", length, start);
            //Preparing data for show as datatable
            var dataSend = data.Select(a => new
            {
                OrderCheckBox = " ",
                Id = a.Id,
                Row = a.Id,
                Title = a.Title,
                StartTime = a.StartTime.ToString(@"hh\:mm"),
                EndTime = a.EndTime.ToString(@"hh\:mm"),
                ReservationEndTime = a.ReservationEndTime.ToString(@"hh\:mm"),
                Status = a.Status,
                ReservationEndDay = a.ReservationEndDay,
                ReservationDefaultFoodTime = a.ReservationDefaultFoodTime.ToString(@"hh\:mm"),
                ReservationDefaultFoodDay = a.ReservationDefaultFoodDay,
                ActivationDate = !a.ActivationDate.HasValue ? "" : new PersianDateTime(a.ActivationDate).ToString("dddd yyyy/MM/dd"),
                DeactivationDate = !a.DeactivationDate.HasValue ? "" : new PersianDateTime(a.DeactivationDate).ToString("dddd yyyy/MM/dd"),
                Action = string.Format($"<a href='/Welfare/Meal/Edit/{a.Id}' class='text-success ml-2' ><i class='fas fa-edit fa-lg'></i></a> ")
            }).ToList();
            //Make a object for return resault as JSon by datatable plugin
            var obj = new { draw, filterCount = totalCount.ToString(), count = filteredCount.ToString(), data = dataSend };
            // draw is echoed back unchanged so the datatable can match this reply to its request.
            return Json(obj, JsonRequestBehavior.AllowGet);
        }

        // GET: Welfare/Meal/Details/5
        public async Task<ActionResult> Details(int id)
        {
            // A meal that is not found gives a 404.
            var tblMeal = await _unitOfWork.GetRepository<TblMeal>().GetSingle(a => a.Id == id);
            if (tblMeal == null)
            {
                return HttpNotFound();
            }
            return View(tblMeal);
        }

        // GET: Welfare/Meal/Create
        public async Task<ActionResult> Create()
        {

            return View();
        }

        // POST: Welfare/Meal/Create
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> Create([Bind(Include = "Id,Title,StartTime,EndTime,ReservationEndTime,Status,ReservationEndDay,ReservationDefaultFoodTime,ReservationDefaultFoodDay,ActivationDate,DeactivationDate")] TblMeal entity)
        {
            // Only the fields listed in Bind are taken from the form. Both a successful and a
            // failed insert redirect to Index with a TempData message. The form is shown again
            // only when validation fails or an exception is caught, including a non-numeric login
            // name.
            try
            {
               if (ModelState.IsValid)
                {
                    int user = int.Parse(User.Identity.Name);
                    // The repository returns a success flag and a message, and the message goes
                    // into the error text on failure.
                    var (result, message) = await _unitOfWork.GetRepository<TblMeal>().Insert(entity, user);
                    if (result)
                    {
                        TempData["successMessage"] = string.Format(Resources.Public.CreateSuccessMessage, entity.Title);
                        return RedirectToAction("Index");
                    }
                    TempData["errorMessage"] = string.Format(Resources.Public.CreateErrorMessage, entity.Title, message);
                    return RedirectToAction("Index");
                }
            }
            catch (Exception e)
            {
                TempData["errorMessage"] = string.Format(Resources.Public.ErrorMessage, e.Message);
            }
            return View(entity);
        }

        // GET: Welfare/Meal/Edit/5
        public async Task<ActionResult> Edit(int? id)
        {
            // A missing id gives 400 and an unknown id gives 404.
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            var tblMeal = await _unitOfWork.GetRepository<TblMeal>().GetSingle(a => a.Id == id);
            if (tblMeal == null)
            {
                return HttpNotFound();
            }
            return View(tblMeal);
        }

        // POST: Welfare/Meal/Edit/5
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> Edit([Bind(Include = "Id,Title,StartTime,EndTime,ReservationEndTime,Status,ReservationEndDay,ReservationDefaultFoodTime,ReservationDefaultFoodDay,ActivationDate,DeactivationDate")] TblMeal entity)
        {
            // Works like Create: any Update result redirects to Index, and the form reappears only
            // on invalid input or a caught exception.
            try
            {
                if (ModelState.IsValid)
                {
                    int user = int.Parse(User.Identity.Name);
                    var (result, message) = await _unitOfWork.GetRepository<TblMeal>().Update(entity, user);
                    if (result)
                    {
                        TempData["successMessage"] = string.Format(Resources.Public.EditSuccessMessage, entity.Title);
                        return RedirectToAction("Index");
                    }
                    TempData["errorMessage"] = string.Format(Resources.Public.EditErrorMessage, entity.Title, message);
                    return RedirectToAction("Index");
                }
            }
            catch (Exception e)
            {
                TempData["errorMessage"] = string.Format(Resources.Public.ErrorMessage, e.Message);
            }
            return View(entity);
        }

        /// <summary>
        /// Shows the confirmation page, with the same 400 and 404 checks as Edit.
        /// </summary>
        public async Task<ActionResult> Delete(int? id)
        {

            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            var tblMeal = await _unitOfWork.GetRepository<TblMeal>().GetSingle(a => a.Id == id);
            if (tblMeal == null)
            {
                return HttpNotFound();
            }
            return View(tblMeal);
        }


        // POST: Welfare/Meal/Delete/5
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> DeleteConfirmed(int id)
        {
            // ActionName sends POSTs to Delete here. A successful delete goes to Index. A failed
            // delete or an exception returns to the Delete page for the same id, with an error
            // message in TempData.
            try
            {
                if (ModelState.IsValid)
                {
                    int user = int.Parse(User.Identity.Name);
                    var (result, message) = await _unitOfWork.GetRepository<TblMeal>().Delete(id, user);
                    if (result)
                    {
                        TempData["successMessage"] = string.Format(Resources.Public.DeleteSuccessMessage);
                        return RedirectToAction("Index");
                    }
                    else
                    {
                        TempData["errorMessage"] = string.Format(Resources.Public.DeleteErrorMessage, message);
                    }

                }
            }
            catch (Exception e)
            {
                TempData["errorMessage"] = string.Format(Resources.Public.ErrorMessage, e.Message);
            }
            return RedirectToAction("Delete", new { id });
        }
        //Assign every meal to all users outside group 6
        public string AddMealUser()
        {
            // The query is not materialised, so it runs again on each of the six outer passes.
            var users = _db.TblUsers.Where(a=>a.Group!=6);
            var mealUsers = new List<TblMealUser>();
            // Adds one row per meal id 0 to 5 for each user, without checking for existing rows.
            // With 3 users a call adds 18 rows, and a second call adds 18 more.
            for (int j = 0; j <= 5; j++)
            {
                foreach (var u in users)
                {
                    mealUsers.Add(new TblMealUser()
                    {
                        Meal = j,
                        User = u.Id
                    });
                }
            }
            
            _db.TblMealUsers.AddRange(mealUsers);
            _db.SaveChanges();
            return "true";
        }
        /// <summary>
        /// AllowAnonymous lets this run as an action without login, overriding the class-level
        /// Authorize. Index also calls it directly.
        /// </summary>
        [AllowAnonymous]
        public bool CheckTimeMeal()
        {
            // Loads all meals, then filters in memory against the server's local time. A meal with
            // no DeactivationDate compares false and is left alone. Status is only ever set to
            // false here.
            foreach (var meal in _db.TblMeals.ToList().Where(a => a.DeactivationDate < DateTime.Now))
            {
                meal.Status = false;
            }
            _db.SaveChanges();
            return true;
        }
    }
}
