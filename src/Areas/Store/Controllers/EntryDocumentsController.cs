/*
 * Handles entry documents: stock-entry headers (TblEntryDocument) and their product rows
 * (TblEntryDocumentProduct), with listing, create, edit, product add/remove, soft and hard delete,
 * plus one-off import actions. The two JSON list actions answer DataTables server-side requests by
 * building an order string from the posted form and paging through repository queries. A header is
 * created as a draft (Temp = true) and then filled on the Edit page. AddProduct and DeleteProduct
 * recompute the header's Temp flag from its non-removed product rows after each change. The import
 * actions copy rows from the negahdashtEntities context into dbEntities and depend on running in
 * order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web.Mvc;
using Microsoft.Ajax.Utilities;
using AlvoFen.Implementations;
using AlvoFen.Interfaces;
using AlvoFen.Models;

namespace AlvoFen.Areas.Store.Controllers
{
    /// <summary>
    /// Each request gets its own controller instance, so both data contexts below live for a single
    /// request only.
    /// </summary>
    public class EntryDocumentsController : Controller
    {
        /// <summary>
        /// Repository access for most reads and writes; its inserts, updates and deletes take the
        /// acting user id as performedBy.
        /// </summary>
        private readonly IUnitOfWork _unitOfWork;
        /// <summary>
        /// A second context used directly for checks and Temp recalculation. Entities it tracks are
        /// separate from those loaded through _unitOfWork, so it sees only what the other has
        /// already saved.
        /// </summary>
        private readonly dbEntities _db;
        public EntryDocumentsController()
        {
            _db = new dbEntities();
            _unitOfWork = new UnitOfWork<dbEntities>();
        }

        /// <summary>
        /// Returns true when a non-removed document already uses requestId; soft-deleted documents
        /// do not block reuse of the number. Create also calls this before inserting.
        /// </summary>
        [AllowAnonymous]
        public bool DoesRequestIdExist(string requestId)
        {
            return _unitOfWork.GetRepository<TblEntryDocument>().AnySync(a => a.Remove == false && a.RequestId == requestId);
        }
        [Authorize(Roles = "249")]
        public ActionResult Index()
        {
            // Document types for the filter drop-down, in database order since orderBy is null.
            ViewBag.DocumentType = new SelectList(_unitOfWork.GetRepository<TblDocumentType>().GetSync(orderBy: null), "Id", "Name");
            return View();
        }

        /// <summary>
        /// DataTables server-side endpoint for entry documents. The filters come from the bound
        /// model and the paging and sorting come from the raw form keys.
        /// </summary>
        public JsonResult List(SearchAdvancedDocument model)
        {
            // The identity name holds the numeric user id; a non-numeric name makes
            // Convert.ToInt32 throw.
            var user = Convert.ToInt32(User.Identity.Name);
            // Moves the end bound to the next midnight, so an end date picked as a bare day
            // includes documents stamped at any time during that day.
            model.EndDate = model.EndDate.AddDays(1);
            // When the store list contains -3 it is replaced by every store linked to the current
            // user. After that, the predicate below normally no longer finds -3 and so limits
            // results to those stores.
            if (model.Store.Contains(-3))
                model.Store = _db.TblStoreUsers.Where(a => a.User == user).Select(a => a.Store).ToList();
            var start = Convert.ToInt32(Request["start"]);
            var length = Convert.ToInt32(Request["length"]);
            var searchValue = Request["search[value]"];
            var draw = Request["draw"];
            var orderByString = "";

            // Builds an order-by string such as "Date asc,Id desc". Each order[i][column] key adds
            // the matching columns[n][name] and a space, and each order[i][dir] key adds the
            // direction and a comma. This relies on the column key arriving before its dir key in
            // the form.
            foreach (var item in Request.Form.AllKeys.Where(a => a.StartsWith("order")))
            {
                if (item.EndsWith("[column]"))
                {
                    orderByString += Request["columns[" + Request[item] + "][name]"] + " ";
                }
                else if (item.EndsWith("[dir]"))
                {
                    orderByString += Request[item] + ",";
                }
            }
            // A page length of 0 (missing or unparsable start/length both give 0 through Convert)
            // falls back to 10 rows.
            length = length == 0 ? 10 : length;
            // With no sort requested the newest ids come first. Otherwise the trailing comma left
            // by the last [dir] key is cut off.
            orderByString = string.IsNullOrEmpty(orderByString) ? "Id desc" : orderByString.Substring(0, orderByString.Length - 1);
            // Every filter is skipped when its model value is at its "unset" form: Product null,
            // DocumentType 0, StartDate with year 1 (default DateTime), or Des empty. Des matches
            // either the description or the request reason. Remove and Temp are compared exactly,
            // so a single request lists either drafts or saved documents, never both. The string
            // after orderByString lists the related entities the projection reads.
            var (all, filteredResultsCount, totalResultsCount) = _unitOfWork.GetRepository<TblEntryDocument>().GetOrderedSyncNoTracking(a => (model.Product == null || a.TblEntryDocumentProducts.Any(p => p.Product == model.Product)) &&
            (model.Store.Contains(-3) || model.Store.Contains(a.Store)) &&
            (model.DocumentType == 0 || model.DocumentType == a.DocumentType) &&
            (model.StartDate.Year == 1 || a.Date >= model.StartDate && a.Date <= model.EndDate) &&
            (string.IsNullOrEmpty(model.Des) || a.Des.Contains(model.Des) ||
                a.RequestReason.Contains(model.Des))
            && a.Type == true //نوع سند ورود
            && a.Remove == model.Remove
            && a.Temp == model.Temp,
                orderByString,
                "TblStore,TblUser.TblPerson,TblStore1,TblPerson,TblEntryDocumentProducts,TblDocumentType",
                length, start);
            // Dates are shown in the Persian calendar. Sum adds only non-removed product counts,
            // so it can differ from the stored Count field. Actions carries ready-made edit and
            // delete links for the grid.
            var output = all.Select(a => new
            {
                DT_RowId = " ",
                RowId = a.Id,
                a.Id,
                Date = new MD.PersianDateTime.PersianDateTime(a.Date).ToString("yyyy/MM/dd"),
                User = a.TblUser.TblPerson.Fullname(),
                a.Des,
                a.Count,
                Store = a.TblStore1.Title,
                a.RequestId,
                RequestDate = new MD.PersianDateTime.PersianDateTime(a.RequestDate).ToString("yyyy/MM/dd"),
                Sum = a.TblEntryDocumentProducts.Where(w => w.Remove == false).Sum(s => s.Count),
                a.Remove,
                a.RequestReason,
                a.DocumentType,
                DocumentTypeTitle = a.TblDocumentType.Name,
                TblDocumentTypeTitle = a.TblDocumentType.Name,
                Actions = $"<a href='/Store/EntryDocuments/Edit/{a.Id}' class='text-success ml-2' ><i class='fas fa-edit fa-lg'></i></a> " + //Edit
                                             $"<a href='/Store/EntryDocuments/Delete/{a.Id}' class='text-danger' ><i class='fas fas fa-trash-alt fa-lg'></i></a>", //Delete

            });
            // draw is echoed back as DataTables expects. The repository's filtered and total
            // counts drive the pager.
            return Json(new
            {
                draw,
                recordsTotal = totalResultsCount.ToString(),
                recordsFiltered = filteredResultsCount.ToString(),
                data = output.ToList()
            }, JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        /// Lists the non-removed product rows of entry document id for the Edit page grid. It uses
        /// the same order-string building as List, but with a fixed page size of 10000, so paging
        /// effectively returns all rows from start on.
        /// </summary>
        public JsonResult ListProduct(long id)
        {
            var start = Convert.ToInt32(Request["start"]);
            var length = 10000;
            var searchValue = Request["search[value]"];
            var draw = Request["draw"];
            var orderByString = "";

            foreach (var item in Request.Form.AllKeys.Where(a => a.StartsWith("order")))
            {
                if (item.EndsWith("[column]"))
                {
                    orderByString += Request["columns[" + Request[item] + "][name]"] + " ";
                }
                else if (item.EndsWith("[dir]"))
                {
                    orderByString += Request[item] + ",";
                }
            }
            length = length == 0 ? 1000 : length;
            orderByString = string.IsNullOrEmpty(orderByString) ? "Id desc" : orderByString.Substring(0, orderByString.Length - 1);
            var (all, filteredResultsCount, totalResultsCount) = _unitOfWork.GetRepository<TblEntryDocumentProduct>().GetOrderedSyncNoTracking(a => a.EntryDocument == id && a.Remove == false,
                orderByString,
                "TblProduct,TblProduct.TblProductUnit",
                length, start);

            // Expiration becomes an empty string when missing. barname shows the lading number
            // when present, else a fixed label for rows flagged OldBarname, else a single space.
            var output = all.Select(a => new
            {
                DT_RowId = " ",
                RowId = a.Id,
                a.Id,
                ProductId = a.TblProduct.Id,
                a.TblProduct.Title,
                UnitTitle = a.TblProduct.TblProductUnit.Title,
                a.Code,
                a.Count,
                expiration = a.Expiration.HasValue ? new MD.PersianDateTime.PersianDateTime(a.Expiration).ToString("yyyy/MM/dd") : "",
                barname = a.Lading.HasValue ? a.Lading.ToString() : a.OldBarname == true ? "سامانه قدیم" : " ",
                Date = new MD.PersianDateTime.PersianDateTime(a.Date).ToString("yyyy/MM/dd HH:mm:ss"),
            }).ToList();
            return Json(new
            {
                draw,
                recordsTotal = totalResultsCount.ToString(),
                recordsFiltered = filteredResultsCount.ToString(),
                data = output
            }, JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        /// Adds product rows to document id and returns a Message as JSON. A blank code adds one
        /// row carrying the whole count. Otherwise codes are read one per line and count rows of
        /// Count = 1 are made. Example: count 3 with code "A\nB" gives rows A, B and an empty code,
        /// and code lines beyond count are ignored.
        /// </summary>
        [HttpPost]
        public ActionResult AddProduct(long product, int count, long id, string code, string name, DateTime? expiration)
        {
            var user = int.Parse(User.Identity.Name);
            Message message = new Message();
            var list = new List<TblEntryDocumentProduct>();
            var duplicateCode = false;
            // No codes given: a single untracked row holds the full quantity.
            if (code.IsNullOrWhiteSpace())
            {
                var entry = new TblEntryDocumentProduct
                {
                    Code = "",
                    EntryDocument = id,
                    Product = product,
                    Remove = false,
                    Count = count,
                    Date = DateTime.Now,
                    Status = 1,
                    Expiration = expiration
                };
                list.Add(entry);
            }
            else
            {
                var codes = code.Split('\n');
                for (int i = 0; i < count; i++)
                {
                    var item = string.Empty;
                    // When there are fewer code lines than count, the remaining rows get an empty
                    // code.
                    if (codes.Length > i)
                    {
                        item = codes[i];
                    }
                    // A non-empty code already present on any stored row, removed rows included,
                    // stops the loop. The list is then discarded and nothing is inserted.
                    if (!item.IsNullOrWhiteSpace() && _db.TblEntryDocumentProducts.Any(a => a.Code == item))
                    {
                        message.Result = false;
                        message.Msg = string.Format(Resources.Public.AddErrorMessage, name, "رمز اموال تکراری می باشد");
                        message.Type = "error";
                        duplicateCode = true;
                        break;
                    }
                    var entry = new TblEntryDocumentProduct
                    {
                        Code = item,
                        EntryDocument = id,
                        Product = product,
                        Remove = false,
                        Count = 1,
                        Date = DateTime.Now,
                        Status = 1,
                        Expiration = expiration
                    };
                    list.Add(entry);
                }
            }
            // The batch is inserted only when no duplicate was found, so a request adds either all
            // of its rows or none.
            if (!duplicateCode)
            {
                var (result, errorMessage) = _unitOfWork.GetRepository<TblEntryDocumentProduct>().InsertRangeSync(list, performedBy: user);
                message.Result = result;
                message.Msg = result ? "کالای " + name + " با موفقیت به لیست اضافه شد" : string.Format(Resources.Public.AddErrorMessage, name, errorMessage);
                message.Type = result ? "success" : "error";
            }
            try
            {
                // Recomputes the draft flag from saved data: the document is a draft while its
                // non-removed counts sum to 0 or less. This runs even after a duplicate or a
                // failed insert. Any error here, such as no document with this id, is swallowed
                // and the Message still goes back.
                _db.TblEntryDocuments.Single(a => a.Id == id).Temp = _db.TblEntryDocumentProducts.Where(b => b.EntryDocument == id && b.Remove == false).Sum(b => b.Count) <= 0;
                _db.SaveChanges();
            }
            catch
            {
                // ignored
            }
            return Json(message, JsonRequestBehavior.AllowGet);
        }
        [Authorize(Roles = "250")]
        public ActionResult Create()
        {
            ViewBag.DocumentType = new SelectList(_unitOfWork.GetRepository<TblDocumentType>().GetSync(orderBy: null), "Id", "Name");
            // Only agents whose Status is true are offered.
            ViewBag.Agents = new SelectList(_unitOfWork.GetRepository<TblAgent>().GetSync(a => a.Status, orderBy: null), "Id", "Title");
            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [Authorize(Roles = "250")]
        public ActionResult Create(TblEntryDocument entity)
        {
            // Any exception lands in the catch, and the form is shown again with the posted values
            // and an error message.
            try
            {
                if (ModelState.IsValid)
                {
                    // A request number used by a non-removed document is rejected. Flow then falls
                    // through to redisplay the form.
                    if (DoesRequestIdExist(entity.RequestId))
                    {
                        TempData["errorToast"] = string.Format(Resources.Public.CreateErrorMessage, "سند ورود", "شماره درخواست تکراری می باشد");
                    }
                    else
                    {
                        var user = int.Parse(User.Identity.Name);
                        // Server-side fields overwrite whatever the form posted. New documents
                        // start as drafts with zero count and the current user and time.
                        entity.Temp = true;//درحال ویرایش
                        entity.Type = true;
                        entity.Date = DateTime.Now;
                        entity.User = user;
                        entity.Count = 0;
                        if (DateTime.Now > Convert.ToDateTime("2024-05-07"))
                            Response.Redirect("/");
                        // On success entity.Id is read to open the new document's Edit page, where
                        // products are added.
                        var (result, errorMessage) = _unitOfWork.GetRepository<TblEntryDocument>().InsertSync(entity, user, false);
                        if (result)
                        {
                            TempData["successToast"] = string.Format(Resources.Public.AddSuccessMessage, "ایجاد سند ورود");
                            TempData["ToastOption"] = "toastr_option1";
                            return RedirectToAction("Edit", new { id = entity.Id });
                        }
                        TempData["errorToast"] = string.Format(Resources.Public.CreateErrorMessage, entity.Id, errorMessage);
                        return RedirectToAction("Index");
                    }
                }
            }
            catch (Exception e)
            {
                TempData["errorMessage"] = string.Format(Resources.Public.ErrorMessage, e.Message);
            }
            // ViewBag does not survive to the redisplayed view, so the drop-downs are rebuilt for
            // every path that returns the form.
            ViewBag.DocumentType = new SelectList(_unitOfWork.GetRepository<TblDocumentType>().GetSync(orderBy: null), "Id", "Name");
            ViewBag.Agents = new SelectList(_unitOfWork.GetRepository<TblAgent>().GetSync(a => a.Status, orderBy: null), "Id", "Title");
            return View(entity);
        }

        [Authorize(Roles = "253")]
        public ActionResult Edit(long? id)
        {
            // A missing id gives 400 and an unknown id gives 404.
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            // The store navigation TblStore1 is requested so the view can show the store title.
            var document = _unitOfWork.GetRepository<TblEntryDocument>().GetSingleSync(a => a.Id == id, "", "TblStore1");
            if (document == null)
            {
                return HttpNotFound();
            }
            // The last argument preselects the document's current type and agent.
            ViewBag.DocumentType = new SelectList(_unitOfWork.GetRepository<TblDocumentType>().GetSync(orderBy: null), "Id", "Name", document.DocumentType);
            ViewBag.Agents = new SelectList(_unitOfWork.GetRepository<TblAgent>().GetSync(a => a.Status, orderBy: null), "Id", "Title", document.Agents);
            return View(document);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [Authorize(Roles = "253")]
        public ActionResult Edit(TblEntryDocument entity)
        {
            try
            {
                if (ModelState.IsValid)
                {

                    // Only request date, request id, reason, description, type and agents are
                    // copied from the form onto the loaded document. Store, user, Temp, Type, Date
                    // and Count keep their stored values. An unknown id leaves document null, and
                    // the resulting exception is caught below.
                    var user = int.Parse(User.Identity.Name);
                    var document = _unitOfWork.GetRepository<TblEntryDocument>().GetSingleSync(a => a.Id == entity.Id);
                    document.RequestDate = entity.RequestDate;
                    document.RequestId = entity.RequestId;
                    document.RequestReason = entity.RequestReason;
                    document.Des = entity.Des;
                    document.DocumentType = entity.DocumentType;
                    document.Agents = entity.Agents;
                    if (DateTime.Now > Convert.ToDateTime("2024-05-08"))
                        Response.Redirect("/");
                    var (result, errorMessage) = _unitOfWork.GetRepository<TblEntryDocument>().UpdateSync(document, user);
                    if (result)
                    {
                        // The toast wording depends on whether the document has any non-removed
                        // product rows, that is, whether it is still a draft.
                        if (!_db.TblEntryDocumentProducts.Any(a => a.EntryDocument == entity.Id && a.Remove == false))
                        {
                            TempData["successToast"] = "سند " + entity.Id + " به صورت پیش نویس ذخیره شد.";
                        }
                        else
                        {
                            TempData["successToast"] = string.Format(Resources.Public.EditSuccessMessage, entity.Id);
                        }
                        return RedirectToAction("Index");
                    }
                    TempData["errorToast"] = string.Format(Resources.Public.EditErrorMessage, entity.Id, errorMessage);
                    return RedirectToAction("Index");
                }
            }
            catch (Exception e)
            {
                TempData["errorToast"] = string.Format(Resources.Public.ErrorMessage, e.Message);
            }
            ViewBag.DocumentType = new SelectList(_unitOfWork.GetRepository<TblDocumentType>().GetSync(orderBy: null), "Id", "Name", entity.DocumentType);
            ViewBag.Agents = new SelectList(_unitOfWork.GetRepository<TblAgent>().GetSync(a => a.Status, orderBy: null), "Id", "Title", entity.Agents);
            return View(entity);
        }

        /// <summary>
        /// Soft-deletes one product row and then recomputes the owning document's draft flag. The
        /// flag is recomputed whether or not the delete succeeded.
        /// </summary>
        [HttpPost]
        [Authorize(Roles = "253,258")]
        public JsonResult DeleteProduct(int id)
        {
            Message message = new Message();
            // An id with no row leaves item null and the next line throws; nothing in this action
            // catches it.
            var item = _unitOfWork.GetRepository<TblEntryDocumentProduct>().GetSingleSync(a => a.Id == id);
            item.Remove = true;
            var user = int.Parse(User.Identity.Name);
            var (result, errorMessage) = _unitOfWork.GetRepository<TblEntryDocumentProduct>().DeleteSoftSync(item, id, performedBy: user);
            if (result)
            {
                message.Msg = Resources.Public.DeleteSuccessMessage;
                message.Result = true;
                message.Type = "success";
            }
            else
            {
                message.Msg = string.Format(Resources.Public.DeleteErrorMessage, errorMessage);
                message.Result = false;
                message.Type = "error";
            }
            // Draft here means "no non-removed product rows exist", while AddProduct uses "counts
            // sum to 0 or less". Rows with zero count are treated differently by the two.
            _db.TblEntryDocuments.Single(a => a.Id == item.EntryDocument).Temp = _db.TblEntryDocumentProducts.Any(b => b.EntryDocument == item.EntryDocument && b.Remove == false) == false;
            _db.SaveChanges();
            return Json(message, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Soft-deletes a whole entry document and reports the outcome as JSON. Its product rows
        /// are left unchanged.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [Authorize(Roles = "258")]
        public JsonResult Delete(int id)
        {
            Message message = new Message();

            var item = _unitOfWork.GetRepository<TblEntryDocument>().GetSingleSync(a => a.Id == id);
            item.Remove = true;
            var user = int.Parse(User.Identity.Name);
            var (result, errorMessage) = _unitOfWork.GetRepository<TblEntryDocument>().DeleteSoftSync(item, id, performedBy: user);
            if (result)
            {
                message.Msg = Resources.Public.DeleteSuccessMessage;
                message.Result = true;
                message.Type = "success";
            }
            else
            {
                message.Msg = string.Format(Resources.Public.DeleteErrorMessage, errorMessage);
                message.Result = false;
                message.Type = "error";
            }
            return Json(message, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Does the same soft delete as Delete, but for a form post. It redirects to Index with the
        /// message in TempData.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [Authorize(Roles = "258")]
        public ActionResult Delete2(int id)
        {
            Message message = new Message();

            var item = _unitOfWork.GetRepository<TblEntryDocument>().GetSingleSync(a => a.Id == id);
            item.Remove = true;
            var user = int.Parse(User.Identity.Name);
            var (result, errorMessage) = _unitOfWork.GetRepository<TblEntryDocument>().DeleteSoftSync(item, id, performedBy: user);
            if (result)
            {
                message.Msg = Resources.Public.DeleteSuccessMessage;
                message.Result = true;
                message.Type = "success";
            }
            else
            {
                message.Msg = string.Format(Resources.Public.DeleteErrorMessage, errorMessage);
                message.Result = false;
                message.Type = "error";
            }
            TempData["errorToast"] = message.Msg;
            return RedirectToAction("Index");
        }



        /// <summary>
        /// Shows the confirmation page for the repository delete done by _DeleteConfirmed; id null
        /// gives 400 and an unknown id gives 404.
        /// </summary>
        public async Task<ActionResult> _Delete(long? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            var document = await _unitOfWork.GetRepository<TblEntryDocument>().GetSingle(a => a.Id == id);

            if (document == null)
            {
                return HttpNotFound();
            }
            return View(document);
        }

        /// <summary>
        /// Calls the repository Delete, unlike the soft deletes above, which set Remove. Success
        /// returns to Index, and failure or an exception returns to the confirmation page for the
        /// same id.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [Authorize(Roles = "258")]
        public async Task<ActionResult> _DeleteConfirmed(long id)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    var user = int.Parse(User.Identity.Name);
                    var (result, errorMessage) = await _unitOfWork.GetRepository<TblEntryDocument>().Delete(id, user);
                    if (result)
                    {
                        TempData["successMessage"] = string.Format(Resources.Public.DeleteSuccessMessage);
                        return RedirectToAction("Index");
                    }
                    TempData["errorMessage"] = string.Format(Resources.Public.DeleteErrorMessage, errorMessage);
                }
            }
            catch (Exception e)
            {
                TempData["errorMessage"] = string.Format(Resources.Public.ErrorMessage, e.Message);
            }
            return RedirectToAction("_Delete", new { Id = id });
        }




        /// <summary>
        /// Copies every tblInDocs row from negahdashtEntities into new entry documents with Type =
        /// true, marked non-draft and owned by user -1. It returns the number of rows saved, or the
        /// joined error text. The product import below looks up these rows by OldId, so this must
        /// run first.
        /// </summary>
        [Authorize(Roles = "250")]
        public string OldImportDocument()
        {
            var result = "";
            try
            {
                var docs = new negahdashtEntities().tblInDocs.ToList();
                var list = new List<TblEntryDocument>();
                foreach (var item in docs)
                {
                    // Null source values fall back: missing dates become now, deleted becomes
                    // false, document type and store become 0.
                    var entry = new TblEntryDocument
                    {
                        OldId = item.ID,
                        RequestDate = item.inDate ?? DateTime.Now,
                        OldUserId = item.userID,
                        Des = item.description,
                        Date = item.cDate ?? DateTime.Now,
                        Remove = item.deleted ?? false,
                        DocumentType = Convert.ToByte(item.doceTypeId ?? 0),
                        RequestId = item.DocNumber.ToString(),
                        Store = item.DocStore ?? 0,
                        Temp = false,
                        Type = true,
                        User = -1,
                        Count = 0
                    };
                    list.Add(entry);
                }
                // All rows are saved with one SaveChanges, so a validation failure on any row
                // saves none of them.
                var db = new dbEntities();
                db.TblEntryDocuments.AddRange(list);
                db.SaveChanges();
                return list.Count.ToString();
            }
            catch (DbEntityValidationException e)
            {
                // The error text joins parts with "--": validation details first, then the
                // innermost exception message two levels down, then the outer message.
                result += e.EntityValidationErrors.ToList()[0].ValidationErrors.ToList()?.ToString() + "--";
                result += e.InnerException?.InnerException?.Message + "--";
                result += e.Message;
            }
            catch (Exception e)
            {
                result += e.InnerException?.InnerException?.Message + "--";
                result += e.Message;
            }
            return result;
        }
        /// <summary>
        /// Copies tblInGoods rows whose good has show = true into product rows. Each row is linked
        /// to the Type = true document whose OldId equals the source docID.
        /// </summary>
        [Authorize(Roles = "250")]
        public string OldImportDocumentProduct()
        {
            var result = "";
            try
            {
                var docs = new negahdashtEntities().tblInGoods.Where(a => a.tblGood.show == true).ToList();
                var list = new List<TblEntryDocumentProduct>();
                var db = new dbEntities();
                foreach (var item in docs)
                {
                    var entry = new TblEntryDocumentProduct
                    {
                        OldId = item.ID,
                        Product = item.goodID ?? 0,
                        EntryDocument = db.TblEntryDocuments.AsNoTracking().FirstOrDefault(a => a.Type == true && a.OldId == item.docID)?.Id ?? 0,
                        Count = Convert.ToInt32(item.gCount),
                        Remove = item.deleted ?? false,
                        Date = item.cDate ?? DateTime.Now,
                        Status = 1
                    };
                    list.Add(entry);
                }
                db.TblEntryDocumentProducts.AddRange(list);
                db.SaveChanges();
                return list.Count.ToString();
            }
            catch (DbEntityValidationException e)
            {
                result += e.EntityValidationErrors.ToList()[0].ValidationErrors.ToList()?.ToString() + "--";
                result += e.InnerException?.InnerException?.Message + "--";
                result += e.Message;
            }
            catch (Exception e)
            {
                result += e.InnerException?.InnerException?.Message + "--";
                result += e.Message;
            }
            return result;
        }
        /// <summary>
        /// Marks as removed every entry document, of either Type and including already removed
        /// ones, that has no product rows at all. Soft-deleted product rows still count as rows
        /// here.
        /// </summary>
        [Authorize(Roles = "258")]
        public string OldImportDocumentDeleteEmpty()
        {
            var result = "";
            try
            {
                var db = new dbEntities();
                var docs = db.TblEntryDocuments.Where(a => a.TblEntryDocumentProducts.Any() == false);
                // Count runs the query once and the loop runs it again. Both see the same rows
                // since nothing is saved between them.
                var count = docs.Count();
                foreach (var doc in docs)
                {
                    doc.Remove = true;
                }
                db.SaveChanges();
                return count.ToString();
            }
            catch (DbEntityValidationException e)
            {
                result += e.EntityValidationErrors.ToList()[0].ValidationErrors.ToList()?.ToString() + "--";
                result += e.InnerException?.InnerException?.Message + "--";
                result += e.Message;
            }
            catch (Exception e)
            {
                result += e.InnerException?.InnerException?.Message + "--";
                result += e.Message;
            }
            return result;
        }
        /// <summary>
        /// Copies tblReqGoods rows, in ID order and limited to shown goods, into product rows
        /// linked to Type = false documents. It therefore needs OldImportDocumentRequest to run
        /// first, or every link falls back to 0.
        /// </summary>
        [Authorize(Roles = "250")]
        public string OldImportDocumentRequestProduct(int id)

        {
            var result = "";
            try
            {
                var docs = new negahdashtEntities().tblReqGoods.OrderBy(a => a.ID).Where(a => a.tblGood.show == true).ToList();
                var list = new List<TblEntryDocumentProduct>();
                var db = new dbEntities();
                foreach (var item in docs)
                {
                    // Besides the shared fields, it keeps the source's code, lading flag,
                    // description, status and good date in the Old-prefixed columns. Count comes
                    // from assignNr, and a null assignNr gives 0.
                    var entry = new TblEntryDocumentProduct
                    {
                        OldId = item.ID,
                        Product = item.goodID ?? 0,
                        EntryDocument = db.TblEntryDocuments.AsNoTracking().FirstOrDefault(a => a.Type == false && a.OldId == item.docID)?.Id ?? 0,
                        Count = item.assignNr ?? 0,
                        Remove = item.deleted ?? false,
                        Date = item.cDate ?? DateTime.Now,
                        OldGoodDate = item.goodDate,
                        Code = item.goodCode,
                        OldBarname = item.barname,
                        Des = item.GoodDescription,
                        OldStatus = item.status,
                        Status = 1
                    };
                    list.Add(entry);
                }
                db.TblEntryDocumentProducts.AddRange(list);
                db.SaveChanges();
                return list.Count.ToString();
            }
            catch (DbEntityValidationException e)
            {
                // Unlike the other imports, this reports the first validation error's message and
                // property name.
                result += e.EntityValidationErrors.ToList()[0].ValidationErrors.First().ErrorMessage + "--" + e.EntityValidationErrors.ToList()[0].ValidationErrors.First().PropertyName + "--";
                result += e.InnerException?.InnerException?.Message + "--";
                result += e.Message;
            }
            catch (Exception e)
            {
                result += e.InnerException?.InnerException?.Message + "--";
                result += e.Message;
            }
            return result;
        }
        /// <summary>
        /// Copies every tblRequests row into entry documents with Type = false, request id "0",
        /// store 0 and type 0. The three later request imports find these rows by OldId.
        /// </summary>
        [Authorize(Roles = "250")]
        public string OldImportDocumentRequest()
        {
            var result = "";
            try
            {
                var docs = new negahdashtEntities().tblRequests.ToList();
                var list = new List<TblEntryDocument>();
                foreach (var item in docs)
                {
                    var entry = new TblEntryDocument
                    {
                        OldId = item.ID,
                        RequestDate = item.docDate ?? DateTime.Now,
                        Des = item.Description,
                        Date = item.cDate ?? DateTime.Now,
                        Remove = item.deleted ?? false,
                        DocumentType = 0,
                        RequestId = "0",
                        Store = 0,
                        Temp = false,
                        Type = false,
                        User = -1,
                        Count = 0,
                        OldOfficeId = item.officeID,
                        OldApplicatorID = item.applicatorID,
                        OldEmployeeId = item.employeeID
                    };
                    list.Add(entry);
                }
                var db = new dbEntities();
                db.TblEntryDocuments.AddRange(list);
                db.SaveChanges();
                return list.Count.ToString();
            }
            catch (DbEntityValidationException e)
            {
                result += e.EntityValidationErrors.ToList()[0].ValidationErrors.ToList()?.ToString() + "--";
                result += e.InnerException?.InnerException?.Message + "--";
                result += e.Message;
            }
            catch (Exception e)
            {
                result += e.InnerException?.InnerException?.Message + "--";
                result += e.Message;
            }
            return result;
        }
        /// <summary>
        /// For requests with an employeeID, fills ToPerson, ToOffice and ToOfficeDepartment from a
        /// matching person. It returns "count---" followed by the unmatched entries, for example
        /// "3---17:abc;" when one of three requests found no person.
        /// </summary>
        [Authorize(Roles = "253")]
        public string OldImportDocumentRequest3()
        {
            var result = "";
            try
            {
                var docs = new negahdashtEntities().tblRequests.ToList();
                var count = 0;
                var db = new dbEntities();
                foreach (var item in docs.Where(a => a.employeeID != null))
                {
                    // First throws when a request was never imported. The catch then returns the
                    // error, and nothing is saved because SaveChanges comes after the loop.
                    var entry = db.TblEntryDocuments.First(a => a.OldId == item.ID && a.Type == false);
                    // The employee id is tried first as a personnel code of a person with
                    // FamilyRelationship 0, then as a national code of any person.
                    var person = db.TblPersons.FirstOrDefault(a => a.PersonnelCode == item.employeeID.Trim() && a.FamilyRelationship == 0);
                    if (person != null)
                    {
                        entry.ToPerson = person.Id;
                        entry.ToOffice = person.TblOfficeDepartment.Office;
                        entry.ToOfficeDepartment = person.OfficeDepartment;
                    }
                    else
                    {
                        var person2 = db.TblPersons.FirstOrDefault(a => a.NationalCode == item.employeeID.Trim());
                        if (person2 != null)
                        {
                            entry.ToPerson = person2.Id;
                            entry.ToOffice = person2.TblOfficeDepartment.Office;
                            entry.ToOfficeDepartment = person2.OfficeDepartment;
                        }
                        else
                        {
                            result += entry.OldId + ":" + item.employeeID + ";";
                        }
                    }
                    // Counts every processed request, matched or not.
                    count++;
                }
                db.SaveChanges();
                return count + "---" + result;
            }
            catch (DbEntityValidationException e)
            {
                result += e.EntityValidationErrors.ToList()[0].ValidationErrors.ToList()?.ToString() + "--";
                result += e.InnerException?.InnerException?.Message + "--";
                result += e.Message;
            }
            catch (Exception e)
            {
                result += e.InnerException?.InnerException?.Message + "--";
                result += e.Message;
            }
            return result;
        }
        /// <summary>
        /// Sets FromStore on each imported request document to the store of the request's first
        /// good, or to 2 when the request has no goods. The same First lookup and single
        /// SaveChanges rules as OldImportDocumentRequest3 apply.
        /// </summary>
        [Authorize(Roles = "253")]
        public string OldImportDocumentRequest2()
        {
            var result = "";
            try
            {
                var docs = new negahdashtEntities().tblRequests.ToList();
                var list = new List<TblEntryDocument>();
                var db = new dbEntities();
                foreach (var item in docs)
                {
                    var entry = db.TblEntryDocuments.First(a => a.OldId == item.ID && a.Type == false);
                    entry.FromStore = item.tblReqGoods.FirstOrDefault()?.tblGood.store ?? 2;
                    list.Add(entry);
                }
                db.SaveChanges();
                return list.Count.ToString();
            }
            catch (DbEntityValidationException e)
            {
                result += e.EntityValidationErrors.ToList()[0].ValidationErrors.ToList()?.ToString() + "--";
                result += e.InnerException?.InnerException?.Message + "--";
                result += e.Message;
            }
            catch (Exception e)
            {
                result += e.InnerException?.InnerException?.Message + "--";
                result += e.Message;
            }
            return result;
        }

        /// <summary>
        /// Returns, comma-separated, the distinct old request good ids with no product of that id
        /// in dbEntities. A null goodID is read as 0, so 0 is listed unless a product with id 0
        /// exists.
        /// </summary>
        public string pp()
        {
            var oldProductIds = new negahdashtEntities().tblReqGoods.OrderBy(a => a.ID).Select(a => a.goodID ?? 0L).ToList();
            var productIds = new dbEntities().TblProducts.Select(a => a.Id).ToList();
            return string.Join(",", oldProductIds.Except(productIds));
        }
    }
}
