/*
 * Serves a role-restricted area for log records: a grid-style JSON listing with date, text and
 * user filters, plus detail, create, edit and delete pages. Single-record reads and writes go
 * through a unit-of-work repository over the log context. The listing opens its own log context
 * plus a second user context, both to turn a personnel or national code into a user id and to turn
 * user ids back into names. Write actions pass the current identity name, parsed as an integer, to
 * the repository, put the outcome in TempData and redirect to Index on success.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Dynamic;
using System.Threading.Tasks;
using System.Web.Mvc;
using AlvoFen.Implementations;
using AlvoFen.Models;
using AlvoFen.Resources;
using MD.PersianDateTime;

namespace AlvoFen.Controllers
{
    [Authorize(Roles = "310")]
    public class LogsController : Controller
    {
        /// <summary>
        /// One unit of work over the log context, created per controller instance and shared by
        /// Details, Create, Edit and Delete.
        /// </summary>
        private readonly Interfaces.IUnitOfWork _unitOfWork;

        public LogsController()
        {
            _unitOfWork = new UnitOfWork<logEntities>();
        }
        public string Test()
        {
            using (var db = new logEntities())
            {
                // Takes the newest log by Time; First throws if the table is empty.
                var l = db.Logs.OrderByDescending(a => a.Time).First();
                return l.Id + " - " + l.Time;
            }
        }

        // GET: Logs
        [Authorize(Roles = "310")]
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// Paging, search and sort come from the raw request fields the grid posts, not from
        /// parameters; startDate and endDate bound Time inclusively.
        /// </summary>
        public JsonResult List(DateTime startDate, DateTime endDate, string body, string title, string type, string username)
        {
            using logEntities logDb = new logEntities();
            int start = Convert.ToInt32(Request["start"]);
            int length = Convert.ToInt32(Request["length"]);
            string searchValue = Request["search[value]"];

            string sortColumnName = string.Empty;

            // Builds a dynamic LINQ order string from order[i][column] and order[i][dir] pairs, so
            // the column key must arrive before its dir key. Example: order[0][column]=2 with
            // columns[2][name]=Title and order[0][dir]=desc gives "Title desc,".
            foreach (string key in Request.Form.AllKeys.Where(a => a.StartsWith("order")))
            {
                if (key.EndsWith("[column]"))
                    sortColumnName += Request["columns[" + Request[key] + "][name]"] + " ";
                else if (key.EndsWith("[dir]"))
                    sortColumnName += Request[key] + ",";
            }

            string draw = Request["draw"];

            //sorting  
            length = (length == 0) ? 10 : length;
            // A length of 0 or a missing length became 10 just above. This line drops the trailing
            // comma, turning "Title desc," into "Title desc"; with no order keys the sort falls
            // back to newest first.
            sortColumnName = string.IsNullOrEmpty(sortColumnName) ? "Time desc" : sortColumnName.Substring(0, sortColumnName.Length - 1);

            using dbEntities db = new dbEntities();

            // Looks up the username as either a personnel code or a national code; an empty
            // username leaves user null, and the user filter below is then skipped.
            int? user = string.IsNullOrEmpty(username)
                ? null
                : db.TblUsers.FirstOrDefault(a => a.TblPerson.PersonnelCode == username || a.TblPerson.NationalCode == username)?.Id;

            // Each optional filter is skipped when its argument is null or empty; the title, type
            // and body filters are substring matches.
            var query = logDb.Logs.Where(a => a.Time >= startDate && a.Time <= endDate)
                .Where(a => string.IsNullOrEmpty(title) || a.Title.Contains(title))
                .Where(a => string.IsNullOrEmpty(type) || a.Type.Contains(type))
                .Where(a => string.IsNullOrEmpty(body) || a.Body.Contains(body))
                .Where(a => string.IsNullOrEmpty(username) || a.User == user);
            // Sorting runs before Skip and Take so the page is cut from the ordered set; start is
            // a zero-based row offset.
            var rows = query
                .OrderBy(sortColumnName)
                .Skip(start)
                .Take(length)
                .AsNoTracking()
                .ToList();

            // Projects each row into the c1 to c9 keys the grid reads. c7 runs one user query per
            // row to fetch the full name, and c8 renders Time as a Persian-calendar long
            // date-time.
            var data = rows?.Select(a =>
                new
                {
                    c1 = " ",
                    c2 = a.Title,
                    c3 = " 1",
                    c4 = a.Type,
                    c5 = a.Result.ToString(),
                    c6 = a.Device,
                    c7 = db.TblUsers.FirstOrDefault(b => b.Id == a.User)?.TblPerson.Fullname(),
                    c8 = new PersianDateTime(a.Time).ToLongDateTimeString(),
                    c9 = a.Id
                }).ToList();

            // recordsTotal counts every log regardless of filters, while recordsFiltered counts
            // the filtered query before paging. draw echoes the request counter so the grid can
            // match this response to its request.
            var jsonData = new
            {
                draw = draw,
                recordsTotal = logDb.Logs.Count(),
                recordsFiltered = query.Count(),
                data = data
            };
            return Json(jsonData, JsonRequestBehavior.AllowGet); // return json data
        }

        /// <summary>
        /// Returns 404 when no log has the given id.
        /// </summary>
        public async Task<ActionResult> Details(Guid id)
        {
            var entity = await _unitOfWork.GetRepository<Log>().GetSingle(a => a.Id == id);

            if (entity == null)
            {
                return HttpNotFound();
            }
            return View(entity);
        }

        public async Task<ActionResult> Create()
        {
            return View();
        }

        /// <summary>
        /// Any posted Id is replaced by a new Guid. If the identity name is not an integer,
        /// int.Parse throws and the catch shows the form again. A successful or failed insert
        /// redirects to Index; an invalid model also shows the form again.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> Create([Bind(Include = "Id,Title,Body,Type,Result,Device,User,Time")] Log entity)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    entity.Id = Guid.NewGuid();
                    (bool isCompleted, string message) = await _unitOfWork.GetRepository<Log>().Insert(entity, int.Parse(User.Identity.Name));
                    if (isCompleted)
                    {
                        TempData["successMessage"] = string.Format(Public.CreateSuccessMessage, entity.Title);
                        return RedirectToAction("Index");
                    }
                    TempData["errorMessage"] = string.Format(Public.CreateErrorMessage, entity.Title, message);
                    return RedirectToAction("Index");
                }
            }
            catch (Exception ex)
            {
                TempData["errorMessage"] = string.Format(Public.ErrorMessage, ex.Message);
            }
            return View(entity);
        }

        /// <summary>
        /// A missing id gives 400 and an unknown id gives 404. ViewBag.User carries the owning
        /// user's full name, or null if no user matches.
        /// </summary>
        public ActionResult Edit(Guid? id)
        {
            using dbEntities db = new dbEntities();
            if (id == null)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest);
            }
            Interfaces.IRepository<Log> repository = _unitOfWork.GetRepository<Log>();
            var result = repository.GetSingleSync(a => a.Id == id);
            if (result == null)
            {
                return HttpNotFound();
            }
            ViewBag.User = db.TblUsers.Include(a => a.TblPerson).FirstOrDefault(a => a.Id == result.User)?.TblPerson.Fullname();
            return View(result);
        }

        /// <summary>
        /// Updates through the repository with the acting user id; on success it redirects to
        /// Index, otherwise it shows the form again with the message in TempData.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> Edit([Bind(Include = "Id,Title,Body,Type,Result,Device,User,Time")] Log entity)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    (bool isCompleted, string message) = await _unitOfWork.GetRepository<Log>().Update(entity, int.Parse(User.Identity.Name));
                    if (isCompleted)
                    {
                        TempData["successMessage"] = string.Format(Public.DeleteSuccessMessage);
                        return RedirectToAction("Index");
                    }
                    TempData["errorMessage"] = string.Format(Public.EditErrorMessage, entity.Title, message);
                }
            }
            catch (Exception ex)
            {
                TempData["errorMessage"] = string.Format(Public.ErrorMessage, ex.Message);
            }
            return View(entity);
        }

        /// <summary>
        /// Confirmation page for deletion, with the same 400 and 404 checks as Edit.
        /// </summary>
        public async Task<ActionResult> Delete(Guid? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.BadRequest);
            }
            var entity = await _unitOfWork.GetRepository<Log>().GetSingle(a => a.Id == id);
            if (entity == null)
                return HttpNotFound();
            return View(entity);
        }


        /// <summary>
        /// Posted as Delete through ActionName; on success it goes to Index, otherwise back to the
        /// confirmation page for the same id with the message in TempData.
        /// </summary>
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> DeleteConfirmed(Guid id)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    (bool isCompleted, string message) = await _unitOfWork.GetRepository<Log>().Delete(id, int.Parse(User.Identity.Name));
                    if (isCompleted)
                    {
                        TempData["successMessage"] = string.Format(Public.DeleteSuccessMessage);
                        return RedirectToAction("Index");
                    }
                    TempData["errorMessage"] = string.Format(Public.DeleteErrorMessage, message);
                }
            }
            catch (Exception ex)
            {
                TempData["errorMessage"] = string.Format(Public.ErrorMessage, ex.Message);
            }
            return RedirectToAction("Delete", new { id });
        }
    }
}
