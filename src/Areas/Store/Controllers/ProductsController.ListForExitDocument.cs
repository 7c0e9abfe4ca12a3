/*
 * Serves a DataTables-style JSON list of products that can go on an exit document, built from
 * entry-document rows. Each action turns the search model into a filter expression, reads paging
 * and ordering from the posted form, and loads every matching row with its product, store,
 * category, unit and document data. Rows are grouped per product and code, each group gets a stock
 * figure from the Inventory function, and only groups with positive stock are paged and returned.
 * The two actions differ only in the Code filter and the fields they project.
 */
using AlvoFen.Interfaces;
using AlvoFen.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;

namespace AlvoFen.Areas.Store.Controllers
{
    public partial class ProductsController : Controller
    {
        public JsonResult ListForExitDocument(SearchAdvancedProduct model, bool isCode = false)
        {
            // The identity name is parsed as the numeric user id; a non-numeric name makes
            // Convert.ToInt32 throw, and a null name gives 0.
            int user = Convert.ToInt32(User.Identity.Name);
            // A -3 in the requested stores stands for the current user's stores, so the list is
            // replaced by that user's TblStoreUsers entries; the predicate's own -3 test then
            // passes only if the new list itself holds -3.
            if (model.Store.Contains(-3))
                model.Store = _db.TblStoreUsers.Where(a => a.User == user).Select(a => a.Store).ToList();
            // Title goes through ToFarsi before the Contains test below; a null title stays null
            // and skips that filter.
            model.Title = model.Title?.ToFarsi();
            // Each clause is bypassed by its sentinel: 0 for the categories, -1 for FromStore,
            // null for person, office and department, and empty for the text fields. The From*
            // values match the document's To* columns. Removed rows and removed or temporary
            // documents are always excluded.
            Expression<Func<TblEntryDocumentProduct, bool>> predicate = a =>
                  (model.Category1 == 0 || a.TblProduct.Category1 == model.Category1)
                                  && (model.Category2 == 0 || a.TblProduct.Category2 == model.Category2)
                                  && (model.Store.Contains(-3) || model.Store.Contains(a.TblProduct.Store))
                                  && (model.FromStore == -1 || a.TblEntryDocument.Store == model.FromStore)
                                  && (model.FromPerson == null || a.TblEntryDocument.ToPerson == model.FromPerson)
                                  && (model.FromOffice == null || a.TblEntryDocument.ToOffice == model.FromOffice)
                                  && (model.FromOfficeDepartment == null || a.TblEntryDocument.ToOfficeDepartment == model.FromOfficeDepartment)
                                  && (string.IsNullOrEmpty(model.Des) || a.Des.Contains(model.Des))
                                  && (string.IsNullOrEmpty(model.Title) || a.TblProduct.Title.Contains(model.Title))
                                  && (string.IsNullOrEmpty(model.Code) || a.Code.Contains(model.Code))
                                  && a.Remove == false
                                  && a.TblEntryDocument.Remove == false
                                  && a.TblEntryDocument.Temp == false;
            int start = Convert.ToInt32(Request["start"]);// skip parameter
            int length = Convert.ToInt32(Request["length"]);
            string search = Request["search[value]"];
            // draw is echoed back unchanged so the client can match the response to its request.
            string draw = Request["draw"];
            string order = "";
            // Builds "name dir" pairs: with order[0][column]=2, columns[2][name]=Title and
            // order[0][dir]=asc the string becomes "Title asc,". Each [column] key must come
            // before its [dir] key in the form.
            foreach (var key in Request.Form.AllKeys.Where(a => a.StartsWith("order")))
            {
                if(key.EndsWith("[column]"))
                    order = order + Request["columns[" + Request[key] + "][name]"] + " ";
                else if(key.EndsWith("[dir]"))
                    order = order + Request[key] + ",";
            }

            // A zero length, including an absent parameter, becomes a page of 20.
            length = length == 0 ? 20 : length;
            // Drops the trailing comma, so "Title asc," becomes "Title asc"; with no order keys
            // the default is "Id desc".
            order = string.IsNullOrEmpty(order) ? "Id desc" : order.Substring(0, order.Length - 1);
            // Only comma-separated dotted names each followed by asc or desc pass,
            // case-insensitively; anything else resets to "Id desc" before the string reaches the
            // repository.
            if (!Regex.IsMatch(order, @"^[\w.]+ (asc|desc)(,[\w.]+ (asc|desc))*$", RegexOptions.IgnoreCase))
                order = "Id desc";

            // The repository receives int.MaxValue and 0 instead of start and length, since rows
            // must be grouped and stock-filtered first; paging happens in memory at the end.
            var (rows, filteredCount, _) = _unitOfWork.GetRepository<TblEntryDocumentProduct>().GetOrderedSyncNoTracking(predicate,
                order, "TblProduct.TblStore,TblProduct.TblCategory1,TblProduct.TblCategory2,TblProduct.TblProductUnit,TblProduct,TblEntryDocument", int.MaxValue, 0);

            // One entry per product and code pair; every field comes from the group's first row in
            // the requested order, so Count is that row's count, not a sum over the group.
            var list = rows?.GroupBy(g => new { g.Product, g.Code }).Select(a => new ProductList()
            {
                id = " ",
                DT_RowId = a.First().TblProduct.Id,
                Id = a.First().TblProduct.Id,
                Title = a.First().TblProduct.Title,
                Des = a.First().Des,
                Category1 = a.First().TblProduct.Category1,
                Category2 = a.First().TblProduct.Category2,
                Shelflife = a.First().TblProduct.Shelflife,
                Threshold = a.First().TblProduct.Threshold,
                Requestable = a.First().TblProduct.Requestable,
                Repairable = a.First().TblProduct.Repairable,
                Remove = a.First().Remove,
                Show = a.First().TblProduct.Show,
                Unit = a.First().TblProduct.TblProductUnit.Title,
                Category1Title = a.First().TblProduct.TblCategory1.Title,
                Category2Title = a.First().TblProduct.TblCategory2.Title,
                Store = a.First().TblProduct.TblStore.Title,
                Code = a.First().Code,
                Count = a.First().Count,
                RequestId = a.First().TblEntryDocument.RequestId,
                Document = a.First().TblEntryDocument.Id,
                edit = "",
                Count2 = 0
            }).ToList();

            if (list != null)
                foreach (ProductList product in list)
                {
                    // One Inventory call per group; an empty code is sent as null, stock is
                    // measured in CountStore rather than FromStore, and no result becomes 0.
                    product.Count2 = _db.Inventory(string.IsNullOrEmpty(product.Code) ?  null : product.Code, product.Id, model.CountStore, model.FromPerson, model.FromOffice, model.FromOfficeDepartment).SingleOrDefault() ?? 0;
                }
            // Only groups with positive stock are kept, so recordsTotal counts in-stock groups and
            // can be smaller than recordsTotal1.
            var inStock = list.Where(a => a.Count2 > 0).ToList();
            var recordsTotal = inStock.Count.ToString();

            // Paging applies to the in-stock list: with start 20, length 10 and 35 in-stock
            // groups, groups 21 to 30 are returned and recordsTotal is "35".
            var result = new { draw, recordsTotal1 = filteredCount.ToString(), recordsTotal = recordsTotal, data = inStock.Skip(start).Take(length) };

            // DenyGet makes the result refuse GET requests, and MaxJsonLength int.MaxValue lifts
            // the serializer's size limit.
            return new JsonResult() { Data = result, JsonRequestBehavior = JsonRequestBehavior.DenyGet, MaxJsonLength = int.MaxValue };
        }

        /// <summary>
        /// Follows the same filter, grouping, stock and paging steps as ListForExitDocument, but
        /// has no Code filter and leaves Des, Shelflife, Threshold, Requestable, Repairable, the
        /// store title, RequestId and Document unset.
        /// </summary>
        public JsonResult ListForExitDocument__(SearchAdvancedProduct model, bool isCode = false)
        {
            int user = Convert.ToInt32(User.Identity.Name);
            if (model.Store.Contains(-3))
                model.Store = _db.TblStoreUsers.Where(a => a.User == user).Select(a => a.Store).ToList();
            model.Title = model.Title?.ToFarsi();
            // Without a Code clause, rows with any code match and are still split by code when
            // grouped below.
            Expression<Func<TblEntryDocumentProduct, bool>> predicate = a =>
                  (model.Category1 == 0 || a.TblProduct.Category1 == model.Category1)
                                  && (model.Category2 == 0 || a.TblProduct.Category2 == model.Category2)
                                  && (model.Store.Contains(-3) || model.Store.Contains(a.TblProduct.Store))
                                  && (model.FromStore == -1 || a.TblEntryDocument.Store == model.FromStore)
                                  && (model.FromPerson == null || a.TblEntryDocument.ToPerson == model.FromPerson)
                                  && (model.FromOffice == null || a.TblEntryDocument.ToOffice == model.FromOffice)
                                  && (model.FromOfficeDepartment == null || a.TblEntryDocument.ToOfficeDepartment == model.FromOfficeDepartment)
                                  && (string.IsNullOrEmpty(model.Des) || a.Des.Contains(model.Des))
                                  && (string.IsNullOrEmpty(model.Title) || a.TblProduct.Title.Contains(model.Title))
                                  && a.Remove == false
                                  && a.TblEntryDocument.Remove == false
                                  && a.TblEntryDocument.Temp == false;
            int start = Convert.ToInt32(Request["start"]);// skip parameter
            int length = Convert.ToInt32(Request["length"]);
            string search = Request["search[value]"];
            string draw = Request["draw"];
            string order = "";
            foreach (var key in Request.Form.AllKeys.Where(a => a.StartsWith("order")))
            {
                if (key.EndsWith("[column]"))
                    order = order + Request["columns[" + Request[key] + "][name]"] + " ";
                else if (key.EndsWith("[dir]"))
                    order = order + Request[key] + ",";
            }

            length = length == 0 ? 20 : length;
            order = string.IsNullOrEmpty(order) ? "Id desc" : order.Substring(0, order.Length - 1);
            if (!Regex.IsMatch(order, @"^[\w.]+ (asc|desc)(,[\w.]+ (asc|desc))*$", RegexOptions.IgnoreCase))
                order = "Id desc";

            var (rows, filteredCount, _) = _unitOfWork.GetRepository<TblEntryDocumentProduct>().GetOrderedSyncNoTracking(predicate,
                order, "TblProduct.TblStore,TblProduct.TblCategory1,TblProduct.TblCategory2,TblProduct.TblProductUnit,TblProduct,TblEntryDocument", int.MaxValue, 0);

            var list = rows?.GroupBy(g => new { g.Product, g.Code }).Select(a => new ProductList()
            {
                id = " ",
                DT_RowId = a.First().TblProduct.Id,
                Id = a.First().TblProduct.Id,
                Title = a.First().TblProduct.Title,
                Category1 = a.First().TblProduct.Category1,
                Category2 = a.First().TblProduct.Category2,
                Remove = a.First().Remove,
                Show = a.First().TblProduct.Show,
                Unit = a.First().TblProduct.TblProductUnit.Title,
                Category1Title = a.First().TblProduct.TblCategory1.Title,
                Category2Title = a.First().TblProduct.TblCategory2.Title,
                Code = a.First().Code,
                Count = a.First().Count,
                edit = "",
                Count2 = 0
            }).ToList();

            if (list != null)
                foreach (ProductList product in list)
                {
                    // As in the first action, each group costs a separate Inventory query using
                    // CountStore and the From* person, office and department.
                    product.Count2 = _db.Inventory(string.IsNullOrEmpty(product.Code) ? null : product.Code, product.Id, model.CountStore, model.FromPerson, model.FromOffice, model.FromOfficeDepartment).SingleOrDefault() ?? 0;
                }
            var inStock = list.Where(a => a.Count2 > 0).ToList();
            var recordsTotal = inStock.Count.ToString();

            // recordsTotal1 is the repository's matching row count before grouping; recordsTotal
            // and data come only from the in-stock groups.
            var result = new { draw, recordsTotal1 = filteredCount.ToString(), recordsTotal = recordsTotal, data = inStock.Skip(start).Take(length) };

            return new JsonResult() { Data = result, JsonRequestBehavior = JsonRequestBehavior.DenyGet, MaxJsonLength = int.MaxValue };
        }
    }
}
