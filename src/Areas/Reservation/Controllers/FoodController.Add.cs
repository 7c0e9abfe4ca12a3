using MD.PersianDateTime;
using AlvoFen.Controllers;
using AlvoFen.Implementations;
using AlvoFen.Models;
using Stimulsoft.Base;
using Stimulsoft.Report;
using Stimulsoft.Report.Mvc;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;

namespace AlvoFen.Areas.Reservation.Controllers
{
    public partial class FoodController : Controller
    {
        /// <summary>
        /// Builds every row in memory first and returns on the first failed check. So a failed
        /// check writes nothing, because the group and rows are inserted only after the loops
        /// finish.
        /// </summary>
        public async Task<ActionResult> Add(int officeDepartment, System.DateTime startDate, System.DateTime endDate, int restaurants)
        {
            Message m = new Message();

            try
            {
                //اگر اطلاعات درخواست شده کامل بود
                if (ModelState.IsValid)
                {
                    //پیدا کردن شماره حساب اداره
                    TblOfficeDepartmentAccountNumber accountNumber = await _unitOfWork.GetRepository<TblOfficeDepartmentAccountNumber>().GetFirst(a => a.OfficeDepartment == officeDepartment, "", "TblOfficeDepartment");
                    // The group needs this account's Id, and the quota checks need its office, so
                    // nothing can be booked without it.
                    if (accountNumber == null)
                    {
                        m.Msg = string.Format(Resources.Public.AddErrorMessage, "درخواست رزرو غذا", "شماره حسابی برای این واحد تعریف نشده است.");
                        m.Result = false;
                        m.Type = "error";
                        return Json(m, JsonRequestBehavior.DenyGet);
                    }

                    //ارسال درخواست‌های غذا در این پرسنل
                    List<TblFoodReservation> reservations = new List<TblFoodReservation>();

                    //لیست وضعیت
                    List<TblFoodReservationStatusHistory> statusHistories = new List<TblFoodReservationStatusHistory>();

                    // User.Identity.Name holds the numeric user id. A non-numeric name throws, and
                    // the catch below handles it.
                    int userId = Convert.ToInt32(User.Identity.Name);

                    var user = await _unitOfWork.GetRepository<TblUser>().GetSingle(a => a.Id == userId, "", "TblPerson,TblPerson.TblOfficeDepartment");

                    // Form keys look like "Count-{meal}". For example, "Count-2" splits into
                    // ["Count","2"], which gives meal 2. An empty value is skipped, and a
                    // non-numeric value throws into the catch.
                    foreach (string key in Request.Form.AllKeys.Where(a => a.Contains("Count-")))
                    {
                        //تبدیل کلید به متغیر تقسیم علامت - بین آن
                        string[] keySplit = key.Split('-');

                        //بررسی می کنیم که اطلاعات درخواست شده در لیست مورد مظر خالی تباشد
                        if (!string.IsNullOrEmpty(Request.Form[key]))
                        {
                            //تعداد غذای درخواستی
                            int count = Convert.ToInt32(Request.Form[key]);

                            //نوع غذا صبحانه و یا ناهار و شام است
                            int meal = Convert.ToInt32(keySplit[1]);
                            // Zero or negative counts are ignored. If every count is ignored, the
                            // request ends with the warning below.
                            if (count > 0)
                            {
                                //از تاریخ شروع تا تاریخ پایان درخواست
                                for (DateTime i = startDate; i <= endDate; i = i.AddDays(1))
                                {
                                    //رزرو بدون غذا
                                    if (meal == 0)
                                    {
                                        // For meal 0, only one row per day is added, whatever the
                                        // count. It still needs an active contract (status 1) that
                                        // covers the day and includes this restaurant.
                                        var contract = await _unitOfWork.GetRepository<TblContract>().GetFirst(a => a.TblContractRestaurants.Any(b => b.Restaurant == restaurants) && a.StartDate <= i && a.EndDate >= i.Date && a.Status == 1, "", "");
                                        if (contract == null)
                                        {
                                            m.Msg = string.Format(Resources.Public.AddErrorMessage, "درخواست غذا " + new PersianDateTime(i).ToLongDateString() + " وعده " + MealTitle(meal), "پیمان فعالی برای این رستوران وجود ندارد.");
                                            m.Result = false;
                                            m.Type = "error";
                                            return Json(m, JsonRequestBehavior.DenyGet);
                                        }

                                        // These rows carry no food and no person. No food or
                                        // office quota is checked for them.
                                        reservations.Add(new TblFoodReservation() { Date = i, Food = 0, Meal = 0, Restaurant = restaurants, Person = (int)Classes.Person.Unavailable, Contract = contract.Id });
                                    }
                                    else
                                    {
                                        // The whole count for this meal and day is checked against
                                        // the office quota first. Each portion is then checked
                                        // again one by one in CalculateQuota.
                                        if (!OfficeQuotaRemains(accountNumber.TblOfficeDepartment.Office, i, count))
                                        {
                                            m.Msg = string.Format(Resources.Public.AddErrorMessage, "درخواست غذا " + new PersianDateTime(i).ToLongDateString() + " وعده " + MealTitle(meal), Resources.Public.OfficeQuotaRemains);
                                            m.Result = false;
                                            m.Type = "error";
                                            return Json(m, JsonRequestBehavior.DenyGet);
                                        }
                                        //برنامه غذای متناسب با منطقه و نوع غذا را می یابیم
                                        var foodProgram = await _unitOfWork.GetRepository<TblRestaurantFoodProgram>().GetFirst(a => a.Date == i && a.Restaurant == restaurants && a.Meal == meal, "", "");

                                        //رزرو غذا به تعداد درخواست داده شده
                                        for (int counter = 0; counter < count; counter++)
                                        {
                                            // There is one row per portion: a count of 3 gives 3
                                            // rows for this day and meal. None of them is tied to
                                            // a person.
                                            TblFoodReservation f = new TblFoodReservation()
                                            {
                                                Date = i,
                                                Meal = meal,
                                                Restaurant = restaurants,
                                                Person = (int)Classes.Person.Unavailable
                                            };

                                            // With no program for this day and meal, the whole
                                            // request is rejected, not just this day.
                                            if (foodProgram != null)
                                                f.Food = foodProgram.Food;
                                            else
                                            {
                                                m.Msg = string.Format(Resources.Public.AddErrorMessage, "درخواست غذا " + new PersianDateTime(f.Date).ToLongDateString() + " وعده " + MealTitle(f.Meal), Resources.Public.FoodProgramIsNull);
                                                m.Result = false;
                                                m.Type = "error";
                                                return Json(m, JsonRequestBehavior.DenyGet);
                                            }

                                            (bool result, TblContractFood contractFood, string msg) = CalculateQuota(f, accountNumber.TblOfficeDepartment.Office);

                                            // Each row takes the contract chosen by
                                            // CalculateQuota, and any failure aborts the whole
                                            // request.
                                            if (result)
                                            {
                                                f.Contract = contractFood.Contract;

                                                reservations.Add(f);
                                            }
                                            else
                                            {
                                                m.Msg = msg;
                                                m.Result = false;
                                                m.Type = "error";
                                                return Json(m, JsonRequestBehavior.DenyGet);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //در صورتی که درخواستی وجود داشته باشد
                    if (reservations.Count > 0)
                    {
                        // The group is created only when at least one row exists. Its Id links the
                        // rows below.
                        var group = new TblFoodReservationGroup();
                        group.User = userId;
                        group.AccountNumber = accountNumber.Id;
                        group.Date = DateTime.Now;

                        // The group must be inserted before the reservations, because each row
                        // copies group.Id.
                        var (groupResult, groupMessage) = await _unitOfWork.GetRepository<TblFoodReservationGroup>().Insert(group, userId);

                        if (groupResult)
                        {

                            foreach (var reservation in reservations)
                            {
                                reservation.Group = group.Id;
                            }

                            // The rows' Ids are read after this call to link the status history.
                            var (result, message) = await _reservationRepository.InsertRange(reservations, userId);

                            if (result)
                            {
                                foreach (var f in reservations)
                                {
                                    // Each reservation gets one first history entry with status 6.
                                    // Its Guid key is generated here, not by the database.
                                    TblFoodReservationStatusHistory statusHistory = new TblFoodReservationStatusHistory()
                                    {
                                        Reservation = f.Id,
                                        Id = Guid.NewGuid(),
                                        Time = DateTime.Now,
                                        Status = 6,
                                        User = userId
                                    };

                                    statusHistories.Add(statusHistory);
                                }

                                (result, message) = await _unitOfWork.GetRepository<TblFoodReservationStatusHistory>().InsertRange(statusHistories, userId);

                                // Runs even when the history insert failed, and that failure is
                                // reported in m.
                                await _unitOfWork.SaveAsync();

                                // result now holds the outcome of the history insert. The request
                                // is reported as an error if that insert fails, even though the
                                // reservations were inserted.
                                m.Msg = result ? string.Format(Resources.Public.AddSuccessMessage, "درخواست رزرو غذا") : string.Format(Resources.Public.AddErrorMessage, "وضعیت درخواست رزرو غذا", message);
                            }
                            else
                            {
                                m.Msg = string.Format(Resources.Public.AddErrorMessage, "درخواست رزرو غذا", message);
                            }

                            m.Result = result;
                            m.Type = result ? "success" : "error";
                        }
                        else
                        {
                            m.Msg = string.Format(Resources.Public.AddErrorMessage, "درخواست رزرو غذا", groupMessage);
                            m.Result = false;
                            m.Type = "error";
                        }
                    }
                    else
                    {
                        // Reached when no form count produced a row, for example when every count
                        // is empty or zero, or startDate is after endDate.
                        m.Result = false;
                        m.Type = "warning";
                        m.Msg = Resources.Public.AddWarning;
                    }
                }
            }
            catch (Exception e)
            {
                // The exception message is sent to the client, and the logged result is kept in
                // TempData.
                TempData["errorMessage"] = await Logs.CatchLog(e, Convert.ToInt32(User.Identity.Name), Request);
                m.Msg = e.Message;
                m.Result = false;
                m.Type = "error";
            }

            // Also reached when ModelState is invalid; m is then returned as first created.
            return Json(m, JsonRequestBehavior.DenyGet);
        }
    }
}
