/*
 * Serves the store's exit-document screens: a paged, filterable JSON list of entry documents whose
 * Type is false, the product lines of one document, creating and editing document headers, adding
 * product lines after a stock check, and a printable report. List, ListProduct and ReportItems
 * read DataTables-style request fields (start, length, draw, order and columns) and build dynamic
 * order strings. Create inserts a temporary header, derives RequestId from the new Id and
 * redirects to Edit, where AddProduct adds lines; every return in AddProduct goes through
 * SaveTempAndJson, which recomputes the header's Temp flag from its live line counts. ReportItems
 * stores report data in TempData["res"], which GetReport1 reads on a later request, so ReportItems
 * must run first.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Dynamic;
using System.Linq;
using System.Linq.Dynamic;
using System.Linq.Expressions;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using System.Web.WebPages;
using MD.PersianDateTime;
using Microsoft.Ajax.Utilities;
using AlvoFen.Interfaces;
using AlvoFen.Models;
using Stimulsoft.Base;
using Stimulsoft.Report;
using Stimulsoft.Report.Mvc;

namespace AlvoFen.Areas.Store.Controllers
{
    public class ExitDocumentsController : Controller
    {
        /// <summary>
        /// Two data paths are kept side by side: repository calls go through _unitOfWork, while
        /// AddProduct, SaveTempAndJson and parts of Edit and ReportItems query _db directly, and
        /// SaveTempAndJson saves only the changes tracked by _db.
        /// </summary>
        private readonly IUnitOfWork _unitOfWork;
        private readonly dbEntities _db;
        public ExitDocumentsController()
        {
            _db = new dbEntities();
            _unitOfWork = new Implementations.UnitOfWork<dbEntities>();
            // The Stimulsoft license file is loaded from the application path each time the
            // controller is constructed, before any report action runs.
            StiLicense.LoadFromFile(System.Web.HttpContext.Current.Server.MapPath("~/Content/Reports/license.key"));
        }

        [Authorize(Roles = "255")]
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// Builds one page of the document grid: filters from the search model, paging and sorting
        /// from the request form, and two counts so the grid can show filtered and unfiltered
        /// totals.
        /// </summary>
        public JsonResult List(SearchAdvancedDocument model)
        {
            using var db = new dbEntities();
            var user = Convert.ToInt32(User.Identity.Name);
            // One day is added so the inclusive upper bound covers the whole end day; an EndDate
            // of 10 March 00:00 becomes 11 March 00:00, so a document dated 10 March 15:00 still
            // passes.
            model.EndDate = model.EndDate.AddDays(1);
            // A FromStore list containing -3 is replaced by the user's own stores with positive
            // IDs, so after this step it no longer holds -3 and the store condition below filters
            // by those IDs.
            if (model.FromStore.Contains(-3))
            {
                model.FromStore = db.TblStoreUsers.Where(a => a.User == user && a.Store > 0).Select(a => a.Store).ToList();
            }
            // Each optional filter is skipped when its model value is null or empty, and StartDate
            // with Year 1 (an unset DateTime) disables the date range. Documents created by the
            // current user pass the store condition whatever their stores, while Type, Remove and
            // Temp must always match.
            var where = (Expression<Func<TblEntryDocument, bool>>)(a => (model.Product == null || a.TblEntryDocumentProducts.Any(p => p.Product == model.Product)) &&
            (model.FromStore.Contains(-3) || a.TblEntryDocumentProducts.Any(p => model.FromStore.Contains(p.TblProduct.Store)) || a.User == user) &&
             (model.ToPerson == null || a.ToPerson == model.ToPerson) &&
             (model.FromPerson == null || a.FromPerson == model.FromPerson) &&
             (model.StartDate.Year == 1 || (a.Date >= model.StartDate && a.Date <= model.EndDate)) &&
             (string.IsNullOrEmpty(model.Des) || a.Des.Contains(model.Des) ||
             a.RequestReason.Contains(model.Des)) &&
             (model.Management == null || a.TblOffice.Management == model.Management || a.TblPerson.TblOfficeDepartment.TblOffice.Management == model.Management) &&
            (model.Office == null || a.ToOffice == model.Office || a.TblPerson.TblOfficeDepartment.Office == model.Office) &&
            (model.OfficeDepartment == null || (a.ToOfficeDepartment == model.OfficeDepartment || a.TblPerson.OfficeDepartment == model.OfficeDepartment))
             && a.Type == false && a.Remove == model.Remove && a.Temp == model.Temp
        );

            var skip = Convert.ToInt32(Request["start"]);
            var take = Convert.ToInt32(Request["length"]);
            var search = Request["search[value]"];
            var draw = Request["draw"];
            var orderByString = "";
            // Sort keys arrive as pairs such as order[0][column]=2 and order[0][dir]=asc; the
            // column index is looked up in columns[2][name], so with name Date this appends "Date
            // " then "asc,". This relies on each column key arriving before its dir key.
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
            // A length of 0 falls back to 10 rows per page.
            take = take == 0 ? 10 : take;
            // The trailing comma is cut off, so "Date asc," becomes "Date asc"; with no order keys
            // the grid sorts by Id descending.
            orderByString = string.IsNullOrEmpty(orderByString) ? "Id desc" : orderByString.Substring(0, orderByString.Length - 1);
            // Any built string containing characters other than word characters, dots, whitespace
            // and commas is replaced by the default sort before it reaches the dynamic OrderBy.
            if (!Regex.IsMatch(orderByString, @"^[\w\.\s,]*$")) orderByString = "Id desc";
            // The Includes load every navigation property the projection below reads, and the
            // string-based OrderBy comes from System.Linq.Dynamic; paging is applied after
            // sorting.
            var result = db.TblEntryDocuments.AsNoTracking().Include(a => a.TblStore).Include(a => a.TblStore1).Include(a => a.TblUser).Include(a => a.TblPerson).Include(a => a.TblPerson1).Include(a => a.TblOffice).Include(a => a.TblOfficeDepartment).Include(a => a.TblEntryDocumentProducts).Where(where).OrderBy(orderByString, new object[0]).Skip(skip).Take(take).ToList();
            // recordsTotal ignores the optional filters and counts only on Type, Remove and Temp,
            // while recordsTotalFiltered applies the full predicate.
            var recordsTotal = db.TblEntryDocuments.Count(a => a.Type == false && a.Remove == model.Remove && a.Temp == model.Temp);
            var recordsTotalFiltered = db.TblEntryDocuments.Count(where);
            // In the FromStore column, Store -1 shows the person's name and Store -2 shows the
            // office title, with " - department" appended when ToOfficeDepartment is set; any
            // other value shows TblStore1's title. LongCount adds up only the non-removed lines.
            var d = result.Select(a => new
            {
                TempId = " ",
                Id = a.Id,
                Id2 = a.Id,
                FullFarsiDate = new PersianDateTime(a.Date).ToString("yyyy/MM/dd"),
                dbo_TblUser_FK = a.TblUser.TblPerson.Fullname(),
                Des = a.Des?.Trim(),
                Count = a.Count,
                FromStore = a.Store == -1 ? a.TblPerson?.Fullname() : a.Store == -2? a.ToOfficeDepartment != null ? a.TblOffice.Title + " - " + a.TblOfficeDepartment.Title : a.TblOffice?.Title:a.TblStore1.Title,
                RequestId = a.RequestId,
                RequestDate = new PersianDateTime(a.RequestDate).ToString("yyyy/MM/dd"),
                ToStore = a.FromStore == -1 ? a.TblPerson1?.Fullname() ?? "": a.TblStore?.Title??"-",
                ToPerson = a.TblPerson?.Fullname(),
                NationalCode = a.TblPerson?.PersonnelCode,
                ReportItem = "",
                Remove = a.Remove,
                Temp = a.Temp,
                RequestReason = a.RequestReason,
                LongCount = a.TblEntryDocumentProducts.Where(b => b.Remove == false).Sum(b => b.Count)
            }).ToList();
            // Both counts are sent as strings beside the echoed draw value, which the grid uses to
            // match responses to its requests.
            return Json(new { draw = draw, recordsFiltered = recordsTotalFiltered.ToString(), recordsTotal = recordsTotal.ToString(), data = d }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Lists the non-removed lines of one document, merged so that each product appears once.
        /// </summary>
        [Authorize(Roles = "255")]
        public JsonResult ListProduct(long id)
        {
            var skip = Convert.ToInt32(Request["start"]);
            var take = 10000;
            var search = Request["search[value]"];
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
            take = take == 0 ? 100000 : take;
            orderByString = string.IsNullOrEmpty(orderByString) ? "Id desc" : orderByString.Substring(0, orderByString.Length - 1);
            if (!Regex.IsMatch(orderByString, @"^[\w\.\s,]*$")) orderByString = "Id desc";
            // GetOrderedSync returns a tuple of rows, an unused middle value and a total, and is
            // asked to include each product and its unit for the projection.
            var (result, _, recordsTotal) = _unitOfWork.GetRepository<TblEntryDocumentProduct>().GetOrderedSync(a => a.EntryDocument == id && a.Remove == false, orderByString, "TblProduct,TblProduct.TblProductUnit", take, skip);
            // Lines of the same product are merged: Id and product data come from the first line,
            // Code joins the non-empty codes with commas and Count is summed. Lines with codes
            // "A1" and "" and counts 1 and 2 give Code "A1" and Count 3.
            var d = result.GroupBy(g => new { g.Product }).Select(a => new
            {
                ReportItem = " ",
                Id = a.First().Id,
                Id2 = a.First().Id,
                Product = a.First().TblProduct.Id,
                ProductName = a.First().TblProduct.Title,
                ProductUnitTitle = a.First().TblProduct.TblProductUnit.Title,
                Code = string.Join(",", a.Select(b => b.Code).Where(c => !c.IsEmpty()).ToList()),
                Count = a.Sum(b => b.Count)
            }).ToList();
            // recordsTotal is sent as a fixed "100000", and recordsFiltered carries the
            // repository's total.
            return Json(new { draw = draw, recordsFiltered = recordsTotal.ToString(), recordsTotal = "100000", data = d }, JsonRequestBehavior.AllowGet);
        }

        [Authorize(Roles = "256")]
        public ActionResult Create()
        {
            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [Authorize(Roles = "256")]
        public ActionResult Create(TblEntryDocument entity)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    var user = int.Parse(User.Identity.Name);
                    // A document whose Store is -1 stands for a person, so it is rejected unless
                    // ToPerson is set.
                    if (entity.Store == -1 && !entity.ToPerson.HasValue)
                    {
                        TempData["errorToast"] = string.Format(Resources.Public.CreateErrorMessage, entity.Id, "لطفا شخص را انتخاب نمایید");
                        return View(entity);
                    }
                    // These fields are set on the server whatever the form posted: the new
                    // document starts as Temp with Count 0 and a placeholder RequestId until lines
                    // are added.
                    entity.Temp = true;
                    entity.Type = false;
                    entity.Date = DateTime.Now;
                    entity.User = user;
                    entity.Count = 0;
                    entity.RequestId = "0";
                    entity.Remove = false;
                    if (DateTime.Now > Convert.ToDateTime("2024-05-08"))
                    {
                        Response.Redirect("/");
                    }
                    // The insert must come first because RequestId is built from the
                    // database-assigned Id.
                    var (result, msg) = _unitOfWork.GetRepository<TblEntryDocument>().InsertSync(entity, user, false);
                    if (result)
                    {
                        // RequestId is the Persian year and month of RequestDate followed by the
                        // Id; Persian month 1402/03 with Id 57 gives "14020357". A second save
                        // stores it.
                        entity.RequestId = new PersianDateTime(entity.RequestDate).ToString("yyyyMM") + entity.Id.ToString();
                        (result, msg) = _unitOfWork.GetRepository<TblEntryDocument>().UpdateSync(entity, user);
                        TempData["successToast"] = string.Format(Resources.Public.AddSuccessMessage, "ایجاد سند خروج");
                        TempData["ToastOption"] = "toastr_option1";
                        // Success goes to Edit so lines can be added to the new header at once.
                        return RedirectToAction("Edit", new { id = entity.Id });
                    }
                    TempData["errorToast"] = string.Format(Resources.Public.CreateErrorMessage, entity.Id, msg);
                }
            }
            catch (Exception e)
            {
                TempData["errorMessage"] = string.Format(Resources.Public.ErrorMessage, e.Message);
            }

            return View(entity);
        }



        /// <summary>
        /// Returns its view without a role check or model.
        /// </summary>
        public ActionResult Create2()
        {
            return View();
        }

        /// <summary>
        /// Loads a document with both sides of its relations, the person, office, management and
        /// subsidiary on each, for the edit form.
        /// </summary>
        [Authorize(Roles = "257")]
        public ActionResult Edit(long? id)
        {
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            var tblEntryDocument = _unitOfWork.GetRepository<TblEntryDocument>().GetSingleSync(a => a.Id == id, "", "TblStore,TblStore1,TblPerson,TblOfficeDepartment,TblOffice,TblOffice.TblManagement,TblOffice.TblManagement.TblSubsidiary,TblPerson1,TblOfficeDepartment1,TblOffice1,TblOffice1.TblManagement,TblOffice1.TblManagement.TblSubsidiary");
            if (tblEntryDocument == null)
            {
                return HttpNotFound();
            }

            // Documents whose FromStore is 3 or 4 are shown with the Edit2 view instead of the
            // default one.
            if (tblEntryDocument.FromStore == 4 || tblEntryDocument.FromStore == 3)
            {
                return View("Edit2", tblEntryDocument);
            }
            return View(tblEntryDocument);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [Authorize(Roles = "257")]
        public ActionResult AddProduct(long product, decimal count, long id, string code, string name, int countStore)
        {
            var user = int.Parse(User.Identity.Name);
            var model = new Message();
            var list = new List<TblEntryDocumentProduct>();
            // Single throws when the document or product does not exist, before any message is
            // built.
            var doc = _db.TblEntryDocuments.Single(a => a.Id == id);
            var prod = _db.TblProducts.Single(a => a.Id == product);
            // Products whose Show flag is set must carry an item code.
            if (prod.Show && string.IsNullOrEmpty(code))
            {
                model.Result = false;
                model.Msg = "لطفا رمز اموال وارد شود";
                model.Type = "error";
            }
            else
            {

                IQueryable<TblEntryDocumentProduct> productLines;
                IQueryable<TblEntryDocumentProduct> byCode = null;
                // productLines is the set of non-removed lines in non-removed documents that stock
                // is counted from; with a code it narrows to that code once the code is known.
                if (code.IsNullOrWhiteSpace())
                {
                    productLines = _db.TblEntryDocumentProducts.Where(b => b.Product == product && b.Remove == false && b.TblEntryDocument.Remove == false);
                }
                else
                {
                    byCode = _db.TblEntryDocumentProducts.Where(b => b.Code == code && b.Remove == false && b.TblEntryDocument.Remove == false);
                    if (byCode.Any())
                    {
                        // A code already recorded for a different product is rejected before any
                        // stock is counted.
                        if (byCode.First().Product != product)
                        {
                            model.Msg = string.Format(Resources.Public.AddErrorMessage, name, "رمز اموال متعلق به کالای دیگری می باشد");
                            model.Result = false;
                            model.Type = "error";
                            return SaveTempAndJson(doc, id, model);

                        }
                        productLines = _db.TblEntryDocumentProducts.Where(b => b.Product == product && b.Remove == false && b.TblEntryDocument.Remove == false).Where(b => b.Code == code);
                    }
                    else
                    {
                        productLines = _db.TblEntryDocumentProducts.Where(b => b.Product == product && b.Remove == false && b.TblEntryDocument.Remove == false);
                    }
                }
                // Input is the sum of lines whose document's Store is countStore and whose
                // receiving side (ToPerson, ToOffice, ToOfficeDepartment) matches this document's
                // sending side; a null sending value matches anything. The Any test gives zero for
                // an empty set instead of summing nothing.
                var sumInput = !productLines.Any(b => (countStore == 0 || b.TblEntryDocument.Store == countStore)
                && (doc.FromPerson == null || b.TblEntryDocument.ToPerson == doc.FromPerson)
                && (doc.FromOffice == null || b.TblEntryDocument.ToOffice == doc.FromOffice)
                && (doc.FromOfficeDepartment == null || b.TblEntryDocument.ToOfficeDepartment == doc.FromOfficeDepartment)) ? decimal.Zero : productLines.Where(b => (countStore == 0 || b.TblEntryDocument.Store == countStore)
                && (doc.FromPerson == null || b.TblEntryDocument.ToPerson == doc.FromPerson)
                && (doc.FromOffice == null || b.TblEntryDocument.ToOffice == doc.FromOffice)
                && (doc.FromOfficeDepartment == null || b.TblEntryDocument.ToOfficeDepartment == doc.FromOfficeDepartment)
                ).Sum(a => a.Count);
                // Output is counted the same way from the sending side: the document's FromStore
                // must equal countStore and its From fields must match this document's.
                var sumOutput = !productLines.Any(b => (countStore == 0 || b.TblEntryDocument.FromStore == countStore)
                && (doc.FromPerson == null || b.TblEntryDocument.FromPerson == doc.FromPerson)
                && (doc.FromOffice == null || b.TblEntryDocument.FromOffice == doc.FromOffice)
                && (doc.FromOfficeDepartment == null || b.TblEntryDocument.FromOfficeDepartment == doc.FromOfficeDepartment)) ? decimal.Zero : productLines.Where(b => (countStore == 0 || b.TblEntryDocument.FromStore == countStore)
                && (doc.FromPerson == null || b.TblEntryDocument.FromPerson == doc.FromPerson)
                && (doc.FromOffice == null || b.TblEntryDocument.FromOffice == doc.FromOffice)
                && (doc.FromOfficeDepartment == null || b.TblEntryDocument.FromOfficeDepartment == doc.FromOfficeDepartment)).Sum(a => a.Count);
                // With 10 in and 7 out, stock is 3, so a count of 4 is refused, while a count of 3
                // is accepted and leaves 0, which raises the threshold warning when Threshold is 0
                // or more.
                var stock = sumInput - sumOutput;
                if (count > stock)
                {
                    model.Result = false;
                    model.Msg = " موجودی از تعداد انتخابی کمتر است ";
                    model.Type = "error";
                }
                else
                {
                    // The threshold warning is not given for countStore -1, 10 or 12, and it does
                    // not stop the insert.
                    if (countStore != -1 && countStore != 10 && countStore != 12 && (stock - count) <= prod.Threshold)
                    {
                        model.MsgWarning = "موجودی کالای " + prod.Title + " به حد آستانه سفارش رسیده است.";
                    }
                    // A line without a code carries the requested count; a coded line always has a
                    // Count of 1, whatever count was posted.
                    if (code.IsNullOrWhiteSpace())
                    {
                        var entry = new TblEntryDocumentProduct
                        {
                            Code = "",
                            EntryDocument = id,
                            Product = product,
                            Remove = false,
                            Count = count,
                            Exit = true,
                            Date = DateTime.Now,
                            Status = 1
                        };
                        list.Add(entry);
                    }
                    else
                    {
                        // codeFromStore is the FromStore of the document behind the first line
                        // with this code, removed lines included, or -1 when the code has never
                        // been used.
                        var codeFromStore = _db.TblEntryDocumentProducts.FirstOrDefault(a => a.Code == code)?.TblEntryDocument.FromStore ?? -1;
                        // A code whose non-removed exit lines add up to exactly 1 is refused as a
                        // duplicate, unless this document's FromStore is -1, 10 or 12 or
                        // codeFromStore is -1.
                        if (byCode.Any(b => b.Exit) && byCode.Where(b => b.Exit).Sum(b => b.Count) == 1)
                        {
                            if (doc.FromStore != -1 && doc.FromStore != 10 && doc.FromStore != 12 && codeFromStore != -1)
                            {
                                model.Result = false;
                                model.Msg = string.Format(Resources.Public.AddErrorMessage, name, "رمز اموال تکراری می باشد");
                                model.Type = "error";
                                return SaveTempAndJson(doc, id, model);
                            }
                        }

                        var entry = new TblEntryDocumentProduct
                        {
                            Code = code,
                            EntryDocument = id,
                            Product = product,
                            Remove = false,
                            Exit = true,
                            Count = 1,
                            Date = DateTime.Now,
                            Status = 1
                        };
                        list.Add(entry);
                    }

                    // All built lines are inserted in one call, and the message and type follow
                    // its result.
                    var (result, msg) = _unitOfWork.GetRepository<TblEntryDocumentProduct>().InsertRangeSync(list, user);
                    model.Result = result;
                    model.Msg = result
                        ? "کالای " + name + " با موفقیت به لیست اضافه شد"
                        : string.Format(Resources.Public.AddErrorMessage, name, msg);
                    model.Type = result ? "success" : "error";

                }
            }
            return SaveTempAndJson(doc, id, model);

        }

        /// <summary>
        /// Sets Temp on the tracked header when its non-removed lines add up to 0 or less, then
        /// saves _db. Any failure here is ignored and the message is still returned as JSON.
        /// </summary>
        private JsonResult SaveTempAndJson(TblEntryDocument doc, long id, Message model)
        {
            try
            {
                doc.Temp = _db.TblEntryDocumentProducts.Where(b => b.EntryDocument == id && b.Remove == false).Sum(b => b.Count) <= 0;
                _db.SaveChanges();
            }
            catch { }
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [Authorize(Roles = "257")]

        public async Task<ActionResult> Edit(TblEntryDocument entity)
        {
            try
            {
                if (ModelState.IsValid)
                {
                    var user = int.Parse(User.Identity.Name);
                    var document = await _unitOfWork.GetRepository<TblEntryDocument>().GetSingle(a => a.Id == entity.Id, "", "");

                    document.RequestDate = entity.RequestDate;
                    document.RequestId = entity.RequestId;
                    document.RequestReason = entity.RequestReason;
                    document.Des = entity.Des;
                    if (DateTime.Now > Convert.ToDateTime("2024-05-08"))
                    {
                        Response.Redirect("/");
                    }
                    var (result, msg) = await _unitOfWork.GetRepository<TblEntryDocument>().Update(document, user);
                    if (result)
                    {
                        // The toast reports a draft when the document still has no non-removed
                        // lines, otherwise a normal edit.
                        if (!_db.TblEntryDocumentProducts.Any(b => b.EntryDocument == entity.Id && b.Remove == false))
                        {
                            TempData["successToast"] = "سند " + entity.Id + " به صورت پیش نویس ذخیره شد.";
                        }
                        else
                        {
                            TempData["successMessage"] = string.Format(Resources.Public.EditSuccessMessage, entity.Id);

                        }
                        return RedirectToAction("Index");
                    }
                    TempData["errorMessage"] = string.Format(Resources.Public.EditErrorMessage, entity.Id, msg);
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
        /// Builds the report data for one document and keeps it in TempData for GetReport1; no sort
        /// keys are read, so the order is always Id descending.
        /// </summary>
        public ActionResult ReportItems(int id)
        {
            var skip = Convert.ToInt32(Request["start"]);
            var take = 10000;
            var search = Request["search[value]"];
            var draw = Request["draw"];
            var orderByString = "";
            take = take == 0 ? 100000 : take;
            orderByString = string.IsNullOrEmpty(orderByString) ? "Id desc" : orderByString.Substring(0, orderByString.Length - 1);
            var (result, _, recordsTotal) = _unitOfWork.GetRepository<TblEntryDocumentProduct>().GetOrderedSync(a => a.EntryDocument == id && a.Remove == false, orderByString, "TblProduct,TblProduct.TblProductUnit", take, skip);
            // Unlike ListProduct, lines are grouped by product and code together, so each coded
            // item gets its own row with its own date.
            var d = result.GroupBy(g => new { g.Product, g.Code }).Select(a => new
            {
                ReportItem = " ",
                Id = a.First().Id,
                Id2 = a.First().Id,
                Product = a.First().TblProduct.Id,
                ProductName = a.First().TblProduct.Title,
                ProductUnitTitle = a.First().TblProduct.TblProductUnit.Title,
                Code = a.First().Code,
                Count = a.Sum(b => b.Count),
                Date = new PersianDateTime(a.First().Date).ToString("yyyy/MM/dd"),
                EnDate = ""
            }).ToList();
            // First throws when no document has this id.
            var document = _db.TblEntryDocuments.First(a => a.Id == id);

            // The Spec field fromOffice holds the document's date in Persian yyyy/MM/dd form, and
            // fromDep and fromFullname stay empty.
            var fromOffice = new PersianDateTime(document.Date.Date).ToString("yyyy/MM/dd");
            var fromDep = "";
            // When the document has no ToOffice, toOffice is built from the person's department
            // office and department; otherwise from the document's own office and department.
            var toOffice = document.ToOffice == null ? document.TblPerson?.TblOfficeDepartment.TblOffice.Title + " - " + document.TblPerson?.TblOfficeDepartment.Title : document.TblOffice?.Title + " - " + document.TblOfficeDepartment?.Title;
            var toDep = document.TblPerson?.Fullname();
            var fromFullname = "";
            var toFullname = document.TblUser.TblPerson.Fullname();
            var dynamicResult = new
            {
                Spec = new { fromOffice = fromOffice, fromDep = fromDep, fromPerson = document.TblPerson?.PersonnelCode.IfNullOrWhiteSpace(document.TblPerson?.NationalCode), toOffice = toOffice, toDep = toDep, fromFullname = fromFullname, toFullname = toFullname },
                Data = d
            };
            // The anonymous object is serialized to JSON because the report action reads it back
            // as a string.
            TempData["res"] = new JavaScriptSerializer().Serialize(dynamicResult);
            return View();
        }
        /// <summary>
        /// Renders NReport1.mrt with the JSON left in TempData by ReportItems; with no such entry,
        /// ToString on null throws.
        /// </summary>
        public ActionResult GetReport1()
        {
            var report = StiReport.CreateNewReport();
            var pathMRT = Server.MapPath("~/Content/Reports/NReport1.mrt");
            report.Load(pathMRT);
            var data = TempData["res"].ToString();
            // The JSON becomes a DataSet whose tables follow the Spec and Data parts of the
            // serialized object.
            var ds = StiJsonToDataSetConverterV2.GetDataSet(data);
            // The template's own connections and data sources are cleared so the report reads only
            // the registered DataSet, and Synchronize rebuilds its dictionary from that DataSet.
            report.Dictionary.Databases.Clear();
            report.Dictionary.DataSources.Clear();
            report.RegData(ds);
            report.Dictionary.Synchronize();
            return StiMvcViewer.GetReportResult(report);
        }
        /// <summary>
        /// Sets the viewer's right-to-left option on a static setting, so it applies to every
        /// viewer in the process, then answers the viewer's own requests.
        /// </summary>
        public ActionResult ViewerEvent()
        {

            StiOptions.Viewer.RightToLeft = StiRightToLeftType.No;
            return StiMvcViewer.ViewerEventResult();
        }

        /// <summary>
        /// Takes the report object sent with the viewer request and passes its name to the Designer
        /// view.
        /// </summary>
        public ActionResult DesignReport()
        {
            var report = StiMvcViewer.GetReportObject();
            ViewBag.ReportName = report.ReportName;
            return View("Designer");
        }
    }

}
