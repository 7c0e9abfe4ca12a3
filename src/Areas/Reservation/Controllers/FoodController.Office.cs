/*
 * Manages office meal reservations through a per-user temporary reservation group that is filled,
 * edited and then finalized. Each temporary group is found by the current user id (parsed from
 * `User.Identity.Name`), its `Temp` flag and its `Type`. `Office` and `Delayed2` discard any
 * leftover temporary group of their type before showing the page. `AddPersonToTempList` fills the
 * group with one row per day and meal, `OfficeTempList` renders those rows as a table, and the two
 * single-food actions change one row. `ShiftSave` runs quota and restriction checks on a type 4
 * group, then commits it.
 */
using MD.PersianDateTime;
using AlvoFen.Implementations;
using AlvoFen.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace AlvoFen.Areas.Reservation.Controllers;

public partial class FoodController : Controller
{
    /// <summary>
    /// Finalizes the caller's temporary type 4 group. The loop stops at the first row that fails a
    /// check. On that path this method has not yet called `SaveChanges`, so its changes to `Des`
    /// and the contracts are not saved by it.
    /// </summary>
    [HttpPost]
    [Authorize(Roles = "161")]
    public ActionResult ShiftSave(int id,string des)
    {
        var msg = new Message();
        var user = Convert.ToInt32(User.Identity.Name);
        try
        {
            // The group must belong to the caller, still be temporary, be of type 4 and not be
            // removed. If it does not match, nothing is changed, and the default `Message` is
            // logged and returned.
            if (_db.TblFoodReservationGroups.Any(a => a.User == user && a.Temp && a.Type == 4 && a.Remove == false && a.Id == id))
            {
                // The office department is included because both `CalculateQuota` and
                // `ReviewRestrictions` take the department's office.
                var group = _db.TblFoodReservationGroups.Include(a => a.TblOfficeDepartmentAccountNumber.TblOfficeDepartment).First(a => a.Id == id);
                group.Des = des;
                var data = _db.TblFoodReservations.Where(a => a.Group == group.Id).ToList();
                // Rows with `Food` -1 skip both checks. They are deleted after the group is
                // committed.
                foreach (var s in data.Where(s => s.Food != -1))
                {
                    // A successful quota check stores the returned contract on the row. A failure
                    // aborts the whole save with a message naming the person, the Persian date and
                    // the meal.
                    var (ok, contract, message) = CalculateQuota(s, group.TblOfficeDepartmentAccountNumber.TblOfficeDepartment.Office);
                    if (ok)
                        s.Contract = contract.Contract;
                    else
                    {
                        msg.Msg = string.Format(Resources.Public.AddErrorMessage, "درخواست غذا برای " + s.TblPerson.Fullname() + " تاریخ " + new PersianDateTime(s.Date).ToLongDateString() + " وعده " + MealTitle(s.Meal), message);
                        msg.Result = false;
                        msg.Type = "error";
                        Logs.InsertLog("درخواست غذا نوبتکار", msg.Msg, "درخواست غذا", msg.Result, user);
                        return Json(msg, JsonRequestBehavior.AllowGet);
                    }
                    // Restrictions are checked only after the quota passes. The first row that
                    // fails ends the request.
                    var (result, m) = ReviewRestrictions(s, group.TblOfficeDepartmentAccountNumber.TblOfficeDepartment.Office);
                    // `continue` moves to the next row. The braced block below runs only when the
                    // restriction check fails.
                    if (result) continue;
                    {
                        msg.Msg = string.Format(Resources.Public.AddErrorMessage, "درخواست غذا برای تاریخ " + new PersianDateTime(s.Date).ToLongDateString() + " وعده " + MealTitle(s.Meal), m);
                        msg.Result = false;
                        msg.Type = "error";
                        Logs.InsertLog("درخواست غذا نوبتکار", msg.Msg, "درخواست غذا", msg.Result, user);
                        return Json(msg, JsonRequestBehavior.AllowGet);
                    }
                }
                // Clearing `Temp` finalizes the group. This change alone normally makes
                // `SaveChanges` report at least one row.
                group.Temp = false;
                if (_db.SaveChanges() > 0)
                {
                    // The -1 rows are removed in a second save, only after the first save
                    // succeeded. If the first save fails, they stay in the group.
                    var data2 = _db.TblFoodReservations.Where(a => a.Food == -1 && a.Group == group.Id);
                    _db.TblFoodReservations.RemoveRange(data2);
                    _db.SaveChanges();
                    msg.Msg = string.Format(Resources.Public.AddSuccessMessage, "درخواست رزرو غذا با شناسه " + group.Id);
                    msg.Result = true;
                    msg.Type = "success";
                }
                else
                {
                    msg.Msg = string.Format(Resources.Public.AddErrorMessage, "درخواست رزرو غذا", " ");
                    msg.Result = false;
                    msg.Type = "error";
                }

            }

        }
        catch (Exception ex)
        {
            // Any exception becomes an error message. It is still logged below, together with the
            // caller's id.
            msg.Msg = ex.Message;
            msg.Result = false;
            msg.Type = "error";
        }
        // Both the normal path and the exception path log through this call. The early returns
        // inside the loop log on their own.
        Logs.InsertLog("درخواست غذا نوبتکار", msg.Msg, "درخواست غذا", msg.Result, user);
        return Json(msg, JsonRequestBehavior.AllowGet);

    }
    /// <summary>
    /// Drops the caller's unfinished Delayed-type temporary group, so the page starts with an empty
    /// list.
    /// </summary>
    [Authorize(Roles = "216")]
    public async Task<ActionResult> Delayed2()
    {
        var user = Convert.ToInt32(User.Identity.Name);
        var userRow = _db.TblUsers.Find(user);
        if (await _unitOfWork.GetRepository<TblFoodReservationGroup>().Any(a => a.User == user && a.Temp && a.Type == (int)TblReservationGroupType.Delayed))
        {
            var group = await _unitOfWork.GetRepository<TblFoodReservationGroup>().GetFirst(a => a.User == user && a.Temp && a.Type == (int)TblReservationGroupType.Delayed);
            // The group's reservations are deleted before the group itself. Both deletes are
            // passed the caller's id.
            await _unitOfWork.GetRepository<TblFoodReservation>().DeleteRange(a => a.Group == group.Id, user);
            await _unitOfWork.GetRepository<TblFoodReservationGroup>().Delete(group.Id, user);
        }
        return View();
    }
    /// <summary>
    /// Same cleanup as `Delayed2`, but synchronous and for temporary groups of type 1.
    /// </summary>
    [Authorize(Roles = "162")]
    public ActionResult Office()
    {
        var user = Convert.ToInt32(User.Identity.Name);
        var userRow = _db.TblUsers.Find(user);
        if (_unitOfWork.GetRepository<TblFoodReservationGroup>().AnySync(a => a.User == user && a.Temp && a.Type == 1))
        {
            var group = _unitOfWork.GetRepository<TblFoodReservationGroup>().GetFirstSync(a => a.User == user && a.Temp && a.Type == 1);
            _unitOfWork.GetRepository<TblFoodReservation>().DeleteRangeSync(a => a.Group == group.Id, user);
            _unitOfWork.GetRepository<TblFoodReservationGroup>().DeleteSync(group.Id, user);
        }

        return View();
    }

    /// <summary>
    /// Adds one person to the caller's temporary group of the given `type`. It creates a row for
    /// each day from `startDate` through `endDate` inclusive and each meal in `meals`. If
    /// `startDate` is after `endDate`, no rows are made and a warning is returned.
    /// </summary>
    [HttpPost]
    public ActionResult AddPersonToTempList(string code, DateTime endDate, DateTime startDate, int accountNumber, int restaurant, List<int> meals, int? vehicle, byte type=1,bool confirm=true)
    {
        // Without a vehicle, only people whose `Group` is 1, 4, 5 or 6 can be found. With a
        // vehicle, any group is accepted.
        var groups = new List<int> { 1, 4, 5, 6 };
        var m = new Message();
        var user = Convert.ToInt32(User.Identity.Name);
        var l = new List<TblFoodReservation>();
        // `code` is matched against either the personnel code or the national code. The first
        // match is used.
        var person = _unitOfWork.GetRepository<TblPerson>().GetFirstSync(a => (a.PersonnelCode == code || a.NationalCode == code) && ( vehicle!=null || groups.Contains(a.Group)) );
        var restaurantRow = _unitOfWork.GetRepository<TblRestaurant>().GetSingleSync(a => a.Id == restaurant);
        if (person == null)
        {
            m.Msg = "شخصی با این مشخصات وجود ندارد یا دسترسی رزرو غذا در این بخش را ندارد";
            m.Result = false;
            m.Type = "error";
        }
        else if (person.Disable)
        {
            m.Msg = "وضعیت شخص  (" + person.Fullname() + ") غیرفعال می باشد";
            m.Result = false;
            m.Type = "error";
        }
        else if (person.ShiftWorker)
        {
            m.Msg = " شخص  (" + person.Fullname() + ") نوبتکار می باشد";
            m.Result = false;
            m.Type = "error";
        }else if (!person.FoodReservAccess)
        {
            m.Msg = "شخص (" + person.Fullname() + ") دسترسی رزرو غذا ندارد.";
            m.Result = false;
            m.Type = "error";
        }
        else
        {
            // Reuses the caller's existing temporary group of this type if there is one. Otherwise
            // a new one is created with the given `AccountNumber` and `Confirm`.
            var tempGroup = _unitOfWork.GetRepository<TblFoodReservationGroup>().GetFirstSync(a => a.User == user && a.Temp && a.Type == type);
            if (tempGroup == null)
            {
                 var group = new TblFoodReservationGroup
                {
                    Temp = true,
                    User = user,
                    AccountNumber = accountNumber,
                    Date = DateTime.Now,
                    Type = type,
                    Confirm = confirm,
                };
                 (bool result, string message) = _unitOfWork.GetRepository<TblFoodReservationGroup>().InsertSync(group, user, false);
                 // The new group is used only for its `Id` below. The insert's result and message
                 // are not checked.
                 tempGroup = group;
            }

            // For type 1, the group's `Confirm` is set from the restaurant row, overwriting the
            // `confirm` argument. For example, `ConfirmReservation` true gives `Confirm` false.
            if (type==1)
            {
                 tempGroup.Confirm = !restaurantRow.ConfirmReservation;
            }
            // `i` keeps the time part of `startDate`. The equality checks below therefore compare
            // against that exact value.
            for (var i = startDate; i <= endDate; i = i.AddDays(1))
            {
                foreach (var meal in meals)
                {
                    // Skips a day and meal the person already has in one of the caller's
                    // non-removed temporary groups of this type. This reads only stored rows, not
                    // those already collected in `l`.
                    if (!_unitOfWork.GetRepository<TblFoodReservation>()
                            .AnySync(a => a.Person == person.Id && a.Meal == meal && a.Date == i &&
                                          a.TblFoodReservationGroup.User == user && a.TblFoodReservationGroup.Temp &&
                                          a.TblFoodReservationGroup.Remove == false &&
                                          a.TblFoodReservationGroup.Type == type))
                    {
                        // When a vehicle is given and it already has this day and meal in such a
                        // group, the slot is silently skipped.
                        if (vehicle != null && _unitOfWork.GetRepository<TblFoodReservation>()
                                .AnySync(a => a.Vehicle == vehicle && a.Meal == meal && a.Date == i &&
                                              a.TblFoodReservationGroup.User == user &&
                                              a.TblFoodReservationGroup.Temp &&
                                              a.TblFoodReservationGroup.Remove == false &&
                                              a.TblFoodReservationGroup.Type == type))
                        {

                        }
                        else
                        {
                            // Prefers the restaurant's default program for the day and meal.
                            // Otherwise it takes any program for that day and meal.
                            var program = _unitOfWork.GetRepository<TblRestaurantFoodProgram>()
                                .GetFirstSync(a => a.Restaurant == restaurant && a.Meal == meal && a.Date == i && a.Default);
                            if (program == null)
                                program = _unitOfWork.GetRepository<TblRestaurantFoodProgram>()
                                    .GetFirstSync(a => a.Restaurant == restaurant && a.Meal == meal && a.Date == i);
                            // Meal 0 needs no program and gets `Food` 0. Every other meal takes
                            // the program's food.
                            if (meal == 0 || program != null)
                            {
                                // Every new row starts with an unavailable contract. `ShiftSave`
                                // later replaces it with the contract from `CalculateQuota`.
                                var addContent = new TblFoodReservation
                                {
                                    Date = i,
                                    Food = meal == 0 ? 0 : program.Food,
                                    Meal = meal,
                                    Restaurant = restaurant,
                                    Person = person.Id,
                                    Group = tempGroup.Id,
                                    Contract = (int)Classes.Contract.Unavailable,
                                    Vehicle = vehicle,
                                };
                                l.Add(addContent);
                            }
                            else
                            {
                                m.Msg = Resources.Public.FoodProgramIsNull;
                                m.Result = false;
                                m.Type = "error";
                                // A missing program ends the request before any row is inserted. A
                                // group created above has already been inserted at this point.
                                return Json(m, JsonRequestBehavior.AllowGet);
                            }
                        }
                    }
                }
            }
            
            // All rows are inserted in one call. Example: three days with meals {1,2}, none
            // already present, gives six rows.
            if (l.Any())
            {
                var (success, errorMessage) = _reservationRepository.InsertRangeSync(l, user);
                m.Msg = success ? person.Fullname() + " با غذای پیش فرض به لیست افزوده شد." : errorMessage;
                m.Result = success;
                m.Type = success ? "success" : "error";
            }
            else
            {
                m.Msg = "مورد جدیدی برای اضافه شدن به جدول موقت وجود نداشت.";
                m.Result = false;
                m.Type = "warning";
            }

        }

        return Json(m, JsonRequestBehavior.AllowGet);


    }
    /// <summary>
    /// Builds the HTML for the caller's temporary rows of the given `type`. It returns that HTML
    /// with the number of distinct people.
    /// </summary>
    public JsonResult OfficeTempList(byte type=1)
    {
        var user = Convert.ToInt32(User.Identity.Name);
        // Programs are loaded with each restaurant so that `RestaurantFoodItems` can list the food
        // choices per cell.
        var data = _unitOfWork.GetRepository<TblFoodReservation>().GetSync(a => a.TblFoodReservationGroup.Temp && a.TblFoodReservationGroup.User == user && a.TblFoodReservationGroup.Type == type, null, "TblPerson,TblRestaurant.TblRestaurantFoodPrograms").ToList();
        // The distinct meals, in ascending order, become the table's column headers through
        // `ViewBag.Meals`.
        var items = data.Select(s => s.Meal).Distinct().OrderBy(a => a).ToList();
        var meals = new List<Item>();
        foreach (var id in items)
        {
            var item = new Item
            {
                Id = id,
                Title = MealTitle(id)
            };
            meals.Add(item);
        }

        ViewBag.Meals = meals;
        // One table row per person and date. Within it, the first reservation of each meal
        // supplies the cell's id and food. The choices come from the restaurant of the row's first
        // reservation.
        var model = data.GroupBy(g => new { g.Person, g.Date })
            .Select(a => new TempModel
            {
                DateEn = a.First().Date,
                Person = a.First().Person,
                Date = new PersianDateTime(a.First().Date).ToString("yyyy/MM/dd"),
                Name = a.First().TblPerson.Name,
                Family = a.First().TblPerson.Family,
                NationalCode = a.First().TblPerson.NationalCode,
                PersonnelCode = a.First().TblPerson.PersonnelCode,
                Vehicle = a.First().Vehicle,
                Meals = a.GroupBy(g => g.Meal).Select(b => new TempModel.MealsModel
                {
                    Id = b.First().Id,
                    Meal = b.First().Meal,
                    Food = b.First().Food,
                    Programs = RestaurantFoodItems(a.First().Date, b.First().Meal, a.First().Restaurant)
                }).ToList(),
            }).ToList();
        // Counted by national code. Example: person A on two days and person B on one day give
        // three rows and `countPerson` 2.
        var countPerson = model.Select(a => a.NationalCode).Distinct().Count();
        ViewBag.CountPerson = countPerson;

        // The partial view is rendered to a string so the client can replace the table and the
        // count from one JSON reply.
        return Json(new
        {
            table = ConvertViewToString("OfficeTempList", model),
            countPerson
        }, JsonRequestBehavior.AllowGet);
    }
    /// <summary>
    /// Sets a row's food and returns only whether the update succeeded. Unlike
    /// `EditOneFoodFromTempList`, it runs no restriction or quota check.
    /// </summary>
    [HttpPost]
    [Authorize(Roles = "162")]
    public bool SaveOneFoodFromTempList(int reservationId, int food)
    {
        var user = Convert.ToInt32(User.Identity.Name);
        // The row must be in a group owned by the caller. The group's `Temp` flag is not tested
        // here.
        var reservation = _unitOfWork.GetRepository<TblFoodReservation>()
            .GetFirstSync(a => a.Id == reservationId && a.TblFoodReservationGroup.User == user);
        if (reservation == null)
            return false;
        reservation.Food = food;

        var (success, _) = _unitOfWork.GetRepository<TblFoodReservation>().UpdateSync(reservation, user);
        return success;

    }
    /// <summary>
    /// Changes one row's food after checking restrictions and, when the food is not -1, the quota.
    /// On any failure it returns an error without updating.
    /// </summary>
    [HttpPost]
    public ActionResult EditOneFoodFromTempList(int reservationId, int food)
    {
        var m = new Message();
        var user = Convert.ToInt32(User.Identity.Name);
        // The include path loads the department for its office and the meal for its title, both
        // used in the messages below.
        var reservation = _unitOfWork.GetRepository<TblFoodReservation>()
            .GetSingleSync(a => a.Id == reservationId && a.TblFoodReservationGroup.User == user
                                , "", "TblFoodReservationGroup.TblOfficeDepartmentAccountNumber.TblOfficeDepartment,TblMeal");
        if (reservation == null)
        {
            m.Msg = "درخواست غذایی با این شناسه برای شما وجود ندارد.";
            m.Result = false;
            m.Type = "error";
            return Json(m, JsonRequestBehavior.AllowGet);
        }
        reservation.Food = food;
        // The new food is set before the check, so the restrictions are judged against the edited
        // row.
        var (result, message) = ReviewRestrictions(reservation, reservation.TblFoodReservationGroup.TblOfficeDepartmentAccountNumber.TblOfficeDepartment.Office,1,0,true);
        if (result == false)
        {
            m.Msg = string.Format(Resources.Public.EditErrorMessage, " غذا برای تاریخ " + new PersianDateTime(reservation.Date).ToLongDateString() + " وعده " + reservation.TblMeal.Title, message);
            m.Result = false;
            m.Type = "error";
            return Json(m, JsonRequestBehavior.AllowGet);
        }
        // The quota is checked only for a real food. Its returned contract is not assigned to the
        // row here.
        if (reservation.Food != -1)
        {
            var (ok, contract, mess) = CalculateQuota(reservation, reservation.TblFoodReservationGroup.TblOfficeDepartmentAccountNumber.TblOfficeDepartment.Office);
            if (!ok)
            {
                m.Msg = mess;
                m.Result = false;
                m.Type = "error";
                return Json(m, JsonRequestBehavior.AllowGet);
            }
        }
        // The update is attempted only after both checks pass. Its error text is placed in the
        // edit error message.
        var (success, errorMessage) = _unitOfWork.GetRepository<TblFoodReservation>().UpdateSync(reservation, user);

        if (success)
        {
            m.Msg = string.Format(Resources.Public.EditSuccessMessage, "ویرایش غذا برای تاریخ " + new PersianDateTime(reservation.Date).ToLongDateString() + " وعده " + reservation.TblMeal.Title);
            m.Result = true;
            m.Type = "success";
        }
        else
        {
            m.Msg = string.Format(Resources.Public.EditErrorMessage, "ویرایش غذا برای تاریخ " + new PersianDateTime(reservation.Date).ToLongDateString() + " وعده " + reservation.TblMeal.Title, errorMessage);
            m.Result = false;
            m.Type = "error";
        }
        return Json(m, JsonRequestBehavior.AllowGet);
    }
    
}
