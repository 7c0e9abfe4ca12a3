/*
 * Lets a user build a temporary list of shift workers for a type 4 food reservation, then view
 * that list. Shift clears the user's leftover temporary list. AddPersonToShiftTempList and
 * AddGroupToShiftTempList find or create the user's open temporary group and its shift row before
 * adding people to it. AddPersonToShiftTempList2 adds to a group chosen by id. ShiftPerson renders
 * the people of one group. All of them share one open temporary group per user, identified by
 * User, Temp true, Type 4 and Remove false, and the add actions reply with a Message serialized as
 * JSON.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Web.Mvc;
using AlvoFen.Models;

namespace AlvoFen.Areas.Reservation.Controllers
{
    [Authorize]
    public partial class FoodController : Controller
    {

        /// <summary>
        /// The shared context that every action reads and saves through. Entities loaded in one
        /// action stay tracked by it until SaveChanges.
        /// </summary>
        private readonly dbEntities _db;

        [Authorize(Roles = "161")]
        public ActionResult Shift()
        {
            // The identity name is parsed as the numeric user id, so a non-numeric name throws
            // here. In this action no try block catches it.
            int user = Convert.ToInt32(User.Identity.Name);
            TblUser tblUser = _db.TblUsers.Find(user);
            ViewBag.UserGroup = tblUser?.Group;

            // Soft-removes every open temporary type 4 group of the user, and its shift, so the
            // page starts with an empty list. Rows stay in the table with Remove set to true.
            if (_db.TblFoodReservationGroups.Any(a => a.User == user && a.Temp && a.Type == 4 && a.Remove == false))
            {
                foreach (var item in _db.TblFoodReservationGroups.Where(a => a.User == user && a.Temp && a.Type == 4 && a.Remove == false).ToList())
                {
                    item.Remove = true;
                    // Reads the navigation property once per group. The shift is flagged together
                    // with its group so neither is left open alone.
                    item.TblFoodReservationShift.Remove = true;
                }
                _db.SaveChanges();
            }
            return View();
        }

        [HttpPost]
        public ActionResult AddPersonToShiftTempList(string code, DateTime endDate, DateTime startDate, int accountNumber, int officeDepartment, int restCount)
        {
            // The person's group must be one of these listed values. The same list is repeated in
            // the other add actions.
            List<int> groups = new List<int>() { 1, 4, 5, 6, 8 };
            Message msg = new Message();
            try
            {
                int user = Convert.ToInt32(User.Identity.Name);
                // Matches the code against either the personnel code or the national code. The
                // person must also be in an allowed group and in the requested office department.
                // FirstOrDefault takes one match if several rows fit.
                TblPerson person = _db.TblPersons.FirstOrDefault(a =>(a.PersonnelCode==code||a.NationalCode==code) && groups.Contains(a.Group) && a.OfficeDepartment == officeDepartment);
                // The checks run in order and stop at the first failure: not found, disabled, not
                // a shift worker, no food reservation access. Each failure falls through to the
                // final JSON return.
                if (person == null)
                {
                    msg.Msg = "شخصی با این مشخصات وجود ندارد یا دسترسی رزرو غذا در این بخش را ندارد";
                    msg.Result = false;
                    msg.Type = "error";
                }
                else if (person.Disable)
                {
                    msg.Msg = "وضعیت شخص  (" + person.Fullname() + ") غیرفعال می باشد";
                    msg.Result = false;
                    msg.Type = "error";
                }
                else if (person.ShiftWorker == false)
                {
                    msg.Msg = "شخص (" + person.Fullname() + ") نوبتکار نمی باشد";
                    msg.Result = false;
                    msg.Type = "error";
                }
                else if (person.FoodReservAccess == false)
                {
                    msg.Msg = "شخص (" + person.Fullname() + ") دسترسی رزرو غذا ندارد.";
                    msg.Result = false;
                    msg.Type = "error";
                }
                else
                {
                    // Looks up the user's open temporary group, eagerly loading the shift so that
                    // RestCount can be compared below.
                    TblFoodReservationGroup group = _db.TblFoodReservationGroups.Include(a=>a.TblFoodReservationShift).FirstOrDefault(a => a.User == user && a.Temp && a.Type == 4 && a.Remove == false);
                    if (group == null)
                    {
                        TblFoodReservationShift shift = new TblFoodReservationShift
                        {
                            Department = officeDepartment, EndDate = endDate, StartDate = startDate,RestCount =restCount
                        };
                        _db.TblFoodReservationShifts.Add(shift);

                        // The shift is saved first so that shift.Id holds its stored key before
                        // the group refers to it. If nothing was saved, the action returns a
                        // generic error and creates no group.
                        if (_db.SaveChanges() > 0)
                        {

                            TblFoodReservationGroup tblFoodReservationGroup = new TblFoodReservationGroup
                            {
                                Temp = true,
                                User = user,
                                AccountNumber = accountNumber,
                                Date = DateTime.Now,
                                Type = 4,
                                Shift = shift.Id
                            };
                            // Re-reads the open temporary group before adding one. If another
                            // request created it in the meantime, that group is reused and the
                            // shift saved just above stays unlinked.
                            var gr = _db.TblFoodReservationGroups.Include(a=>a.TblFoodReservationShift).FirstOrDefault(a => a.User == user && a.Temp && a.Type == 4 && a.Remove == false);
                            if (gr == null)
                            {
                                _db.TblFoodReservationGroups.Add(tblFoodReservationGroup);
                                _db.SaveChanges();
                                group = tblFoodReservationGroup;
                            }
                            else
                            {
                                group = gr;
                            }

                        }
                        else
                        {
                            msg.Msg = string.Format(Resources.Public.ErrorMessage, "");
                            msg.Result = false;
                            msg.Type = "error";
                            return Json(msg, JsonRequestBehavior.AllowGet);
                        }


                    }

                    // Only RestCount is brought in line with the request. The stored start and end
                    // dates stay as first created, while the overlap check below uses this
                    // request's dates.
                    if (group.TblFoodReservationShift.RestCount!=restCount)
                    {
                        group.TblFoodReservationShift.RestCount = restCount;
                        _db.SaveChanges();
                    }
                    // Blocks a person who already has a confirmed (Temp false), non-removed
                    // reservation whose dates overlap inclusively. For example, a stored range of
                    // day 1 to day 5 and a requested range of day 5 to day 7 gives 1 <= 7 and 5 >=
                    // 5, so it counts as an overlap. Other temporary lists do not block.
                    if (_db.TblFoodReservationShiftPersons.Any(a => a.Person == person.Id && a.TblFoodReservationGroup.TblFoodReservationShift.StartDate <= endDate && a.TblFoodReservationGroup.TblFoodReservationShift.EndDate >= startDate && a.TblFoodReservationGroup.Temp == false && a.TblFoodReservationGroup.Remove == false))
                    {
                        msg.Msg = "برای این شخص در تاریخ انتخابی غذا درخواست داده شده است";
                        msg.Result = false;
                        msg.Type = "warning";
                        return Json(msg, JsonRequestBehavior.AllowGet);
                    }
                    else
                    {
                        // Avoids a duplicate entry for the same person in any of the user's open
                        // temporary type 4 groups.
                        if (!_db.TblFoodReservationShiftPersons.Any(a => a.Person == person.Id && a.TblFoodReservationGroup.User == user && a.TblFoodReservationGroup.Temp && a.TblFoodReservationGroup.Type == 4 && a.TblFoodReservationGroup.Remove == false))
                        {
                            TblFoodReservationShiftPerson shiftPerson = new TblFoodReservationShiftPerson
                            {
                                Group = group.Id,
                                Person = person.Id
                            };

                            _db.TblFoodReservationShiftPersons.Add(shiftPerson);
                            _db.SaveChanges();
                            // The group id is appended after a ';' so that the id travels inside
                            // the message text.
                            msg.Msg = person.Fullname() + "به لیست نفرات این درخواست افزوده شد." + ';' + group.Id.ToString();
                            msg.Result = true;
                            msg.Type = "success";
                            return Json(msg, JsonRequestBehavior.AllowGet);
                        }
                        else
                        {
                            msg.Msg = "مورد جدیدی برای اضافه شدن به جدول موقت وجود نداشت.";
                            msg.Result = false;
                            msg.Type = "warning";

                        }

                    }

                }
            }
            catch (Exception e)
            {
                // The exception text is sent back as the error message, and the action still
                // answers with JSON.
                msg.Msg = e.Message;
                msg.Result = false;
                msg.Type = "error";
            }
            return Json(msg, JsonRequestBehavior.AllowGet);

        }

        /// <summary>
        /// Adds a person to a group given by id. The lookup has no department filter, and no
        /// date-overlap check runs.
        /// </summary>
        [HttpPost]
        public ActionResult AddPersonToShiftTempList2(string code,int group)
        {
            List<int> groups = new List<int>() { 1, 4, 5, 6, 8 };
            Message msg = new Message();
            try
            {
                int user = Convert.ToInt32(User.Identity.Name);
                TblPerson person = _db.TblPersons.FirstOrDefault(a => (a.PersonnelCode == code || a.NationalCode == code) && groups.Contains(a.Group));
                if (person == null)
                {
                    msg.Msg = "شخصی با این مشخصات وجود ندارد یا دسترسی رزرو غذا در این بخش را ندارد";
                    msg.Result = false;
                    msg.Type = "error";
                }
                else if (person.Disable)
                {
                    msg.Msg = "وضعیت شخص  (" + person.Fullname() + ") غیرفعال می باشد";
                    msg.Result = false;
                    msg.Type = "error";
                }
                else if (person.ShiftWorker == false)
                {
                    msg.Msg = "شخص (" + person.Fullname() + ") نوبتکار نمی باشد";
                    msg.Result = false;
                    msg.Type = "error";
                }
                else if (person.FoodReservAccess == false)
                {
                    msg.Msg = "شخص (" + person.Fullname() + ") دسترسی رزرو غذا ندارد.";
                    msg.Result = false;
                    msg.Type = "error";
                }
                else if (!_db.TblFoodReservationGroups.Any(a => a.Id == group && a.User == user))
                {
                    msg.Msg = "درخواستی با این شماره برای شما وجود ندارد.";
                    msg.Result = false;
                    msg.Type = "error";
                }
                else
                {
                  
                        // A person already in this group gets a warning instead of a second row.
                        if (!_db.TblFoodReservationShiftPersons.Any(a => a.Person == person.Id && a.Group==group))
                    {
                        TblFoodReservationShiftPerson shiftPerson = new TblFoodReservationShiftPerson
                        {
                            Group =group,
                            Person = person.Id
                        };

                        _db.TblFoodReservationShiftPersons.Add(shiftPerson);
                        _db.SaveChanges();
                        msg.Msg = person.Fullname() + "به لیست نفرات این درخواست افزوده شد." + ';' + group.ToString();
                        msg.Result = true;
                        msg.Type = "success";
                        return Json(msg, JsonRequestBehavior.AllowGet);
                    }
                    else
                    {
                        msg.Msg = "مورد جدیدی برای اضافه شدن به جدول موقت وجود نداشت.";
                        msg.Result = false;
                        msg.Type = "warning";

                    }

                }
            }
            catch (Exception e)
            {
                msg.Msg = e.Message;
                msg.Result = false;
                msg.Type = "error";
            }
            return Json(msg, JsonRequestBehavior.AllowGet);

        }



        /// <summary>
        /// Copies people from oldGroup into the user's open temporary group, creating the group and
        /// its shift the same way as AddPersonToShiftTempList.
        /// </summary>
        [HttpPost]
        public ActionResult AddGroupToShiftTempList(int oldGroup, DateTime endDate, DateTime startDate, int accountNumber, int officeDepartment, int restCount)
        {
            List<int> groups = new List<int>() { 1, 4, 5, 6, 8 };
            Message msg = new Message();
            try
            {
                int user = Convert.ToInt32(User.Identity.Name);
                // The source rows are loaded up front. oldGroup is matched by id only.
                List<TblFoodReservationShiftPerson> oldGroupPersons = _db.TblFoodReservationShiftPersons.Where(a => a.Group == oldGroup).ToList();
                TblFoodReservationGroup group = _db.TblFoodReservationGroups.Include(a=>a.TblFoodReservationShift).FirstOrDefault(a => a.User == user && a.Temp && a.Type == 4 && a.Remove == false);
                if(group == null)
                {
                    TblFoodReservationShift shift = new TblFoodReservationShift
                    {
                        Department = officeDepartment,
                        EndDate = endDate,
                        StartDate = startDate,
                        RestCount=restCount
                    };
                    _db.TblFoodReservationShifts.Add(shift);

                    if (_db.SaveChanges() > 0)
                    {

                        TblFoodReservationGroup tblFoodReservationGroup = new TblFoodReservationGroup
                        {
                            Temp = true,
                            User = user,
                            AccountNumber = accountNumber,
                            Date = DateTime.Now,
                            Type = 4,
                            Shift = shift.Id
                        };
                        var gr = _db.TblFoodReservationGroups.Include(a => a.TblFoodReservationShift).FirstOrDefault(a => a.User == user && a.Temp && a.Type == 4 && a.Remove == false);
                        if (gr == null)
                        {
                            _db.TblFoodReservationGroups.Add(tblFoodReservationGroup);
                            _db.SaveChanges();
                            group = tblFoodReservationGroup;
                        }
                        else
                        {
                            group = gr;
                        }
                        // The new RestCount is set on the tracked shift. It is written to the
                        // database by a later SaveChanges.
                        group.TblFoodReservationShift.RestCount = restCount;
                    }
                    else
                    {
                        msg.Msg = string.Format(Resources.Public.ErrorMessage, "");
                        msg.Result = false;
                        msg.Type = "error";
                        msg.Id = group?.Id ?? 0;
                        return Json(msg, JsonRequestBehavior.AllowGet);
                    }
                }
                int insertedCount = 0;
                foreach (var item in oldGroupPersons)
                {
                    // Each copied person must be in an allowed group, be a shift worker and belong
                    // to the requested department. Disable and FoodReservAccess are not read here,
                    // and a person who fails these checks is skipped silently.
                    TblPerson person = _db.TblPersons.FirstOrDefault(a =>a.Id==item.Person && groups.Contains(a.Group) && a.ShiftWorker==true && a.OfficeDepartment == officeDepartment);
                    // Uses the same inclusive overlap test as the single add. A person with an
                    // overlapping confirmed reservation is skipped.
                    if (person != null && !_db.TblFoodReservationShiftPersons.Any(a => a.Person == person.Id && a.TblFoodReservationGroup.TblFoodReservationShift.StartDate <= endDate && a.TblFoodReservationGroup.TblFoodReservationShift.EndDate >= startDate && a.TblFoodReservationGroup.Temp == false && a.TblFoodReservationGroup.Remove == false))
                    {
                        if (!_db.TblFoodReservationShiftPersons.Any(a => a.Person == person.Id && a.Group == group.Id))
                        {
                            TblFoodReservationShiftPerson shiftPerson = new TblFoodReservationShiftPerson
                            {
                                Group = group.Id,
                                Person = person.Id
                            };

                            _db.TblFoodReservationShiftPersons.Add(shiftPerson);
                            // Each row is saved as it is added, so insertedCount matches the rows
                            // stored. For example, with 5 source people, 2 overlapping and 1
                            // already listed, the count is 2.
                            _db.SaveChanges();
                            insertedCount++;
                        }
                    }
                }

                // Both outcomes return the group id in msg.Id. With zero inserts the reply is an
                // error that covers both the nothing-new case and the already-reserved case.
                if (insertedCount > 0)
                {
                    msg.Msg = insertedCount.ToString()+" نفر به لیست نفرات این درخواست افزوده شد."+';'+ group.Id.ToString();
                    msg.Result = true;
                    msg.Type = "success";
                    msg.Id = group.Id;
                    return Json(msg, JsonRequestBehavior.AllowGet);
                }
                else
                {
                    msg.Msg = "نفر جدیدی برای اضافه شدن به این درخواست وجود نداشت یا قبلا در این تاریخ غذا رزرو شده است.";
                    msg.Result = false;
                    msg.Type = "error";
                    msg.Id = group.Id;
                    return Json(msg, JsonRequestBehavior.AllowGet);
                }

            }
            catch (Exception e)
            {
                msg.Msg = e.Message;
                msg.Result = false;
                msg.Type = "error";
            }
            return Json(msg, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// With a group id, it lists that group's people, limited to groups owned by the user.
        /// Without one, it lists the people of one open temporary type 4 group of the user.
        /// </summary>
        public ActionResult ShiftPerson(int? group)
        {
            List<TblFoodReservationShiftPerson> shiftPersons;
            int user = Convert.ToInt32(User.Identity.Name);
            if (group.HasValue)
            {
                // AsNoTracking loads the rows read-only, and the Include calls bring the person,
                // person group, department and office that the partial view reads.
                shiftPersons = _db.TblFoodReservationShiftPersons.Where(a => a.Group == group && a.TblFoodReservationGroup.User == user).AsNoTracking().Include(a => a.TblPerson).Include(a => a.TblPerson.TblPersonGroup).Include(a => a.TblPerson.TblOfficeDepartment).Include(a => a.TblPerson.TblOfficeDepartment.TblOffice).ToList();
            }
            else
            {
                shiftPersons = _db.TblFoodReservationShiftPersons.AsNoTracking().Include(a => a.TblPerson).Include(a => a.TblPerson.TblPersonGroup).Include(a => a.TblPerson.TblOfficeDepartment).Include(a => a.TblPerson.TblOfficeDepartment.TblOffice).Where(a => a.TblFoodReservationGroup.Type == 4 && a.TblFoodReservationGroup.Temp && a.TblFoodReservationGroup.User == user && a.TblFoodReservationGroup.Remove == false).ToList();
                // Keeps only the rows sharing the first row's group. With no OrderBy, which group
                // comes first follows the query's result order. On an empty list the lambda never
                // runs, so First is not called and an empty model is rendered.
                shiftPersons = shiftPersons.Where(a => a.Group == shiftPersons.First().Group).ToList();
            }
            return PartialView(shiftPersons);
        }

    }
}
