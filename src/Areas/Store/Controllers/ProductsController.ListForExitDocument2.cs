/*
 * Two JSON endpoints return paged lists of entry-document product lines for an exit document. Each
 * list is narrowed by category, store, source person, office or department, and text, and keeps
 * only products with positive inventory. ListForExitDocument_2 first builds a product-to-inventory
 * map, then pages in the repository query and groups that page by product and code.
 * ListForExitDocument2 loads up to 10000 matching lines, groups them by product, asks for each
 * row's inventory, and pages in memory after dropping rows without stock. Both build the sort
 * string from the request's order fields and pass it through SortOrderOrDefault, which falls back
 * to "Id desc" when any part is not a property path of TblEntryDocumentProduct.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Web.Mvc;
using AlvoFen.Interfaces;
using AlvoFen.Models;

namespace AlvoFen.Areas.Store.Controllers
{
    public partial class ProductsController : Controller
    {
        /// <summary>
        /// Returns the draw counter, the filtered count, the total number of product-and-code
        /// groups, and one page of grouped rows.
        /// </summary>
        public JsonResult ListForExitDocument_2(SearchAdvancedProduct model, bool isCode = false)
        {
            // The identity name must be numeric, because Convert.ToInt32 throws on any other text.
            var user = Convert.ToInt32(User.Identity.Name);
            // Holds only products whose inventory is above zero. Its keys later restrict the line
            // filter, and its values fill Count2 for lines without a code.
            var inventoryList = new SortedList<long, decimal>();
            foreach (var product in _db.TblProducts.AsNoTracking()
                .Where(a => (model.Category1 == 0 || a.Category1 == model.Category1) &&
                            (model.Category2 == 0 || a.Category2 == model.Category2)).ToList())
            {
                // Runs one Inventory call per category-matched product, passing a null code.
                // SingleOrDefault gives null when the call returns no value.
                var inventory = _db.Inventory(null, product.Id, model.CountStore, model.FromPerson, model.FromOffice,
                    model.FromOfficeDepartment).SingleOrDefault();

                // A null inventory compares as false here, so both null and zero-stock products
                // are left out.
                if (inventory > 0)
                {
                    inventoryList.Add(product.Id, inventory ?? 0);
                }
            }

            // A store id of -3 is replaced by the stores linked to the current user.
            if (model.Store.Contains(-3))
            {
                model.Store = _db.TblStoreUsers.Where(a => a.User == user).Select(a => a.Store).ToList();
            }

            model.Title = model.Title?.ToFarsi();
            // The filter is an expression tree so the query provider can translate it. The 0, -1
            // and null model values switch their condition off, so Category1 == 0 accepts every
            // category.
            Expression<Func<TblEntryDocumentProduct, bool>> filter = a =>
                inventoryList.Keys.Contains(a.Product)
                && (model.Category1 == 0 || a.TblProduct.Category1 == model.Category1)
                && (model.Category2 == 0 || a.TblProduct.Category2 == model.Category2)
                && (model.Store.Contains(-3) || model.Store.Contains(a.TblProduct.Store))
                && (model.FromStore == -1 || a.TblEntryDocument.Store == model.FromStore)
                && (model.FromPerson == null || a.TblEntryDocument.ToPerson == model.FromPerson)
                && (model.FromOffice == null || a.TblEntryDocument.ToOffice == model.FromOffice)
                && (model.FromOfficeDepartment == null ||
                    a.TblEntryDocument.ToOfficeDepartment == model.FromOfficeDepartment)
                && (string.IsNullOrEmpty(model.Des) || a.Des.Contains(model.Des))
                && (string.IsNullOrEmpty(model.Title) || a.TblProduct.Title.Contains(model.Title))
                && a.Remove == false
                && a.TblEntryDocument.Remove == false
                && a.TblEntryDocument.Temp == false;

            // Convert.ToInt32 turns a missing start or length into 0, and a zero length becomes 20
            // below.
            int skip = Convert.ToInt32(Request["start"]);
            int take = Convert.ToInt32(Request["length"]);
            var searchValue = Request["search[value]"];
            // Draw is echoed back unchanged so the caller can match this response to its request.
            var draw = Request["draw"]; //Counter determine

            // Assumes each order entry's column key is read before its dir key. For example,
            // order[0][column]=2, columns[2][name]=Title and order[0][dir]=asc give "Title asc,".
            var orderBy = "";
            foreach (var item in Request.Form.AllKeys.Where(a => a.StartsWith("order")))
                if (item.EndsWith("[column]"))
                    orderBy += Request["columns[" + Request[item] + "][name]"] + " ";
                else if (item.EndsWith("[dir]")) orderBy += Request[item] + ",";
            take = take == 0 ? 20 : take;
            // Drops the trailing comma before validation, so "Title asc," is checked as "Title
            // asc".
            orderBy = string.IsNullOrEmpty(orderBy) ? "Id desc" : SortOrderOrDefault(orderBy.Substring(0, orderBy.Length - 1), "Id desc");

            // Paging happens in the query here. The returned count is of matching lines, not of
            // groups.
            var (lines, recordsFiltered, _) = _unitOfWork.GetRepository<TblEntryDocumentProduct>()
                .GetOrderedSyncNoTracking(
                    filter,
                    orderBy,
                    "TblProduct.TblStore,TblProduct.TblCategory1,TblProduct.TblCategory2,TblProduct.TblProductUnit,TblProduct,TblEntryDocument", take,
                    skip);
            // Queries the full match set again, without paging, so recordsTotal can count
            // product-and-code groups across all pages.
            var matchingLines = _db.TblEntryDocumentProducts.Where(filter);

            // Group data by productId and productCode simultaneously
            var groupCount = matchingLines.GroupBy(g => new {g.Product, g.Code}).Count();
            // Groups only the current page and takes the first line of each group, so one
            // product-and-code pair split across pages appears on each of those pages. Lines
            // without a code take the product's mapped inventory, which the filter guarantees
            // exists for Single; coded lines count as 1.
            List<ProductList> rows = lines?.GroupBy(g => new {g.Product, g.Code})
                .Select(a => new ProductList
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
                    Count2 = string.IsNullOrEmpty(a.First().Code)
                        ? inventoryList.Single(l => l.Key == a.First().TblProduct.Id).Value
                        : 1
                })?.ToList();

            var data = new
            {
                draw,
                recordsFiltered = recordsFiltered.ToString(),
                recordsTotal = groupCount.ToString(),
                data = rows
            };

            var result = Json(
                data,
                JsonRequestBehavior.AllowGet
            );
            // Raises the serializer limit so a large result does not fail to serialize.
            result.MaxJsonLength = int.MaxValue;
            return result;
        }
        /// <summary>
        /// Returns only products with Show false whose inventory for the row's code is above zero.
        /// The counts are taken after stock filtering.
        /// </summary>
        public JsonResult ListForExitDocument2(SearchAdvancedProduct model, bool isCode = false)
        {
            var user = Convert.ToInt32(User.Identity.Name);
            if (model.Store.Contains(-3))
            {
                model.Store = _db.TblStoreUsers.Where(a => a.User == user).Select(a => a.Store).ToList();
            }

            model.Title = model.Title?.ToFarsi();
            Expression<Func<TblEntryDocumentProduct, bool>> filter = a =>
                (model.Category1 == 0 || a.TblProduct.Category1 == model.Category1)
                && (model.Category2 == 0 || a.TblProduct.Category2 == model.Category2)
                && (model.Store.Contains(-3) || model.Store.Contains(a.TblProduct.Store))
                && (model.FromStore == -1 || a.TblEntryDocument.Store == model.FromStore)
                && (model.FromPerson == null || a.TblEntryDocument.ToPerson == model.FromPerson)
                && (model.FromOffice == null || a.TblEntryDocument.ToOffice == model.FromOffice)
                && (model.FromOfficeDepartment == null ||
                    a.TblEntryDocument.ToOfficeDepartment == model.FromOfficeDepartment)
                && (string.IsNullOrEmpty(model.Des) || a.Des.Contains(model.Des))
                && (string.IsNullOrEmpty(model.Title) || a.TblProduct.Title.Contains(model.Title))
                && a.Remove == false
                && a.TblEntryDocument.Remove == false
                && a.TblEntryDocument.Temp == false
                && a.TblProduct.Show == false;

            int skip = Convert.ToInt32(Request["start"]);
            int take = Convert.ToInt32(Request["length"]);
            var searchValue = Request["search[value]"];
            var draw = Request["draw"]; //Counter determine

            var orderBy = "";
            foreach (var item in Request.Form.AllKeys.Where(a => a.StartsWith("order")))
                if (item.EndsWith("[column]"))
                    orderBy += Request["columns[" + Request[item] + "][name]"] + " ";
                else if (item.EndsWith("[dir]")) orderBy += Request[item] + ",";
            take = take == 0 ? 20 : take;
            orderBy = string.IsNullOrEmpty(orderBy) ? "Id desc" : SortOrderOrDefault(orderBy.Substring(0, orderBy.Length - 1), "Id desc");

            // Reads at most 10000 lines from offset 0. The request's skip and take are applied
            // later in memory, so lines past that limit never reach the result.
            var (lines, _, _) = _unitOfWork.GetRepository<TblEntryDocumentProduct>()
                .GetOrderedSyncNoTracking(
                    filter,
                    orderBy,
                    "TblProduct.TblStore,TblProduct.TblCategory1,TblProduct.TblCategory2,TblProduct.TblProductUnit,TblProduct,TblEntryDocument", 10000,
                    0);
            var matchingLines = _db.TblEntryDocumentProducts.Where(filter);

            // Group data by productId
            var groupCount = matchingLines.GroupBy(g => new {g.Product}).Count();
            // Groups by product only, so the code, description and document come from the first
            // line of each group.
            List<ProductList> rows = lines?.GroupBy(g => new {g.Product})
                .Select(a => new ProductList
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
                })?.ToList();

            // Queries inventory once per grouped row, passing the row's code, or null when the
            // code is empty.
            foreach (var product in rows)
            {
                var inventory = _db.Inventory(string.IsNullOrEmpty(product.Code) ? null : product.Code, product.Id,
                    model.CountStore, model.FromPerson, model.FromOffice, model.FromOfficeDepartment).SingleOrDefault();

                product.Count2 = inventory ?? 0;
            }

            // Zero and negative inventories are dropped before counting and paging.
            var inStock = rows.Where(a => a.Count2 > 0).ToList();
            // Skip and take act on in-stock rows. For example, skip 20 and take 10 return in-stock
            // rows 21 to 30.
            var data = new
            {
                draw,
                recordsFiltered = inStock.Count.ToString(),
                recordsTotal = groupCount.ToString(),
                data = inStock.Skip(skip).Take(take)
            };

            var result = Json(
                data,
                JsonRequestBehavior.AllowGet
            );
            result.MaxJsonLength = int.MaxValue;
            return result;
        }

        /// <summary>
        /// Checks each comma-separated part of the sort string. If any part is invalid, the whole
        /// string is replaced by the fallback, so "Title asc,Foo desc" becomes "Id desc".
        /// </summary>
        private static string SortOrderOrDefault(string orderBy, string fallback)
        {
            foreach (var part in orderBy.Split(','))
            {
                var tokens = part.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);
                // An empty part, such as one between ",,", has no tokens and fails. So does any
                // part with more than a path and a direction.
                if (tokens.Length == 0 || tokens.Length > 2 || !IsSortPath(typeof(TblEntryDocumentProduct), tokens[0]))
                    return fallback;
                // The direction may be omitted, and case is ignored, so "title DESC" passes.
                if (tokens.Length == 2 &&
                    !new[] {"asc", "desc", "ascending", "descending"}.Contains(tokens[1], StringComparer.OrdinalIgnoreCase))
                    return fallback;
            }

            return orderBy;
        }

        /// <summary>
        /// Resolves a dotted path one property at a time, ignoring case, and passes each property's
        /// type to the next step. For example, "tblproduct.title" walks TblProduct and then its
        /// Title.
        /// </summary>
        private static bool IsSortPath(Type type, string path)
        {
            foreach (var name in path.Split('.'))
            {
                var property = type.GetProperty(name,
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                // An unknown name at any step rejects the whole path.
                if (property == null) return false;
                type = property.PropertyType;
            }

            return true;
        }
    }
}
