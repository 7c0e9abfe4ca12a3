/*
 * Serves the product side of a store area. It has a JSON endpoint that feeds a paged, sorted grid
 * of recent entry-document product rows, create, edit and soft-delete actions for products, and
 * two maintenance actions that rewrite product data in bulk. The current user id is parsed as an
 * integer from the identity name, and grid rows are limited to the stores linked to that user.
 * Create and Edit both normalise the title with ToFarsi, pass the user id to the repository, and
 * report the outcome through TempData toasts before redirecting to Index, while Delete answers
 * with a Message object as JSON.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web.Mvc;
using AlvoFen.Extentions;
using AlvoFen.Resources;
using AlvoFen.Interfaces;
using AlvoFen.Models;

namespace AlvoFen.Areas.Store.Controllers
{
    public partial class ProductsController : Controller
    {
        #region نمایش گروهی

        /// <summary>
        /// Flat shape of one grid row, with product fields, category and unit titles, counts and
        /// both Gregorian and Persian dates side by side.
        /// </summary>
        public class ProductList
        {
            public string id { get; set; }
            /// <summary>
            /// DataTables reads DT_RowId from each row object and uses it as the DOM id of the
            /// table row.
            /// </summary>
            public long DT_RowId { get; set; }
            public long Id { get; set; }
            public string Title { get; set; }
            public string Des { get; set; }
            public string Code { get; set; }
            public int Category1 { get; set; }
            public int Category2 { get; set; }
            public int? Shelflife { get; set; }
            public int Threshold { get; set; }
            public bool Requestable { get; set; }
            public bool Repairable { get; set; }
            public bool Remove { get; set; }
            public bool Show { get; set; }
            public string Unit { get; set; }
            public string Category1Title { get; set; }
            public string Category2Title { get; set; }
            public decimal Count { get; set; }
            public decimal Count2 { get; set; }
            public string edit { get; set; }
            public string Store { get; set; }
            public string RequestId { get; set; }
            public  long Document { get; set; }
            public DateTime Date { get; set; }
            public string DateFa { get; set; }
        }

        #endregion نمایش گروهی

        /// <summary>
        /// Answers a DataTables server-side request: builds a filter from the search model and the
        /// user's stores, reads paging and ordering from the posted form, fetches one page through
        /// the repository and returns it with the draw counter and record counts.
        /// </summary>
        public JsonResult List2(SearchAdvancedEntryDocumentProduct model)
        {
            var user = Convert.ToInt32(User.Identity.Name);
            // Replaces any store list sent by the client with the stores assigned to this user in
            // TblStoreUsers, so the filter cannot be widened from the request.
            model.Store = _db.TblStoreUsers.Where((a => a.User == user)).Select(a => a.Store).ToList();
            // Each optional filter is skipped when its model value is 0 or null. Office and
            // department match either the document's target or the department of the document's
            // person. Rows with a Lading, rows flagged OldBarname, and removed rows or documents
            // are always excluded. A store id of -3 in the user's list lifts the store filter.
            System.Linq.Expressions.Expression<Func<TblEntryDocumentProduct, bool>> predicate = a => (model.Store.Contains(-3) || model.Store.Contains(a.TblProduct.Store)) &&
                                                                                                      (model.Category1 == 0 || a.TblProduct.Category1 == model.Category1) &&
                                                                                                      (model.Category2 == 0 || a.TblProduct.Category2 == model.Category2) &&
                                                                                                      (model.DocumentId == null || a.TblEntryDocument.Id == model.DocumentId) &&
                                                                                                      (model.ProductCode == null || a.Code.Contains(model.ProductCode)) &&
                                                                                                      (model.ToOffice == 0 || (a.TblEntryDocument.ToOffice == model.ToOffice || a.TblEntryDocument.TblPerson.TblOfficeDepartment.Office == model.ToOffice)) &&
                                                                                                      (model.ToOfficeDepartment == 0 || (a.TblEntryDocument.ToOfficeDepartment == model.ToOfficeDepartment || a.TblEntryDocument.TblPerson.OfficeDepartment == model.ToOfficeDepartment)) &&
                                                                                                      a.Lading == null && a.OldBarname != true &&
                                                                                                      a.TblEntryDocument.Remove == false && a.Remove == false;
            
            #region دریافت اطلاعات گرید
            // Only rows dated within the last 30 days of the server clock are listed, on top of
            // the other filters.
            var fromDate = DateTime.Now.AddDays(-30);
            predicate = predicate.And(a=>a.Date>= fromDate);
            var start = Convert.ToInt32(Request["start"]);
            var length = Convert.ToInt32(Request["length"]);
            var search = Request["search[value]"];
            var draw = Request["draw"];
            string order = "";
            // Joins DataTables keys such as order[0][column]=2 and order[0][dir]=asc into "Code
            // asc," when columns[2][name] is Code. This depends on each column key being
            // enumerated before its matching dir key.
            foreach (var item in Request.Form.AllKeys.Where(a => a.StartsWith("order")))
            {
                if (item.EndsWith("[column]"))
                {
                    order += Request["columns[" + Request[item] + "][name]"] + " ";
                }
                else if (item.EndsWith("[dir]"))
                {
                    order += Request[item] + ",";
                }
            }
            // A missing length converts to 0 and falls back to a page of 20. A missing start
            // converts to 0, which is the first page.
            length = length == 0 ? 20 : length;
            // Drops the trailing comma. With no order keys, the newest Id comes first.
            order = string.IsNullOrEmpty(order) ? "Id desc" : order.Substring(0, order.Length - 1);
            #endregion دریافت اطلاعات گرید


            // The include string eager-loads every navigation the projection below reads. Keep it
            // in step with that projection when adding fields.
            var (results, filteredCount, totalCount) = _unitOfWork.GetRepository<TblEntryDocumentProduct>().GetOrderedSync(
                        predicate:
                             predicate,
                        order: order,
                    include: "TblEntryDocument,TblProduct,TblProduct.TblCategory1,TblProduct.TblCategory2,TblProduct.TblProductUnit,TblEntryDocument.TblPerson",
                        take: length,
                        skip: start);
            // Document becomes "id - full name". With no person, the null-conditional call yields
            // null and the text ends in "id - ". DateFa renders the row date in the Persian
            // calendar.
            var data = results?.Select(a => new
            {
                id = " ",
                DT_RowId = a.Id,
                a.Id,
                a.TblProduct.Title,
                a.Des,
                a.Code,
                a.TblProduct.Category1,
                a.TblProduct.Category2,
                a.TblProduct.Shelflife,
                a.TblProduct.Threshold,
                a.TblProduct.Requestable,
                a.TblProduct.Repairable,
                a.Remove,
                a.TblProduct.Show,
                Unit = a.TblProduct.TblProductUnit.Title,
                Category1Title = a.TblProduct.TblCategory1.Title,
                Category2Title = a.TblProduct.TblCategory2.Title,
                Document = a.TblEntryDocument.Id.ToString() + " - " + a.TblEntryDocument.TblPerson?.Fullname(),
                a.Count,
                a.Date,
                DateFa = new MD.PersianDateTime.PersianDateTime(a.Date).ToString("yyyy/MM/dd")
            }).ToList();

            // draw is echoed unchanged so the client can drop responses to stale requests. The
            // counts are sent as strings.
            var model2 = new
            {
                draw = draw,
                recordsTotal = totalCount.ToString(),
                recordsFiltered = filteredCount.ToString(),
                data = data
            };

            // Raises the serializer length limit to its maximum so large pages are not rejected,
            // and AllowGet lets the grid call this action with GET.
            return new JsonResult
            {
                Data = model2,
                JsonRequestBehavior = JsonRequestBehavior.AllowGet,
                MaxJsonLength = int.MaxValue
            };
        }

        // GET: /Store/Products/Create

        [Authorize(Roles = "222")]
        public ActionResult Create()
        {
            // Fills the unit drop-down with unit Id as the value and Title as the text.
            ViewBag.Unit = new SelectList(_unitOfWork.GetRepository<TblProductUnit>().GetSync(), "Id", "Title");
            return View();
        }


        // POST: /Store/Products/Create

        [HttpPost]
        [ValidateAntiForgeryToken]
        [Authorize(Roles = "222")]
        public ActionResult Create(TblProduct entity)
        {
            try
            {
                // A Category2 of 0, meaning none chosen, is stored as 1.
                if (entity.Category2 == 0)
                {
                    entity.Category2 = 1;
                }

                entity.Title = entity.Title.ToFarsi();

                var user = int.Parse(User.Identity.Name);
                // Both a success and a failure from InsertSync redirect to Index. Only an
                // exception keeps the user on the form with the entered values.
                var (result, message) = _unitOfWork.GetRepository<TblProduct>().InsertSync(entity, user);
                if (result)
                {
                    TempData["successToast"] =string.Format(Public.CreateSuccessMessage,entity.Title);
                    return RedirectToAction("Index");
                }
                TempData["errorToast"] = string.Format(Public.CreateErrorMessage,entity.Title, message);
                return RedirectToAction("Index");


            }
            catch (Exception ex)
            {
                TempData["errorToast"] = string.Format(Public.ErrorMessage, ex.Message);
            }
            return View(entity);
        }

        // GET: /Store/Products/Edit/5
        [Authorize(Roles = "223")]
        public ActionResult Edit(long? id)
        {
            // A missing id gives 400, and an id with no product gives 404.
            if (id == null)
            {
                return new HttpStatusCodeResult(HttpStatusCode.BadRequest);
            }
            var tblProduct = _unitOfWork.GetRepository<TblProduct>().GetSingleSync(a => a.Id == id);
            if (tblProduct == null)
            {
                return HttpNotFound();
            }
            ViewBag.Unit = new SelectList(_unitOfWork.GetRepository<TblProductUnit>().GetSync(), "Id", "Title");

            return View(tblProduct);
        }

        // POST: /Store/Products/Edit/5

        [HttpPost]
        [ValidateAntiForgeryToken]
        [Authorize(Roles = "223")]
        public ActionResult Edit(TblProduct entity)
        {
            try
            {
                // When validation fails, the unit list is rebuilt and the form is shown again with
                // the posted values.
                if (ModelState.IsValid)
                {
                    entity.Title = entity.Title.ToFarsi();

                    var user = int.Parse(User.Identity.Name);

                    var (result, message) = _unitOfWork.GetRepository<TblProduct>().UpdateSync(entity, user);

                    if (result)
                    {
                        TempData["successToast"] = string.Format(Public.EditSuccessMessage, entity.Title);
                        return RedirectToAction("Index");

                    }                    
                    TempData["errorToast"] = string.Format(Public.EditErrorMessage, entity.Title, message);
                    return RedirectToAction("Index");
                }
                ViewBag.Unit = new SelectList(_unitOfWork.GetRepository<TblProductUnit>().GetSync(), "Id", "Title");

            }
            catch (Exception exp)
            {
                // The same text is stored under both the errorToast and errorMessage keys.
                TempData["errorToast"] = TempData["errorMessage"] = string.Format(Public.ErrorMessage, exp.Message);
            }
            return View(entity);
        }

        // POST: /Store/Products/Delete
        [HttpPost]
        [Authorize(Roles = "224")]
        public async Task<JsonResult> Delete(int id)
        {
            var m = new Message();
            try
            {
                // Refuses deletion while any live row in a live entry document still references
                // the product.
                if (_db.TblEntryDocumentProducts.Any(a => a.Product == id && a.Remove == false && a.TblEntryDocument.Remove == false))
                {
                    m.Msg = string.Format(Public.DeleteErrorMessage, "این کالا در سندی وجود دارد");
                    m.Result = false;
                    m.Type = "error";
                    return Json(m, JsonRequestBehavior.AllowGet);

                }


                var user = int.Parse(User.Identity.Name);
                // If no product has this id, the next line throws and the catch returns the
                // exception message as an error.
                var entity = _unitOfWork.GetRepository<TblProduct>().GetSingleSync(a => a.Id == id);
                entity.Remove = true;
                // The product is marked Remove = true rather than deleted, and the repository
                // receives the entity, its id and the acting user.
                var (result, message) = await _unitOfWork.GetRepository<TblProduct>().DeleteSoft(entity,id,user);
                if (result)
                {
                    m.Msg = Public.DeleteSuccessMessage;
                    m.Result = true;
                    m.Type = "success";
                    return Json(m, JsonRequestBehavior.AllowGet);

                }
                m.Msg = string.Format(Public.DeleteErrorMessage, message);
                m.Result = false;
                m.Type = "error";

            }
            catch (Exception exp)
            {
                m.Msg = exp.Message;
                m.Result = false;
                m.Type = "error";
            }

            return Json(m, JsonRequestBehavior.AllowGet);
        }

        [Authorize(Roles = "223")]
        public string Store()
        {
            // Copies the store value from every tblGoods row onto the product with the same Id.
            // Goods with no matching product are skipped, and a null store becomes 0. All changes
            // are saved in one SaveChanges, and the action returns "1".
            using var negahdasht = new negahdashtEntities();
            foreach (var item in negahdasht.tblGoods.ToList())
            {
                // Each goods row costs two queries, one for Any and one for Single.
                if (_db.TblProducts.Any(a => a.Id == item.ID))
                {
                    _db.TblProducts.Single(a => a.Id == item.ID).Store = item.store.GetValueOrDefault();
                }
                
            }

            _db.SaveChanges();
            return "1";
        }

        /// <summary>
        /// Loads every product, rewrites titles that ToFarsi changes, and saves them in one batch.
        /// It returns how many titles changed, for example 3 if three titles differed.
        /// </summary>
        public int ConvertToFarsi()
        {
            int p = 0;
            foreach (var item in _db.TblProducts.ToList())
            {
                if(item.Title!=item.Title.ToFarsi())
                {
                    item.Title=item.Title.ToFarsi();
                    p++;
                }
            }

            _db.SaveChanges();
            return p;
        }
    }
}
