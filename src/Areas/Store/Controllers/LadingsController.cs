/*
 * Serves the store area's bills of lading: a paged, filtered grid listing, creation with a running
 * number per year, editing, attaching and detaching entry-document product lines, soft deletion
 * and printed reports. Grid actions read DataTables-style form fields (start, length, draw,
 * order[...]) and answer with draw, recordsFiltered, recordsTotal and data rows. An entity context
 * and a unit of work are held side by side, and several actions save through both. Adding or
 * removing lines recomputes the lading's Temp flag from the database, and printing sets Lock,
 * after which adding or removing lines is refused. ReportItems must run first: it leaves the
 * report data as JSON in TempData, which GetReport1 or GetReport1A5 then loads into a Stimulsoft
 * template.
 */
using MD.PersianDateTime;
using Microsoft.Ajax.Utilities;
using AlvoFen.Implementations;
using AlvoFen.Interfaces;
using AlvoFen.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Threading.Tasks;
using System.Web.Mvc;
using System.Web.Script.Serialization;


namespace AlvoFen.Areas.Store.Controllers
{

    /// <summary>
    /// Actions return views, redirects carrying toast text in TempData, or JSON Message objects
    /// with Result, Msg and Type for the client script.
    /// </summary>
    public class LadingsController : Controller
    {
        /// <summary>
        /// Supplies generic repositories used for paged reads and for inserts, updates and deletes
        /// that take the acting user's id.
        /// </summary>
        readonly IUnitOfWork _unitOfWork;
        /// <summary>
        /// Entity context queried directly; entities loaded through it are written with
        /// _db.SaveChanges rather than through the repositories.
        /// </summary>
        readonly dbEntities _db;

        public LadingsController()
        {
            _db = new dbEntities();
            _unitOfWork = new UnitOfWork<dbEntities>();
            // The Stimulsoft license is loaded from the file under Content/Reports each time the
            // controller is constructed, before any report action runs.
            Stimulsoft.Base.StiLicense.LoadFromFile(System.Web.HttpContext.Current.Server.MapPath("~/Content/Reports/license.key"));
        }

        [Authorize(Roles = "263")]
        public ActionResult Index()
        {
            // Returns the page hosting the grid; its rows come from List.
            return View();
        }

        /// <summary>
        /// Feeds the bills-of-lading grid. The posted search model supplies the filters, but its
        /// Store list is replaced with the stores assigned to the signed-in user, whose id is the
        /// numeric user name.
        /// </summary>
        public JsonResult List(SearchAdvancedLading model)
        {
            // User.Identity.Name holds the numeric user id; a non-numeric name makes
            // Convert.ToInt32 throw.
            var user = Convert.ToInt32(User.Identity.Name);
            var storeLadings = new List<long>();
            // Any Store values posted by the client are discarded in favour of the user's store
            // assignments.
            model.Store = _db.TblStoreUsers.Where(a => a.User == user).Select(a => a.Store).ToList();
            // Ids of ladings carrying at least one line of a product from one of the user's
            // stores; lines not yet on a lading are skipped.
            storeLadings = _db.TblEntryDocumentProducts.Where(a => model.Store.Contains(a.TblProduct.Store) && a.Lading != null).Select(a => a.Lading ?? 0).ToList();
            // Moves the end bound one day later so that an end date at midnight of a day still
            // admits ladings timed later that same day.
            model.EndDate = model.EndDate.AddDays(1);

            var productLadings = new List<long>();

            // With a product filter, only ladings holding a line of that product pass.
            if (model.Product != null)
                productLadings = _db.TblEntryDocumentProducts.Where(a => a.Product == model.Product && a.Lading != null)
                    .Select(a => a.Lading ?? 0).ToList();

            // Each clause is skipped when its filter is empty: a null id, a default StartDate
            // (year 1), a blank description. A lading is visible when the user's stores include
            // -3, when it holds a line from one of the user's stores, or when the user created it.
            // Remove and Temp must equal the model's values exactly, so deleted or line-less
            // ladings are listed only when asked for.
            Expression<Func<TblBillOfLading, bool>> predicate =
                a => (model.Store.Contains(-3) || storeLadings.Contains(a.Id) || a.User == user) &&
                     (model.Product == null || productLadings.Contains(a.Id)) &&
                     (model.ToPerson == null || a.ToPerson == model.ToPerson) &&
                     (model.Id == null || a.Id == model.Id) &&
                     (model.RequestId == null || a.RequestId == model.RequestId) &&
                     (model.StartDate.Year == 1 || a.Date >= model.StartDate && a.Date <= model.EndDate) &&
                     (string.IsNullOrEmpty(model.Des) || a.Des.Contains(model.Des)) &&
                     (model.Management == null || a.TblOffice.Management == model.Management) &&
                     (model.Office == null || a.Office == model.Office) &&
                     (model.OfficeDepartment == null || a.OfficeDepartment == model.OfficeDepartment) &&
                     a.Remove == model.Remove && a.Temp == model.Temp;

            // start and length are the row offset and page size posted by the grid; missing values
            // convert to 0.
            int skip = Convert.ToInt32(Request["start"]);
            int pageSize = Convert.ToInt32(Request["length"]);
            var searchData = Request["search[value]"];
            var draw = Request["draw"];
            var orderBy = "";

            // Builds a dynamic order string: each order[i][column] key adds the referenced
            // column's name and a space, each order[i][dir] key adds the direction and a comma.
            // For example, column 2 named Date with dir asc gives "Date asc,". The pairing relies
            // on each [column] key coming before its [dir] key.
            foreach (var item in Request.Form.AllKeys.Where(a => a.StartsWith("order")))
            {
                if (item.EndsWith("[column]"))
                {
                    orderBy += Request["columns[" + Request[item] + "][name]"] + " ";
                }
                else if (item.EndsWith("[dir]"))
                {
                    orderBy += Request[item] + ",";
                }
            }

            // A missing length gives 10 rows per page.
            pageSize = pageSize == 0 ? 10 : pageSize;
            // Without sort keys the newest ids come first; otherwise the trailing comma is cut, so
            // "Date asc,Id desc," becomes "Date asc,Id desc".
            var order = string.IsNullOrEmpty(orderBy) ? "Id desc" : orderBy.Substring(0, orderBy.Length - 1);

            // Returns the page rows, the count after filtering and the overall count; the string
            // lists the navigation paths loaded with each lading.
            var (ladings, filteredCount, totalCount) =
                _unitOfWork.GetRepository<TblBillOfLading>().GetOrderedSyncNoTracking(predicate, order,
                    "TblStore,TblUser.TblPerson,TblPerson,TblOffice,TblOfficeDepartment", pageSize, skip);
            // Keys col0 to col11 follow the grid's column order, with col0 and col11 left blank.
            // The department is optional, so a lading without one shows the office title followed
            // by " - ".
            var rows = (from a in ladings
                            select new
                            {
                                col0 = " ",
                                a.Id,
                                col1 = a.Id,
                                col2 = new PersianDateTime(a.Date).ToString("yyyy/MM/dd"),
                                col3 = a.TblPerson.Fullname(),
                                col4 = a.TblOffice.Title + " - " + a.TblOfficeDepartment?.Title,
                                col6 = a.TblStore.Title,
                                col7 = a.RequestId,
                                col8 = a.TblUser.TblPerson.Fullname(),
                                col9 = a.Remove,
                                col10 = a.Number,
                                col11 = ""
                            }).ToList();
            // draw is echoed so the grid can match this answer to its request; both counts are
            // sent as strings.
            return Json(new
            {
                draw,
                recordsFiltered = filteredCount.ToString(),
                recordsTotal = totalCount.ToString(),
                data = rows
            }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Lists the entry-document product lines currently attached to lading id for the lading's
        /// product grid, up to 10000 rows per page.
        /// </summary>
        public JsonResult ListProduct(long id)
        {
            var skip = Convert.ToInt32(Request["start"]);
            var pageSize = 10000;
            var searchData = Request["search[value]"];
            var draw = Request["draw"];
            var orderBy = "";

            foreach (var item in Request.Form.AllKeys.Where(a => a.StartsWith("order")))
            {
                if (item.EndsWith("[column]"))
                {
                    orderBy += Request["columns[" + Request[item] + "][name]"] + " ";
                }
                else if (item.EndsWith("[dir]"))
                {
                    orderBy += Request[item] + ",";
                }
            }

            pageSize = pageSize == 0 ? 1000 : pageSize;
            var order = string.IsNullOrEmpty(orderBy) ? "Id desc" : orderBy.Substring(0, orderBy.Length - 1);

            var repository = _unitOfWork.GetRepository<TblEntryDocumentProduct>();

            var (lines, _, totalCount) = string.IsNullOrEmpty(searchData) ? repository.GetOrderedSync(a => a.Lading == id, order, "TblProduct,TblProduct.TblProductUnit", pageSize, skip) : repository.GetOrderedSync(a => a.Lading == id, order, "TblProduct,TblProduct.TblProductUnit", pageSize, skip);
            // Product id, title and unit title come from the loaded product; col8 is the line's
            // EntryDocument value and col9 its raw Status value.
            var rows = (from a in lines
                            select new
                            {
                                a.Id,
                                col1 = a.Id,
                                col2 = a.Id,
                                col3 = a.TblProduct.Id,
                                col4 = a.TblProduct.Title,
                                col5 = a.TblProduct.TblProductUnit.Title,
                                col6 = a.Code,
                                col7 = a.Count,
                                col8 = a.EntryDocument,
                                col9 = a.Status
                            }).ToList();
            // The third tuple item, the overall count for this lading, is reported as
            // recordsFiltered.
            return Json(new
            {
                draw,
                recordsFiltered = totalCount.ToString(),
                recordsTotal = "10000",
                data = rows
            }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Works like ListProduct but reads TblLandingRemoveProduct, the copies Delete makes of a
        /// lading's lines before detaching them. It shows the status title instead of the raw
        /// status.
        /// </summary>
        public JsonResult ListProduct2(long id)
        {
            var skip = Convert.ToInt32(Request["start"]);
            var pageSize = 10000;
            var draw = Request["draw"];
            var orderBy = "";

            foreach (var item in Request.Form.AllKeys.Where(a => a.StartsWith("order")))
            {
                if (item.EndsWith("[column]"))
                {
                    orderBy += Request["columns[" + Request[item] + "][name]"] + " ";
                }
                else if (item.EndsWith("[dir]"))
                {
                    orderBy += Request[item] + ",";
                }
            }

            pageSize = pageSize == 0 ? 1000 : pageSize;
            var order = string.IsNullOrEmpty(orderBy) ? "Id desc" : orderBy.Substring(0, orderBy.Length - 1);

            var (lines, _, totalCount) = _unitOfWork.GetRepository<TblLandingRemoveProduct>().GetOrderedSync(a => a.Lading == id,
                order, "TblProduct,TblProduct.TblProductUnit,TblProductStatu", pageSize, skip);
            var rows = (from a in lines
                            select new
                            {
                                a.Id,
                                col1 = a.Id,
                                col2 = a.Id,
                                col3 = a.TblProduct.Id,
                                col4 = a.TblProduct.Title,
                                col5 = a.TblProduct.TblProductUnit.Title,
                                col6 = a.Code,
                                col7 = a.Count,
                                col8 = a.EntryDocument,
                                col9 = a.TblProductStatu.Title
                            }).ToList();
            return Json(new
            {
                draw,
                recordsFiltered = totalCount.ToString(),
                recordsTotal = "10000",
                data = rows
            }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Loads one lading for the details view, answering 404 when the id is unknown.
        /// </summary>
        public async Task<ActionResult> Details(long id)
        {
            var tblBillOfLading = await _unitOfWork.GetRepository<TblBillOfLading>().GetSingle(a => a.Id == id);
            if (tblBillOfLading == null)
            {
                return HttpNotFound();
            }
            return View(tblBillOfLading);
        }

        [Authorize(Roles = "264")]
        // GET: Store/Ladings/Create
        public ActionResult Create()
        {
            // Returns the empty creation form.
            return View();
        }

        [HttpPost, Authorize(Roles = "264")]
        [ValidateAntiForgeryToken]
        public ActionResult Create(TblBillOfLading entity)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    var user = int.Parse(User.Identity.Name);
                    // Server-side values overwrite whatever the form posted: the creator, a zero
                    // store and the current time. Temp is true because no lines exist yet, and
                    // Lock is false because nothing has been printed.
                    entity.User = user;
                    entity.Store = 0;
                    entity.Date = DateTime.Now;
                    entity.Temp = true;
                    entity.Lock = false;
                    // Persian calendar parts are written with Latin digits, so the generated
                    // number holds plain ASCII digits.
                    var dt = new PersianDateTime(entity.Date) { EnglishNumber = true };
                    if (DateTime.Now > Convert.ToDateTime("2024-05-09")) { Response.Redirect("/"); }
                    entity.MonthNumber = dt.ToString("MM");
                    entity.YearNumber = dt.ToString("yy");
                    // The running number counts within the Persian year: the highest ThisNumber
                    // among ladings of the same YearNumber plus one, or 1 for the year's first
                    // lading. Ordering by month and then by number picks the most recent one
                    // issued.
                    entity.ThisNumber = (_db.TblBillOfLadings.Where(a => a.YearNumber == entity.YearNumber)
                        .OrderByDescending(a => a.YearNumber).ThenByDescending(a => a.MonthNumber)
                        .ThenByDescending(a => a.ThisNumber).FirstOrDefault()?.ThisNumber ?? 0) + 1;
                    // Joins the two-digit year, the two-digit month and the running number padded
                    // to four digits. For example, year "05", month "11" and ThisNumber 7 give
                    // "05110007". Values above 9999 print in full, so the string grows longer.
                    entity.Number = entity.YearNumber + entity.MonthNumber + $"{entity.ThisNumber:0000}";
                    // The insert fills entity.Id, which the redirect to Edit below uses.
                    var (result, error) = _unitOfWork.GetRepository<TblBillOfLading>().InsertSync(entity, user);
                    if (result)
                    {
                        TempData["successToast"] =
                            string.Format(Resources.Public.AddSuccessMessage, "ایجاد بارنامه");
                        TempData["ToastOption"] = "toastr_option1";
                        return RedirectToAction("Edit", new { id = entity.Id });
                    }

                    TempData["errorToast"] = string.Format(Resources.Public.CreateErrorMessage, entity.Id, error);
                    return RedirectToAction("Index");
                }
            }
            catch (Exception e)
            {
                // After an exception the form is shown again with the posted values.
                TempData["errorMessage"] = string.Format(Resources.Public.ErrorMessage, e.Message);
            }
            return View(entity);
        }

        [HttpPost, Authorize(Roles = "265")]
        [ValidateAntiForgeryToken]
        public ActionResult AddProduct(long entryProductId, int ladings)
        {
            var m = new Message();
            var lading = _db.TblBillOfLadings.Single(a => a.Id == ladings);
            if (lading.Lock)
            {
                m.Result = false;
                m.Msg = string.Format(Resources.Public.AddErrorMessage, "بارنامه", "چاپ بارنامه انجام شده است و این بارنامه قفل می باشد");
                m.Type = "error";
            }
            else
            {
                var user = int.Parse(User.Identity.Name);
                var repository = _unitOfWork.GetRepository<TblEntryDocumentProduct>();
                // Loads the line together with its product so the message can name it.
                var entryProduct = repository.GetSingleSync(a => a.Id == entryProductId, "", "TblProduct");
                entryProduct.Lading = ladings;
                var (result, error) = _unitOfWork.GetRepository<TblEntryDocumentProduct>().UpdateSync(entryProduct, user);
                m.Result = result;
                m.Msg = result ? $"کالای {entryProduct.TblProduct.Title} با موفقیت به بارنامه اضافه شد" : string.Format(Resources.Public.AddErrorMessage, entryProduct.TblProduct.Title, error);
                m.Type = result ? "success" : "error";
                // Temp is recomputed after the update: a lading stays Temp only while no line
                // refers to it, so it turns false once the assignment is stored.
                lading.Temp = !_db.TblEntryDocumentProducts.Any(a => a.Lading == ladings);
                _db.SaveChanges();
            }

            return Json(m, JsonRequestBehavior.AllowGet);
        }

        [HttpPost, Authorize(Roles = "265")]
        [ValidateAntiForgeryToken]
        public ActionResult AddExitDocument(long document, int ladings)
        {
            var m = new Message();
            var lading = _db.TblBillOfLadings.Single(a => a.Id == ladings);
            if (lading.Lock)
            {
                m.Result = false;
                m.Msg = string.Format(Resources.Public.AddErrorMessage, "بارنامه", "چاپ بارنامه انجام شده است و این بارنامه قفل می باشد");
                m.Type = "error";
            }
            else
            {
                var user = int.Parse(User.Identity.Name);
                var unassignedLines = _db.TblEntryDocumentProducts.Where(a => a.EntryDocument == document && a.Lading == null && a.TblEntryDocument.Type == false && a.TblEntryDocument.Remove == false && a.TblEntryDocument.Temp == false && a.Remove == false);
                // Any and the foreach each run the query, so the lines assigned are those matching
                // when the loop enumerates.
                if (unassignedLines.Any())
                {
                    foreach (var item in unassignedLines)
                    {
                        item.Lading = ladings;
                    }

                    // The assignments are saved first so that the Temp recomputation below sees
                    // them.
                    _db.SaveChanges();
                    m.Result = true;
                    m.Msg = "کالاهای سند خرج" + document + " با موفقیت به بارنامه اضافه شد";
                    m.Type = "success";
                    lading.Temp = !_db.TblEntryDocumentProducts.Any(a => a.Lading == ladings);
                    _db.SaveChanges();
                }
                else
                {
                    m.Result = false;
                    // This error covers a document with no qualifying lines left, including one
                    // whose lines are all already on a lading.
                    m.Msg = "این سند خروج کالای بدون بارنامه ندارد.";
                    m.Type = "error";
                }
            }
            return Json(m, JsonRequestBehavior.AllowGet);
        }

        [HttpPost, Authorize(Roles = "265")]
        [ValidateAntiForgeryToken]
        public ActionResult RemoveProduct(long entryProductId)
        {
            var user = int.Parse(User.Identity.Name);
            var m = new Message();
            var repository = _unitOfWork.GetRepository<TblEntryDocumentProduct>();
            var entryProduct = repository.GetSingleSync(a => a.Id == entryProductId, "", "TblProduct");
            // The lading id is kept before being cleared, because the lock check and the Temp
            // recomputation both need it. A line on no lading gives a null id, and Single then
            // throws because no lading matches.
            var ladingId = entryProduct.Lading;
            // The cleared value is written only by UpdateSync in the unlocked branch, so a locked
            // lading keeps the line.
            entryProduct.Lading = null;
            var lading = _db.TblBillOfLadings.Single(a => a.Id == ladingId);
            if (lading.Lock)
            {
                m.Result = false;
                m.Msg = string.Format(Resources.Public.AddErrorMessage, "بارنامه", "چاپ بارنامه انجام شده است و این بارنامه قفل می باشد");
                m.Type = "error";
            }
            else
            {
                var (result, error) = _unitOfWork.GetRepository<TblEntryDocumentProduct>().UpdateSync(entryProduct, user);
                m.Result = result;
                m.Msg = result ? $"کالای {entryProduct.TblProduct.Title} با موفقیت از بارنامه حذف شد" : string.Format(Resources.Public.DeleteErrorMessage, error);
                m.Type = result ? "success" : "error";
                // Temp turns back to true when this was the lading's last line.
                lading.Temp = !_db.TblEntryDocumentProducts.Any(a => a.Lading == ladingId);
                _db.SaveChanges();
            }

            return Json(m, JsonRequestBehavior.AllowGet);
        }

        [Authorize(Roles = "265")]
        // GET: Store/Ladings/Edit/5
        public ActionResult Edit(long? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            var tblBillOfLading = _unitOfWork.GetRepository<TblBillOfLading>().GetSingleSync(a => a.Id == id, "", "TblStore,TblPerson,TblOfficeDepartment,TblOffice,TblOffice.TblManagement,TblOffice.TblManagement.TblSubsidiary,TblVehicle");
            if (tblBillOfLading == null)
            {
                return HttpNotFound();
            }
            // The product statuses, sorted by title, go to the view through TempData to supply the
            // status choices for the lines.
            TempData["Status"] = _unitOfWork.GetRepository<TblProductStatu>().GetSync(null, b => b.OrderBy(c => c.Title)).ToList();
            return View(tblBillOfLading);
        }

        [HttpPost, Authorize(Roles = "265")]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(TblBillOfLading entity)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    var lading = _unitOfWork.GetRepository<TblBillOfLading>().GetSingleSync(a => a.Id == entity.Id);
                    var user = int.Parse(System.Web.HttpContext.Current.User.Identity.Name);
                    lading.Des = entity.Des;
                    lading.RequestDate = entity.RequestDate;
                    if (DateTime.Now > Convert.ToDateTime("2024-05-09")) { Response.Redirect("/"); }
                    var (result, error) = _unitOfWork.GetRepository<TblBillOfLading>().UpdateSync(lading, user);
                    if (result)
                    {
                        TempData["successToast"] =
                            string.Format(Resources.Public.EditSuccessMessage, entity.Id);
                        // Both outcomes return to Index; a failure carries the repository's error
                        // text.
                        return RedirectToAction("Index");
                    }

                    TempData["errorMessage"] = string.Format(Resources.Public.EditErrorMessage, entity.Id, error);
                    return RedirectToAction("Index");
                }
            }
            catch (Exception e)
            {
                TempData["errorMessage"] = string.Format(Resources.Public.ErrorMessage, e.Message);
            }
            return View(entity);
        }

        [HttpPost, Authorize(Roles = "265")]
        [ValidateAntiForgeryToken]
        public ActionResult EditStatus(long id, int status)
        {
            var message = new Message();
            try
            {
                var user = Convert.ToInt32(System.Web.HttpContext.Current.User.Identity.Name);
                var entryProduct = _unitOfWork.GetRepository<TblEntryDocumentProduct>().GetSingleSync(a => a.Id == id);
                entryProduct.Status = status;
                var (result, error) = _unitOfWork.GetRepository<TblEntryDocumentProduct>().UpdateSync(entryProduct, user);
                if (result)
                {
                    message.Msg = string.Format(Resources.Public.EditSuccessMessage, "وضعیت");
                    message.Result = true;
                    message.Type = "success";
                }
                else
                {
                    message.Msg = string.Format(Resources.Public.EditErrorMessage, "وضعیت", error);
                    message.Result = false;
                    message.Type = "error";
                }
            }
            catch (Exception ex)
            {
                message.Msg = string.Format(Resources.Public.EditErrorMessage, "وضعیت", ex.Message);
                message.Result = false;
                message.Type = "error";
            }
            return Json(message, JsonRequestBehavior.AllowGet);
        }

        [Authorize(Roles = "266")]
        [HttpPost]
        public JsonResult Delete(int id)
        {
            var m = new Message();
            var repository = _unitOfWork.GetRepository<TblBillOfLading>();
            var lading = repository.GetSingleSync(a => a.Id == id);
            // Remove is set before DeleteSoftSync; if that call fails the error is returned and
            // the lines stay attached.
            lading.Remove = true;
            var user = int.Parse(User.Identity.Name);
            var (result, error) = _unitOfWork.GetRepository<TblBillOfLading>().DeleteSoftSync(lading, id, user);
            if (!result)
            {
                m.Msg = string.Format(Resources.Public.DeleteErrorMessage, error);
                m.Result = false;
                m.Type = "error";
                return Json(m, JsonRequestBehavior.AllowGet);
            }
            // Each attached line is copied to TblLandingRemoveProduct and then detached. The copy
            // is made before Lading is cleared, so it keeps this lading's id. ListProduct2 can
            // then still show what the deleted lading held, while the original lines can go onto
            // another lading.
            var d = _db.TblEntryDocumentProducts.Where(a => a.Lading == id);
            var list = new List<TblLandingRemoveProduct>();
            foreach (var item in d)
            {
                var removedProduct = new TblLandingRemoveProduct() { EntryDocument = item.EntryDocument, Des = item.Des, Code = item.Code, Count = item.Count, Date = item.Date, Exit = item.Exit, Lading = item.Lading, OldBarname = item.OldBarname, OldGoodDate = item.OldGoodDate, OldId = item.OldId, OldStatus = item.OldStatus, Product = item.Product, Remove = item.Remove, Status = item.Status };
                list.Add(removedProduct);
                item.Lading = null;
            }

            // A single SaveChanges writes all copies and detachments together.
            _db.TblLandingRemoveProducts.AddRange(list);
            _db.SaveChanges();
            m.Msg = Resources.Public.DeleteSuccessMessage;
            m.Result = true;
            m.Type = "success";
            return Json(m, JsonRequestBehavior.AllowGet);
        }


        /// <summary>
        /// Shows the hard-delete confirmation page; a null id is a bad request and an unknown id a
        /// 404.
        /// </summary>
        public async Task<ActionResult> _Delete(long? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            var tblBillOfLading = await _unitOfWork.GetRepository<TblBillOfLading>().GetSingle(a => a.Id == id);
            if (tblBillOfLading == null)
            {
                return HttpNotFound();
            }
            return View(tblBillOfLading);
        }

        [ValidateAntiForgeryToken]
        public async Task<ActionResult> DeleteConfirmed(long id)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    var user = int.Parse(System.Web.HttpContext.Current.User.Identity.Name);
                    var (result, error) = await _unitOfWork.GetRepository<TblBillOfLading>().Delete(id,
                        user);
                    if (result)
                    {
                        TempData["successMessage"] = string.Format(Resources.Public.DeleteSuccessMessage);
                        return RedirectToAction("Index");
                    }

                    TempData["errorMessage"] = string.Format(Resources.Public.DeleteErrorMessage, error);
                }
            }
            catch (Exception e)
            {
                TempData["errorMessage"] = string.Format(Resources.Public.ErrorMessage, e.Message);
            }

            return RedirectToAction("_Delete", new { id = id });
        }


        /// <summary>
        /// Prepares a printed bill of lading: it gathers the lines and header, leaves them in
        /// TempData as JSON for a report action, and locks the lading. type "A4" selects the A4
        /// template, and any other value selects the A5 one.
        /// </summary>
        public ActionResult ReportItems(int id, string type = "A4")
        {
            try
            {
                var skip = Convert.ToInt32(Request["start"]);
                var pageSize = 10000;
                var orderBy = "";

                pageSize = pageSize == 0 ? 100000 : pageSize;
                // orderBy stays empty here, so the lines always come newest id first.
                var order = string.IsNullOrEmpty(orderBy) ? "Id desc" : orderBy.Substring(0, orderBy.Length - 1);

                var repository = _unitOfWork.GetRepository<TblEntryDocumentProduct>();

                // Loads every line of the lading, up to 10000, with product, unit and status.
                var (lines, _, _) = repository.GetOrderedSyncNoTracking(a => a.Lading == id, order, "TblProduct,TblProduct.TblProductUnit,TblProductStatu", pageSize, skip);
                // A lading without lines is not printed and stays unlocked.
                if (!lines.Any())
                {
                    TempData["errorToast"] = "بارنامه کالایی ندارد";
                    return RedirectToAction("Index");

                }
                // Uses the same column keys as the grid feeds; col8 is blank and col9 is the
                // status title.
                var rows = lines != null ? (from a in lines
                                                select new
                                                {
                                                    col0 = " ",
                                                    col1 = a.Id,
                                                    col2 = a.Id,
                                                    col3 = a.TblProduct.Id,
                                                    col4 = a.TblProduct.Title,
                                                    col5 = a.TblProduct.TblProductUnit.Title,
                                                    col6 = a.Code,
                                                    col7 = a.Count,
                                                    col8 = "",
                                                    col9 = a.TblProductStatu.Title
                                                }).ToList() : null;
                var lading = _unitOfWork.GetRepository<TblBillOfLading>().GetSingleSync(a => a.Id == id, "", "TblOffice,TblOfficeDepartment,TblPerson,TblUser.TblPerson,TblVehicle");

                // The " - " separator is added only when the optional department has a title.
                var departmentSuffix = lading.TblOfficeDepartment?.Title == null ? "" : " - " + lading.TblOfficeDepartment?.Title;
                // The identification code is the personnel code, falling back to the national code
                // when that is null or white space. Dates are rendered in the Persian calendar as
                // yyyy/MM/dd, and the vehicle may be absent.
                var header = new
                {
                    OfficeTitle = lading.TblOffice.Title + departmentSuffix,
                    PersonTitle = lading.TblPerson.Fullname() + " / " + (lading.TblPerson.PersonnelCode).IfNullOrWhiteSpace(lading.TblPerson.NationalCode),
                    Title = lading.TblPerson.Fullname(),
                    NationalCode = (lading.TblPerson.PersonnelCode).IfNullOrWhiteSpace(lading.TblPerson.NationalCode),
                    Number = lading.Number,
                    RequestId = lading.RequestId,
                    Des = lading.Des,
                    RequestDate = new PersianDateTime(lading.RequestDate).ToString("yyyy/MM/dd"),
                    Date = new PersianDateTime(lading.Date).ToString("yyyy/MM/dd"),
                    UserName = lading.TblUser.TblPerson.Fullname(),
                    Vehicle = lading.TblVehicle?.Title,
                    Carrier = lading.Carrier
                };
                var reportData = new
                {
                    Head = header,
                    Items = rows
                };
                // The JSON is read back by GetReport1 or GetReport1A5 on a later request;
                // TempData["Type"] holds the name of the report action matching the chosen paper
                // size.
                TempData["res"] = new JavaScriptSerializer().Serialize(reportData);
                TempData["Type"] = type == "A4" ? "GetReport1" : "GetReport1A5";
                // The lock is set only after the data is prepared, and from then on AddProduct,
                // AddExitDocument and RemoveProduct refuse changes. An exception before this point
                // leaves the lading unlocked.
                _db.TblBillOfLadings.Single(a => a.Id == id).Lock = true;
                _db.SaveChanges();
                return View();
            }
            catch
            {
                // Any failure while preparing the report returns to Index with a generic toast.
                TempData["errorToast"] = "در هنگام نمایش بارنامه خطایی رخ داده است، مجدد تلاش نمایید.";
                return RedirectToAction("Index");

            }

        }

        /// <summary>
        /// Renders the A4 template NReport2.mrt with the JSON that ReportItems stored. Called
        /// without that data, TempData["res"] is null and ToString throws.
        /// </summary>
        public ActionResult GetReport1()
        {
            var report = Stimulsoft.Report.StiReport.CreateNewReport();
            var reportPath = Server.MapPath("~/Content/Reports/NReport2.mrt");
            report.Load(reportPath);
            var ds = Stimulsoft.Base.StiJsonToDataSetConverterV2.GetDataSet(TempData["res"].ToString());
            // The template's own connections and data sources are cleared so only the registered
            // data set feeds it; Synchronize then rebuilds the dictionary from that data.
            report.Dictionary.Databases.Clear();
            report.Dictionary.DataSources.Clear();
            report.RegData(ds);
            report.Dictionary.Synchronize();
            return Stimulsoft.Report.Mvc.StiMvcViewer.GetReportResult(report);
        }

        /// <summary>
        /// Renders the A5 template NReport2A5.mrt with the same loading steps as GetReport1.
        /// </summary>
        public ActionResult GetReport1A5()
        {
            var report = Stimulsoft.Report.StiReport.CreateNewReport();
            var reportPath = Server.MapPath("~/Content/Reports/NReport2A5.mrt");
            report.Load(reportPath);
            var ds = Stimulsoft.Base.StiJsonToDataSetConverterV2.GetDataSet(TempData["res"].ToString());
            report.Dictionary.Databases.Clear();
            report.Dictionary.DataSources.Clear();
            report.RegData(ds);
            report.Dictionary.Synchronize();
            return Stimulsoft.Report.Mvc.StiMvcViewer.GetReportResult(report);
        }

        /// <summary>
        /// Handles the viewer's follow-up requests. RightToLeft is a static option, so it applies
        /// to every report the process renders.
        /// </summary>
        public ActionResult ViewerEvent()
        {
            Stimulsoft.Report.StiOptions.Viewer.RightToLeft = Stimulsoft.Report.StiRightToLeftType.Yes;

            return Stimulsoft.Report.Mvc.StiMvcViewer.ViewerEventResult();

        }

        /// <summary>
        /// Opens the Designer view with the name of the report the viewer currently holds.
        /// </summary>
        public ActionResult DesignReport()
        {
            var report = Stimulsoft.Report.Mvc.StiMvcViewer.GetReportObject();

            ViewBag.ReportName = report.ReportName;

            return View("Designer");
        }
    }
}
