/*
 * Drives the products and entry documents of the Store area over HTTP and checks the effects in
 * the database: product create, edit and delete, entry document lines and drafts, soft and full
 * removal, repeated asset codes, and the stock lists used to pick items for exit documents. Seed
 * writes a store held by admin, two products and an empty draft entry document from a base b.
 * Tests renumber rows the application inserts so they stay within their own hundred ids. Table's
 * fixed ordering sets the row order the assertions expect.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace AlvoFen.Tests
{
    /// <summary>Products, products available to issue, entry documents (Store area). Rows 3000-3999, 100 per test.</summary>
    [Collection("App")]
    public class StoreProductTests
    {
        private readonly AppFixture _app;

        public StoreProductTests(AppFixture app)
        {
            _app = app;
        }

        // Store b (held by admin), products b+1 (plain) and b+2 (asset); entry document b+1 into store b (a draft, no lines).
        private void Seed(int b)
        {
            // Store b is tied to user 1 through TblStoreUser. Product b+1 has Category1 1 and b+2
            // has Category1 2. Entry document b+1 has request id R{b}, Temp 1 and no lines.
            _app.Sql($@"INSERT INTO TblStore (Id, Title, Des) VALUES ({b}, 'انبار {b}', '');
INSERT INTO TblStoreUser (Id, [User], Store) VALUES ({b}, 1, {b});
INSERT INTO TblProduct (Id, Title, Category1, Category2, Unit, Store, Threshold, Requestable, Repairable, Show, Remove, Des) VALUES
 ({b + 1}, 'کاغذ {b}', 1, 1, 1, {b}, 0, 1, 0, 0, 0, ''), ({b + 2}, 'رایانه {b}', 2, 1, 1, {b}, 0, 1, 0, 1, 0, '');
INSERT INTO TblEntryDocument (Id, Date, RequestDate, RequestId, DocumentType, Store, [User], Count, Temp, Type, Remove) VALUES
 ({b + 1}, '2024-04-01 10:00:00', '2024-04-01 00:00:00', 'R{b}', 1, {b}, 1, 0, 1, 1, 0);");
        }
        // A table as site.js fills it: the DataTables parameters plus the filter form's fields.
        private static Task<JToken> Table(HttpClient client, string url, params (string, string)[] fields)
        {
            // A length of 1000 fetches every row in one page, and column 0 named Id sorted desc
            // puts newer rows first.
            return AppFixture.Post(client, url, fields.Concat(new[] { ("draw", "1"), ("start", "0"), ("length", "1000"),
                ("columns[0][name]", "Id"), ("order[0][column]", "0"), ("order[0][dir]", "desc") }).ToArray());
        }

        private static string Number(JToken value)
        {
            // Drops trailing zeros so counts compare as text: 10.00 becomes "10" and 2.50 becomes
            // "2.5".
            return ((decimal)value).ToString("0.##");
        }

        private static Task<JToken> AddProduct(HttpClient client, int document, int product, string count, string code)
        {
            // Posts without a page token and with an empty expiration. code may hold several codes
            // separated by newlines.
            return AppFixture.Post(client, "/Store/EntryDocuments/AddProduct", ("id", document.ToString()), ("product", product.ToString()),
                ("count", count), ("code", code), ("name", "کالا"), ("expiration", ""));
        }
        [Fact]
        public async Task ProductIsCreatedWithPersianLettersEditedAndListed()
        {
            var client = _app.SignIn();
            Assert.Contains("/Store/Products/Items", await client.GetStringAsync("/Store/Products"));
            Assert.Contains("/Store/Products/ListForExitDocument", await client.GetStringAsync("/Store/Products/ModalItems2"));
            // The title is typed with Arabic kaf and yeh. The update below finds the row only by
            // the Persian forms of those letters, so the save must have changed them.
            var created = await AppFixture.Submit(client, "/Store/Products/Create", "/Store/Products/Create", ("Title", "كاغذ يادداشت 3001"),
                ("Category1", "1"), ("Category2", "0"), ("Unit", "1"), ("Store", "1"), ("Threshold", "5"),
                ("Requestable", "true"), ("Repairable", "false"), ("Show", "false"), ("Des", ""));
            Assert.Equal("/Store/Products", created.Headers.Location.ToString());
            _app.Sql("UPDATE TblProduct SET Id = 3001 WHERE Title = 'کاغذ یادداشت 3001';");
            // Category2 was posted as 0 and reads back as 1, with Unit 1 and Threshold 5.
            Assert.Equal("1|1|5", _app.Sql("SELECT Category2, Unit, Threshold FROM TblProduct WHERE Id = 3001;"));

            // The edit also posts Arabic letters, and the title reads back with Persian ones.
            var edited = await AppFixture.Submit(client, "/Store/Products/Edit/3001", "/Store/Products/Edit/3001", ("Id", "3001"), ("Remove", "False"),
                ("Title", "كاغذ A4 3001"), ("Category1", "2"), ("Category2", "1"), ("Unit", "5"), ("Store", "1"), ("Threshold", "2"),
                ("Requestable", "false"), ("Repairable", "false"), ("Show", "false"), ("Des", "بسته ای"));
            Assert.Equal(HttpStatusCode.Redirect, edited.StatusCode);
            Assert.Equal("کاغذ A4 3001|2|5", _app.Sql("SELECT Title, Category1, Unit FROM TblProduct WHERE Id = 3001;"));

            var items = await AppFixture.Json(await client.GetAsync("/Store/Products/Items"));
            Assert.Equal("اموال", (string)items.Single(a => (int)a["Id"] == 3001)["CategoryTitle1"]);
            var statuses = await AppFixture.Json(await client.GetAsync("/Store/Products/Status"));
            Assert.Contains("سالم", statuses.Select(a => (string)a["Title"]));
        }

        [Fact]
        public async Task ProductInALiveDocumentIsNotDeleted()
        {
            Seed(3100);
            _app.Sql(@"INSERT INTO TblEntryDocumentProduct (Id, EntryDocument, Product, Code, Remove, [Exit], Count, Date, Status) VALUES
 (3101, 3101, 3101, '', 0, 0, 5, '2024-04-01 10:00:00', 1), (3102, 3101, 3102, 'A3102', 1, 0, 1, '2024-04-01 10:00:00', 1);");
            var client = _app.SignIn();
            // Delete refuses product 3101 and leaves its Remove at 0.
            var refused = await AppFixture.Post(client, "/Store/Products/Delete", ("id", "3101"));
            Assert.False((bool)refused["Result"]);
            Assert.Contains("این کالا در سندی وجود دارد", (string)refused["Msg"]);
            Assert.Equal("0", _app.Sql("SELECT Remove FROM TblProduct WHERE Id = 3101;"));

            // a removed line, or a line of a removed document, does not hold the product
            Assert.True((bool)(await AppFixture.Post(client, "/Store/Products/Delete", ("id", "3102")))["Result"]);
            // Removing the document frees product 3101, though its line itself is not removed.
            _app.Sql("UPDATE TblEntryDocument SET Remove = 1 WHERE Id = 3101;");
            Assert.True((bool)(await AppFixture.Post(client, "/Store/Products/Delete", ("id", "3101")))["Result"]);
            // Both products are marked removed rather than deleted, and Items no longer lists
            // them.
            Assert.Equal("1|1", _app.Sql("SELECT group_concat(Remove, '|') FROM TblProduct WHERE Id IN (3101, 3102);"));
            var items = await AppFixture.Json(await client.GetAsync("/Store/Products/Items"));
            Assert.DoesNotContain(items, a => (int)a["Id"] > 3100 && (int)a["Id"] < 3103);
        }

        [Fact]
        public async Task EntryDocumentLinesAreListedAndEndTheDraft()
        {
            Seed(3200);
            var client = _app.SignIn();
            Assert.Contains("/Store/EntryDocuments/List", await client.GetStringAsync("/Store/EntryDocuments"));
            Assert.Contains("RequestReason", await client.GetStringAsync("/Store/EntryDocuments/Create"));
            Assert.Contains("/Store/EntryDocuments/ListProduct/3201", await client.GetStringAsync("/Store/EntryDocuments/Edit/3201"));
            // DoesRequestIdExist answers the text "True" for the seeded R3200.
            Assert.Equal("True", await client.GetStringAsync("/Store/EntryDocuments/DoesRequestIdExist?requestId=R3200"));

            Assert.True((bool)(await AddProduct(client, 3201, 3201, "10", ""))["Result"]);
            // Count 2 with two codes on separate lines becomes two lines of count 1, one per code,
            // as the list below shows.
            Assert.True((bool)(await AddProduct(client, 3201, 3202, "2", "A3201\nA3202"))["Result"]);
            // Adding lines ended the draft, so Temp reads 0.
            Assert.Equal("0", _app.Sql("SELECT Temp FROM TblEntryDocument WHERE Id = 3201;"));
            var first = int.Parse(_app.Sql("SELECT MIN(Id) FROM TblEntryDocumentProduct WHERE EntryDocument = 3201;"));
            // Shifts the three new lines so the lowest id becomes 3211; for example, ids 57, 58
            // and 59 become 3211, 3212 and 3213.
            _app.Sql($"UPDATE TblEntryDocumentProduct SET Id = Id - {first} + 3211 WHERE EntryDocument = 3201;"); // into this test's rows

            var lines = (await Table(client, "/Store/EntryDocuments/ListProduct/3201"))["data"];
            // In descending Id order, A3202 was added last, then A3201, then the 10 of 3201.
            Assert.Equal(new[] { "A3202|1", "A3201|1", "|10" }, lines.Select(a => a["Code"] + "|" + Number(a["Count"])));
            var list2 = (await Table(client, "/Store/Products/List2", ("DocumentId", "3201")))["data"];
            Assert.Equal(new[] { "A3202", "A3201", "" }, list2.Select(a => (string)a["Code"]));
            Assert.Equal("کاغذ 3200", (string)list2.Last()["Title"]);
            var documents = (await Table(client, "/Store/EntryDocuments/List", ("Product", "3201")))["data"];
            // Sum is 12, the 10 of 3201 plus the two items of 3202, so it counts the whole
            // document and not only the filtered product.
            Assert.Equal(12, (int)documents.Single()["Sum"]);
            // the description text is also looked for in the request reason
            _app.Sql("UPDATE TblEntryDocument SET RequestReason = 'خرید 3200' WHERE Id = 3201;");
            Assert.Equal(3201, (int)(await Table(client, "/Store/EntryDocuments/List", ("Des", "خرید 3200")))["data"].Single()["Id"]);

            // removing every line makes it a draft again
            foreach (var id in lines.Select(a => (string)a["Id"]))
                Assert.True((bool)(await AppFixture.Post(client, "/Store/EntryDocuments/DeleteProduct", ("id", id)))["Result"]);
            // With no line left, Temp returns to 1. The default list then hides the document, and
            // only Temp=true shows it.
            Assert.Equal("1", _app.Sql("SELECT Temp FROM TblEntryDocument WHERE Id = 3201;"));
            Assert.Empty((await Table(client, "/Store/EntryDocuments/List", ("Product", "3201")))["data"]);
            Assert.Single((await Table(client, "/Store/EntryDocuments/List", ("Product", "3201"), ("Temp", "true")))["data"]);
        }

        [Fact]
        public async Task EntryDocumentIsRemovedSoftlyOrForGood()
        {
            Seed(3300);
            _app.Sql(@"INSERT INTO TblEntryDocument (Id, Date, RequestDate, RequestId, DocumentType, Store, [User], Count, Temp, Type, Remove) VALUES
 (3302, '2024-04-01 10:00:00', '2024-04-01 00:00:00', 'R3302', 1, 3300, 1, 0, 1, 1, 0),
 (3303, '2024-04-01 10:00:00', '2024-04-01 00:00:00', 'R3303', 1, 3300, 1, 0, 1, 1, 0);");
            var client = _app.SignIn();
            // Delete answers JSON and Delete2 redirects, but both only set Remove to 1.
            Assert.True((bool)(await AppFixture.Json(await AppFixture.Submit(client, "/Store/EntryDocuments", "/Store/EntryDocuments/Delete", ("id", "3301"))))["Result"]);
            var delete2 = await AppFixture.Submit(client, "/Store/EntryDocuments", "/Store/EntryDocuments/Delete2", ("id", "3302"));
            Assert.Equal("/Store/EntryDocuments", delete2.Headers.Location.ToString());
            Assert.Equal("1|1", _app.Sql("SELECT group_concat(Remove, '|') FROM TblEntryDocument WHERE Id IN (3301, 3302);"));
            // A removed document's request id no longer counts as taken.
            Assert.Equal("False", await client.GetStringAsync("/Store/EntryDocuments/DoesRequestIdExist?requestId=R3301"));

            // _DeleteConfirmed removes the row itself.
            var confirmed = await AppFixture.Submit(client, "/Store/EntryDocuments/_Delete/3303", "/Store/EntryDocuments/_DeleteConfirmed", ("Id", "3303"));
            Assert.Equal("/Store/EntryDocuments", confirmed.Headers.Location.ToString());
            Assert.Equal("0", _app.Sql("SELECT COUNT(*) FROM TblEntryDocument WHERE Id = 3303;"));
        }

        [Fact]
        public async Task RemovingEntryDocumentsNeedsTheDeleteRoleAndThePagesToken()
        {
            Seed(3800);
            _app.Sql(@"INSERT INTO TblUserGroup (Id, Title, Des) VALUES (3800, 'بدون نقش انبار', '');
INSERT INTO TblUser (Id, UserName, Password, Person, ImportantMessage, Creator, [Group], AccessTo, FoodReservationLock, LastTime, LastTimeLogout)
 VALUES (3800, 'store3800', 'p', 1, 0, 1, 3800, 1, 0, '2024-01-01 00:00:00', '2024-01-01 00:00:00');");
            var admin = _app.SignIn();
            var norole = _app.SignIn("store3800", "p");
            foreach (var action in new[] { "Delete", "Delete2", "_DeleteConfirmed" })
            {
                // The user has no role, so each action redirects to login. A missing Location
                // makes the action name the searched text, so the failure names the action.
                var refused = await AppFixture.Submit(norole, "/Store/EntryDocuments/_Delete/3801", "/Store/EntryDocuments/" + action, ("id", "3801"));
                Assert.Contains("/Account/Login", refused.Headers.Location?.ToString() ?? action);
                // The reply is not checked here. The final check that Remove on 3801 is still 0
                // shows that neither the role-less posts nor these tokenless ones removed it.
                await admin.PostAsync("/Store/EntryDocuments/" + action, AppFixture.Form(("id", "3801"))); // no token
            }
            // Both import pages, read with GET, also redirect the role-less user to login.
            foreach (var import in new[] { "/Store/EntryDocuments/OldImportDocumentDeleteEmpty", "/Store/Products/Store" })
                Assert.Contains("/Account/Login", (await norole.GetAsync(import)).Headers.Location?.ToString() ?? import);
            Assert.Equal("0", _app.Sql("SELECT Remove FROM TblEntryDocument WHERE Id = 3801;"));
        }

        [Fact]
        public async Task RepeatedAssetCodeIsRefused()
        {
            Seed(3400);
            // Code A3401 is already used by a live line of product 3402.
            _app.Sql(@"INSERT INTO TblEntryDocumentProduct (Id, EntryDocument, Product, Code, Remove, [Exit], Count, Date, Status) VALUES
 (3401, 3401, 3402, 'A3401', 0, 0, 1, '2024-04-01 10:00:00', 1);");
            var client = _app.SignIn();
            // A single repeated code refuses the whole add, even alongside the new code A3402, and
            // the document keeps its one line.
            foreach (var codes in new[] { "A3401", "A3402\nA3401" })
            {
                var refused = await AddProduct(client, 3401, 3402, "2", codes);
                Assert.False((bool)refused["Result"]);
                Assert.Contains("رمز اموال تکراری", (string)refused["Msg"]);
            }
            Assert.Equal("1", _app.Sql("SELECT COUNT(*) FROM TblEntryDocumentProduct WHERE EntryDocument = 3401;"));
            Assert.True((bool)(await AddProduct(client, 3401, 3402, "1", "A3402"))["Result"]);
            // Moves the accepted line into this test's ids.
            _app.Sql("UPDATE TblEntryDocumentProduct SET Id = 3402 WHERE Code = 'A3402';");

            // beside a line without a code, more items than codes: those without a code repeat none
            _app.Sql("INSERT INTO TblEntryDocumentProduct (Id, EntryDocument, Product, Code, Remove, [Exit], Count, Date, Status) VALUES (3403, 3401, 3401, '', 0, 0, 5, '2024-04-01 10:00:00', 1);");
            // Count 2 with one code gives a line A3404 of count 1, plus the second item as a line
            // of count 1 without a code.
            Assert.True((bool)(await AddProduct(client, 3401, 3402, "2", "A3404"))["Result"]);
            // The second update moves that uncoded new line, whose id is above 3405, to 3405.
            _app.Sql("UPDATE TblEntryDocumentProduct SET Id = 3404 WHERE Code = 'A3404'; UPDATE TblEntryDocumentProduct SET Id = 3405 WHERE EntryDocument = 3401 AND Id > 3405;");
            Assert.Equal("A3404|1\n|1", _app.Sql("SELECT Code, Count FROM TblEntryDocumentProduct WHERE Id IN (3404, 3405) ORDER BY Id;"));
        }

        [Fact]
        public async Task StockAfterAnEntryAndExitsIsShownForAStoreAPersonAnOfficeAndADepartment()
        {
            // into store 3500: 10 of 3501 and codes A3501, A3502 of 3502; out of it: 3 of 3501 and A3501 to person 1,
            // 4 of 3501 to office 1, department 1
            Seed(3500);
            // Exit document 3502 names person 1 with Store -1, and 3503 names office 1 and
            // department 1 with Store -2. Both take from store 3500.
            _app.Sql(@"UPDATE TblEntryDocument SET Temp = 0 WHERE Id = 3501;
INSERT INTO TblEntryDocument (Id, Date, RequestDate, RequestId, DocumentType, Store, FromStore, ToPerson, ToOffice, ToOfficeDepartment, [User], Count, Temp, Type, Remove) VALUES
 (3502, '2024-04-02 10:00:00', '2024-04-02 00:00:00', '3502', 1, -1, 3500, 1, NULL, NULL, 1, 0, 0, 0, 0),
 (3503, '2024-04-02 10:00:00', '2024-04-02 00:00:00', '3503', 1, -2, 3500, NULL, 1, 1, 1, 0, 0, 0, 0);
INSERT INTO TblEntryDocumentProduct (Id, EntryDocument, Product, Code, Remove, [Exit], Count, Date, Status) VALUES
 (3501, 3501, 3501, '', 0, 0, 10, '2024-04-01 10:00:00', 1), (3502, 3501, 3502, 'A3501', 0, 0, 1, '2024-04-01 10:00:00', 1),
 (3503, 3501, 3502, 'A3502', 0, 0, 1, '2024-04-01 10:00:00', 1), (3504, 3502, 3501, '', 0, 1, 3, '2024-04-02 10:00:00', 1),
 (3505, 3502, 3502, 'A3501', 0, 1, 1, '2024-04-02 10:00:00', 1), (3506, 3503, 3501, '', 0, 1, 4, '2024-04-02 10:00:00', 1);");
            var client = _app.SignIn();
            // Each case pairs filter fields with the expected Id+Code:Count2 texts. Store 3500 has
            // 10 − 3 − 4 = 3 of 3501 left and only A3502 of 3502, since A3501 went out. Person 1
            // holds 3 and A3501, and the office and its department hold 4.
            var cases = new[]
            {
                (new[] { ("CountStore", "3500") }, new[] { "3501:3", "3502A3502:1" }),
                (new[] { ("CountStore", "0") }, new[] { "3501:3", "3502A3502:1" }), // every store
                (new[] { ("CountStore", "0"), ("FromPerson", "1") }, new[] { "3501:3", "3502A3501:1" }),
                (new[] { ("CountStore", "0"), ("FromOffice", "1") }, new[] { "3501:4" }),
                (new[] { ("CountStore", "0"), ("FromOfficeDepartment", "1") }, new[] { "3501:4" })
            };
            // The three list actions must give the same counts for every case.
            foreach (var variant in new[] { "ListForExitDocument", "ListForExitDocument__", "ListForExitDocument2" })
                foreach (var (fields, expected) in cases)
                {
                    var data = (await Table(client, "/Store/Products/" + variant, fields.Concat(new[] { ("FromStore", "-1") }).ToArray()))["data"];
                    // Keeps only products 3501 and 3502 so rows of other tests do not affect the
                    // comparison. The texts are sorted before comparing.
                    var mine = data.Where(a => (int)a["Id"] > 3500 && (int)a["Id"] < 3503).Select(a => a["Id"] + (string)a["Code"] + ":" + Number(a["Count2"]));
                    // ListForExitDocument2 lists products without asset codes only
                    Assert.Equal(expected.Where(a => variant != "ListForExitDocument2" || a.StartsWith("3501")), mine.OrderBy(a => a));
                }
            // ListForExitDocument_2 counts by product (each listed code as one)
            var byProduct = (await Table(client, "/Store/Products/ListForExitDocument_2", ("FromStore", "-1"), ("CountStore", "0"), ("FromOffice", "1"), ("Category1", "1")))["data"];
            // Office 1 holds 4 of 3501, and Category1 1 leaves only that product.
            Assert.Equal("4", Number(byProduct.Single(a => (int)a["Id"] == 3501)["Count2"]));
        }

        [Fact]
        public async Task ProductsToIssueArePagedAfterGroupingAndStock()
        {
            // lines from newest: 3705 takes A3701 out again, A3702 is in, two lines bring 10 of 3701
            Seed(3700);
            // Store 3700 gets plain lines of 4 and 6 of 3701 and codes A3701 and A3702 of 3702.
            // Exit document 3702 takes A3701 out again.
            _app.Sql(@"UPDATE TblEntryDocument SET Temp = 0 WHERE Id = 3701;
INSERT INTO TblEntryDocument (Id, Date, RequestDate, RequestId, DocumentType, Store, FromStore, ToPerson, [User], Count, Temp, Type, Remove) VALUES
 (3702, '2024-04-02 10:00:00', '2024-04-02 00:00:00', '3702', 1, -1, 3700, 1, 1, 0, 0, 0, 0);
INSERT INTO TblEntryDocumentProduct (Id, EntryDocument, Product, Code, Remove, [Exit], Count, Date, Status) VALUES
 (3701, 3701, 3701, '', 0, 0, 4, '2024-04-01 10:00:00', 1), (3702, 3701, 3701, '', 0, 0, 6, '2024-04-01 10:00:00', 1),
 (3703, 3701, 3702, 'A3701', 0, 0, 1, '2024-04-01 10:00:00', 1), (3704, 3701, 3702, 'A3702', 0, 0, 1, '2024-04-01 10:00:00', 1),
 (3705, 3702, 3702, 'A3701', 0, 1, 1, '2024-04-02 10:00:00', 1);");
            var client = _app.SignIn();
            foreach (var variant in new[] { "ListForExitDocument", "ListForExitDocument__" })
            {
                var rows = new List<string>();
                foreach (var start in new[] { "0", "1" })
                {
                    // One row per page, at start 0 and then 1.
                    var page = await AppFixture.Post(client, "/Store/Products/" + variant, ("Store", "3700"), ("FromStore", "-1"), ("CountStore", "3700"),
                        ("draw", "1"), ("start", start), ("length", "1"));
                    // recordsTotal is 2 for five lines, so lines are grouped and spent codes
                    // dropped before paging. The 4 + 6 make one row of 10, and A3701, which came
                    // in and went out, gives no row.
                    Assert.Equal("2", (string)page["recordsTotal"]);
                    rows.AddRange(page["data"].Select(a => a["Id"] + (string)a["Code"] + ":" + Number(a["Count2"])));
                }
                // Across the two pages, the coded A3702 comes first and the plain 3701 with 10
                // second.
                Assert.Equal(new[] { "3702A3702:1", "3701:10" }, rows);
            }
        }

        [Fact]
        public async Task CreateAndEditSavesEndAtTheExpiryRedirect()
        {
            Seed(3600);
            var client = _app.SignIn();
            // The create answers with a redirect to "/", and no document with R3602 is saved.
            var created = await AppFixture.Submit(client, "/Store/EntryDocuments/Create", "/Store/EntryDocuments/Create", ("Store", "3600"), ("DocumentType", "1"),
                ("Agents", "1"), ("RequestId", "R3602"), ("RequestDate", "2024-04-01"), ("RequestReason", "خرید"), ("Des", ""));
            Assert.Equal(HttpStatusCode.Redirect, created.StatusCode);
            Assert.Equal("/", created.Headers.Location.ToString());
            Assert.Equal("0", _app.Sql("SELECT COUNT(*) FROM TblEntryDocument WHERE RequestId = 'R3602';"));

            // The edit also redirects to "/" and leaves 3601's request id and document type as
            // seeded.
            var edited = await AppFixture.Submit(client, "/Store/EntryDocuments/Edit/3601", "/Store/EntryDocuments/Edit/3601", ("Id", "3601"), ("DocumentType", "2"),
                ("Agents", ""), ("RequestId", "R3603"), ("RequestDate", "2024-04-05"), ("RequestReason", "تغییر"), ("Des", ""));
            Assert.Equal(HttpStatusCode.Redirect, edited.StatusCode);
            Assert.Equal("/", edited.Headers.Location.ToString());
            Assert.Equal("R3600|1", _app.Sql("SELECT RequestId, DocumentType FROM TblEntryDocument WHERE Id = 3601;"));
        }
    }
}
