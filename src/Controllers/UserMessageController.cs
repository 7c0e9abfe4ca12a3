/*
 * Serves user messages as an ASP.NET MVC controller. Two JSON actions feed a paged client-side
 * table: one shows only the signed-in user's messages, and one shows all messages to role "311".
 * The other actions are the view, create, edit and delete pages. Every action uses the single unit
 * of work built in the constructor and asks it for a TblUserMessage or TblUser repository per
 * call. Writes pass a user id parsed from User.Identity.Name, so that name must be an integer
 * string. Results of writes reach the Index page through TempData messages after a redirect.
 */
using AlvoFen.Implementations;
using AlvoFen.Interfaces;
using AlvoFen.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace AlvoFen.Controllers
{
    /// <summary>
    /// Every action needs an authenticated user, and most actions also demand role "311".
    /// </summary>
    [Authorize]
    public class UserMessageController : Controller
    {
        /// <summary>
        /// Holds the one unit of work for this controller instance; every repository in the actions
        /// below comes from it.
        /// </summary>
        private readonly IUnitOfWork _unitOfWork;

        public UserMessageController()
        {
            // Builds the concrete unit of work over the dbEntities context.
            _unitOfWork = new UnitOfWork<dbEntities>();
        }

        [Authorize]
        public ActionResult My()
        {
            // Returns only a partial view for embedding in another page; its table pulls rows from
            // ListMy.
            return PartialView();
        }

        public async Task<JsonResult> ListMy()
        {
            //userid
            var userid = Convert.ToInt32(User.Identity.Name);


            //بازیابی مقادیر ارسال شده در درخواست و ذخیره در متغیر 
            var start = Convert.ToInt32(Request["start"]);
            // Convert.ToInt32 turns a missing (null) value into 0, so an absent start means the
            // first page and an absent length falls to the default below.
            var length = Convert.ToInt32(Request["length"]);
            // A null or empty search term means the title filter is skipped.
            var searchValue = Request["search[value]"];
            // Returned unchanged so the client can match this response to its request.
            var draw = Request["draw"];

            var orderByFieldName = "";
            // Builds the order clause from the form keys. For order[0][column]=2 with
            // columns[2][name]=Title and order[0][dir]=asc, it yields "Title asc," and the
            // trailing comma is cut later. This needs each column key to come before its dir key,
            // and it reads only form keys, not query-string keys.
            foreach (var str in Request.Form.AllKeys.Where(a => a.StartsWith("order")))
            {
                if (str.EndsWith("[column]"))
                    orderByFieldName += $"{Request[$"columns[{Request[str]}][name]"]} ";
                else if (str.EndsWith("[dir]"))
                    orderByFieldName += $"{Request[str]},";
            }

            //تعداد رکورد در هر جدول مقدار دهی پیشفرض
            length = length == 0 ? 5 : length;

            //ذخیره نام جدول مرتبط
            var tableRelated = $"{nameof(TblUserMessage.TblUser1)}.{nameof(TblUser.TblPerson)}";

            //مقدار دهی پیشفرض مرتب سازی
            orderByFieldName = string.IsNullOrEmpty(orderByFieldName) ? "Id desc" : orderByFieldName.Substring(0, orderByFieldName.Length - 1);

            var repository = _unitOfWork.GetRepository<TblUserMessage>();
            // Limits rows to messages whose User equals the caller. It includes the
            // TblUser1.TblPerson path so the Sender projection can read the sender's person. The
            // call returns the page query, the filtered count and the total count.
            var (query, recordsFiltered, total) = string.IsNullOrEmpty(searchValue)
                ? repository.GetOrderedSync(a => a.User == userid, orderByFieldName, tableRelated, length, start)
                : repository.GetOrderedSync(a => a.User == userid && a.Title.Contains(searchValue), orderByFieldName, tableRelated, length, start);

            // Row and Action both carry Id for client-side columns. CreateDate is shown in the
            // Persian calendar as yyyy/MM/dd HH:mm.
            var data = query.Select(a => new
                {
                    Row = a.Id,
                    a.Id,
                    a.Title,
                    a.Body,
                    CreateDate = new MD.PersianDateTime.PersianDateTime(a.CreateDate).ToString("yyyy/MM/dd HH:mm"),
                    Action = a.Id,
                    Sender = a.TblUser1.TblPerson.Fullname()
                }
            ).ToList();

            // فرمت آبجکت بازگشتی مطابق با جدول پشتیبانی سمت کاربر
            var result = new
            {
                draw,
                recordsFiltered = recordsFiltered.ToString(),
                recordsTotal = total.ToString(),
                data
            };

            // Counts go out as strings. AllowGet permits GET requests, though ordering is read
            // only from posted form keys.
            return Json(result, JsonRequestBehavior.AllowGet);
        }




        // GET: UserMessage
        [Authorize(Roles = "311")]
        public ActionResult Index()
        {
            // Renders the admin page whose table loads its rows from List.
            return View();
        }
        [Authorize(Roles = "311")]
        public async Task<JsonResult> List()
        {
            //بازیابی مقادیر ارسال شده در درخواست و ذخیره در متغیر 
            var start = Convert.ToInt32(Request["start"]);
            // Same paging input as ListMy, but the default page size here is 10 rows.
            var length = Convert.ToInt32(Request["length"]);
            var searchValue = Request["search[value]"];
            var draw = Request["draw"];

            var orderByFieldName = "";
            // Same order-clause building as in ListMy: a column name and a space, then a direction
            // and a comma for each sort entry.
            foreach (var str in Request.Form.AllKeys.Where(a => a.StartsWith("order")))
            {
                if (str.EndsWith("[column]"))
                    orderByFieldName += $"{Request[$"columns[{Request[str]}][name]"]} ";
                else if (str.EndsWith("[dir]"))
                    orderByFieldName += $"{Request[str]},";
            }

            //تعداد رکورد در هر جدول مقدار دهی پیشفرض
            length = length == 0 ? 10 : length;

            //مقدار دهی پیشفرض مرتب سازی
            orderByFieldName = string.IsNullOrEmpty(orderByFieldName) ? "Id desc" : orderByFieldName.Substring(0, orderByFieldName.Length - 1);

            var repository = _unitOfWork.GetRepository<TblUserMessage>();
            // Covers all users' messages. A null predicate applies no filter, and no related
            // tables are included.
            var (query, recordsFiltered, total) = string.IsNullOrEmpty(searchValue)
                ? await repository.GetOrdered(null, orderByFieldName, "", length, start)
                : await repository.GetOrdered(a => a.Title.Contains(searchValue), orderByFieldName, "", length, start);

            // TblUser and TblUser1 use ?. so a missing related user gives null instead of
            // throwing. Operations carries ready-made HTML links to the Edit and Delete pages for
            // the row's Id.
            var data = query.Select(a => new
                {
                    Checkbox = " ",
                    a.Id,
                    a.User,
                    a.Title,
                    a.Body,
                    a.CreateDate,
                    a.Status,
                    Key = a.Id,
                    a.CreateUser,
                    TblUser = a.TblUser?.UserName,
                    TblUser1 = a.TblUser1?.UserName,
                    Operations = $"<a href='/UserMessage/Edit/{a.Id}' class='text-success ml-2' ><i class='fas fa-edit fa-lg'></i></a> " +
                    $"<a href='/UserMessage/Delete/{a.Id}' class='text-danger' ><i class='fas fas fa-trash-alt fa-lg'></i></a>"
                })
                .ToList();

            // فرمت آبجکت بازگشتی مطابق با جدول پشتیبانی سمت کاربر
            var result = new
            {
                draw,
                recordsFiltered = recordsFiltered.ToString(),
                recordsTotal = total.ToString(),
                data
            };

            return Json(result, JsonRequestBehavior.AllowGet);
        }

        // GET: UserMessage/Details/5
        [Authorize(Roles = "311")]
        public async Task<ActionResult> Details(int id)
        {
            // Looks up one message by id and returns 404 when none matches.
            var tblusermessage = await _unitOfWork.GetRepository<TblUserMessage>().GetSingle(a => a.Id == id, "", "");
            if (tblusermessage == null)
            {
                return HttpNotFound();
            }
            return View(tblusermessage); // نمایش صفحه 
        }

        // GET: UserMessage/Create
        [Authorize(Roles = "311")]
        public async Task<ActionResult> Create()
        {
            // Both dropdowns list every user by Id and UserName, each loaded by its own query.
            ViewBag.User = new SelectList(await _unitOfWork.GetRepository<TblUser>().Get(null, null, ""), nameof(TblUser.Id), nameof(TblUser.UserName));
            ViewBag.CreateUser = new SelectList(await _unitOfWork.GetRepository<TblUser>().Get(null, null, ""), nameof(TblUser.Id), nameof(TblUser.UserName));
            return View();
        }

        // POST: UserMessage/Create
        // برای محافظت در برابر حملات سرریز ارسالی، خواصی را که می خواهید پیوند کنید، فعال کنید. برای 
        // جزئیات بیشتر، لطفاً https://go.microsoft.com/fwlink/?LinkId=317598 را مشاهده کنید.
        [Authorize(Roles = "311")]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> Create(
            [Bind(Include = "User,Title,Body,CreateDate,Status,Id,CreateUser")]
            TblUserMessage entity)
        {
            // An invalid model skips the write and falls through to refill the dropdowns and
            // redisplay the posted values.
            try
            {
                if (ModelState.IsValid)
                {
                    // int.Parse throws if the identity name is not an integer, and the catch below
                    // handles it.
                    var userId = int.Parse(User.Identity.Name);
                    // Insert returns a success flag and an exception message. Both outcomes
                    // redirect to Index, and a failure carries that message in TempData.
                    var (result, exMessage) = await _unitOfWork.GetRepository<TblUserMessage>().Insert(entity, userId);
                    if (result)
                    {
                        TempData["successMessage"] = string.Format(Resources.Public.CreateSuccessMessage, entity.Title);
                        return RedirectToAction("Index");
                    }
                    else
                    {
                        TempData["errorMessage"] = string.Format(Resources.Public.CreateErrorMessage, entity.Title, exMessage);
                        return RedirectToAction("Index");
                    }
                }
                ViewBag.User = new SelectList(await _unitOfWork.GetRepository<TblUser>().Get(null, null, ""), nameof(TblUser.Id), nameof(TblUser.UserName));
                ViewBag.CreateUser = new SelectList(await _unitOfWork.GetRepository<TblUser>().Get(null, null, ""), nameof(TblUser.Id), nameof(TblUser.UserName));
            }
            catch (Exception ex)
            {
                // Any thrown exception leaves the user on the form with the entity as posted.
                TempData["errorMessage"] = string.Format(Resources.Public.ErrorMessage, ex.Message);
            }

            return View(entity);
        }

        // GET: UserMessage/Edit/5
        [Authorize(Roles = "311")]
        public async Task<ActionResult> Edit(int? id)
        {
            // A request without an id gets 400; an unknown id gets 404 below.
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            var tblusermessage = await _unitOfWork.GetRepository<TblUserMessage>().GetSingle(a => a.Id == id, "", "");
            if (tblusermessage == null)
            {
                return HttpNotFound();
            }
            // Fills the same user dropdowns as Create so the form can show the current User and
            // CreateUser.
            ViewBag.User = new SelectList(await _unitOfWork.GetRepository<TblUser>().Get(null, null, ""), nameof(TblUser.Id), nameof(TblUser.UserName));
            ViewBag.CreateUser = new SelectList(await _unitOfWork.GetRepository<TblUser>().Get(null, null, ""), nameof(TblUser.Id), nameof(TblUser.UserName));
            return View(tblusermessage); // نمایش صفحه 
        }

        // POST: UserMessage/Edit/5
        // برای محافظت در برابر حملات سرریز ارسالی، خواصی را که می خواهید پیوند کنید، فعال کنید. برای 
        // جزئیات بیشتر، لطفاً https://go.microsoft.com/fwlink/?LinkId=317598 را مشاهده کنید.
        [Authorize(Roles = "311")]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> Edit(
            [Bind(Include = "User,Title,Body,CreateDate,Status,Id,CreateUser")]
            TblUserMessage entity)
        {
            try
            {
                // Follows the same flow as Create: on an invalid model it refills the dropdowns
                // and shows the form again.
                if (ModelState.IsValid)
                {
                    var userId = int.Parse(User.Identity.Name);
                    // Update takes the posted entity, including the Id allowed by Bind, along with
                    // the acting user's id.
                    var (result, exMessage) = await _unitOfWork.GetRepository<TblUserMessage>().Update(entity, userId);
                    if (result)
                    {
                        TempData["successMessage"] = string.Format(Resources.Public.EditSuccessMessage, entity.Title);
                        return RedirectToAction("Index");
                    }
                    else
                    {
                        TempData["errorMessage"] = string.Format(Resources.Public.EditErrorMessage, entity.Title, exMessage);
                        return RedirectToAction("Index");
                    }
                }
                ViewBag.User = new SelectList(await _unitOfWork.GetRepository<TblUser>().Get(null, null, ""), nameof(TblUser.Id), nameof(TblUser.UserName));
                ViewBag.CreateUser = new SelectList(await _unitOfWork.GetRepository<TblUser>().Get(null, null, ""), nameof(TblUser.Id), nameof(TblUser.UserName));
            }
            catch (Exception ex)
            {
                TempData["errorMessage"] = string.Format(Resources.Public.ErrorMessage, ex.Message);
            }

            return View(entity);
        }

        // GET: UserMessage/Delete/5
        [Authorize(Roles = "311")]
        public async Task<ActionResult> Delete(int? id)
        {
            if (id == null)
            {
                // Missing id gives 400 and an unknown id gives 404, before the delete confirmation
                // page is shown.
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            var tblusermessage = await _unitOfWork.GetRepository<TblUserMessage>().GetSingle(a => a.Id == id, "", "");
            if (tblusermessage == null)
            {
                return HttpNotFound();
            }
            return View(tblusermessage); // نمایش صفحه 
        }

        // POST: UserMessage/Delete/5
        [Authorize(Roles = "311")]
        [HttpPost, ActionName("Delete")]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> DeleteConfirmed(int id)
        {
            // Reached by posting to Delete. A success redirects to Index; a failed delete or an
            // exception returns to the confirmation page for the same id with an error in
            // TempData.
            try
            {
                if (ModelState.IsValid)
                {
                    var userId = int.Parse(User.Identity.Name);
                    // Delete takes only the id and the acting user's id, and reports its result as
                    // a flag plus a message.
                    var (result, exMessage) = await _unitOfWork.GetRepository<TblUserMessage>().Delete(id, userId);
                    if (result)
                    {
                        TempData["successMessage"] = string.Format(Resources.Public.DeleteSuccessMessage);
                        return RedirectToAction("Index");
                    }
                    else
                    {
                        TempData["errorMessage"] = string.Format(Resources.Public.DeleteErrorMessage, exMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                TempData["errorMessage"] = string.Format(Resources.Public.ErrorMessage, ex.Message);
            }

            return RedirectToAction("Delete", new { id });
        }
    }
}
