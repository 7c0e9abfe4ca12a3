/*
 * Drives the Store area's exit documents and bills of lading through signed-in HTTP clients, then
 * reads the database to check what each request changed. Seed and SeedBill write the rows a test
 * needs from a base b, so each test keeps to its own hundred ids. AddProduct and Bill wrap
 * AppFixture.Submit, which loads a page and posts a form with that page's token. In the seeded
 * rows an entry document has Type 1 and a Store, while an exit document has Type 0, Store -1 and
 * FromStore b.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace AlvoFen.Tests
{
    /// <summary>Exit documents and bills of lading (Store area). Rows 4000-4999, 100 per test.</summary>
    [Collection("App")]
    public class StoreDocumentTests
    {
        private readonly AppFixture _app;

        public StoreDocumentTests(AppFixture app)
        {
            _app = app;
        }

        // Store b, products b+1 (plain, threshold 2) and b+2 (asset, code AC-b), person b; entry document b+1 brings
        // 5 of b+1 and one b+2 into store b; exit document b+2 (draft) from store b to person b.
        private void Seed(int b)
        {
            // Exit document b+2 starts as a draft (Temp 1) with no lines. The only stock in store
            // b is the entry's 5 of b+1 and the coded item of b+2, which later stock checks count
            // against.
            _app.Sql($@"INSERT INTO TblStore (Id, Title, Des) VALUES ({b}, 'انبار {b}', '');
INSERT INTO TblProductUnit (Id, Title) VALUES ({b}, 'عدد');
INSERT INTO TblProduct (Id, Title, Category1, Category2, Unit, Store, Threshold, Requestable, Repairable, Show, Remove, Des) VALUES
 ({b + 1}, 'کاغذ {b}', 0, 0, {b}, {b}, 2, 1, 0, 0, 0, ''), ({b + 2}, 'رایانه {b}', 0, 0, {b}, {b}, 0, 1, 0, 1, 0, '');
INSERT INTO TblPerson (Id, Name, Family, NationalCode, PersonnelCode, FamilyRelationship, BirthDate, OfficeDepartment, [Group], Disable, Retierd, ShiftWorker, DayWorker, FoodReservAccess)
 VALUES ({b}, 'علی', 'رضایی {b}', '{b}', 'P{b}', 0, '1980-01-01 00:00:00', 1, 1, 0, 0, 0, 0, 0);
INSERT INTO TblEntryDocument (Id, Date, RequestDate, RequestId, DocumentType, Store, FromStore, ToPerson, [User], Count, Temp, Type, Remove) VALUES
 ({b + 1}, '2024-04-01 10:00:00', '2024-04-01 00:00:00', '1', 1, {b}, 0, NULL, 1, 0, 0, 1, 0),
 ({b + 2}, '2024-04-02 10:00:00', '2024-04-02 00:00:00', '2', 1, -1, {b}, {b}, 1, 0, 1, 0, 0);
INSERT INTO TblEntryDocumentProduct (Id, EntryDocument, Product, Code, Remove, Exit, Count, Date, Status) VALUES
 ({b + 1}, {b + 1}, {b + 1}, '', 0, 0, 5, '2024-04-01 10:00:00', 1), ({b + 2}, {b + 1}, {b + 2}, 'AC-{b}', 0, 0, 1, '2024-04-01 10:00:00', 1);");
        }

        // Seed, then exit document b+2 holds lines b+3 (2 of b+1) and b+4 (b+2, its code) and is no draft;
        // bill of lading b+3 (draft, to person b, office 1) holds the lines named in onBill.
        private void SeedBill(int b, string onBill)
        {
            Seed(b);
            // onBill is pasted into an IN list. With b 4300, "0" puts no line on the bill; with b
            // 4500, "4503, 4504" puts both exit lines on it.
            _app.Sql($@"UPDATE TblEntryDocument SET Temp = 0 WHERE Id = {b + 2};
INSERT INTO TblEntryDocumentProduct (Id, EntryDocument, Product, Code, Remove, Exit, Count, Date, Status) VALUES
 ({b + 3}, {b + 2}, {b + 1}, '', 0, 1, 2, '2024-04-02 10:00:00', 1), ({b + 4}, {b + 2}, {b + 2}, 'AC-{b}', 0, 1, 1, '2024-04-02 10:00:00', 1);
INSERT INTO TblBillOfLading (Id, Date, ToPerson, Office, ReqeustId, [User], Store, Number, Remove, IsCancel, Temp, Lock, RequestDate) VALUES
 ({b + 3}, '2024-04-03 10:00:00', {b}, 1, 0, 1, 0, 'B{b}', 0, 0, 1, 0, '2024-04-03 00:00:00');
UPDATE TblEntryDocumentProduct SET Lading = {b + 3} WHERE Id IN ({onBill});");
        }
        /// <summary>
        /// Always adds to exit document b+2, with store b posted as countStore and a fixed name.
        /// The JSON reply carries Result and Msg, plus MsgWarning on a threshold warning.
        /// </summary>
        private static async Task<JToken> AddProduct(HttpClient client, int b, int product, string count, string code)
        {
            return await AppFixture.Json(await AppFixture.Submit(client, $"/Store/ExitDocuments/Edit/{b + 2}", "/Store/ExitDocuments/AddProduct", ("product", product.ToString()),
                ("count", count), ("id", (b + 2).ToString()), ("code", code), ("name", "کالا"), ("countStore", b.ToString())));
        }

        // A form of the bill's page posted with its token.
        private static async Task<JToken> Bill(HttpClient client, int bill, string action, params (string, string)[] fields)
        {
            return await AppFixture.Json(await AppFixture.Submit(client, $"/Store/Ladings/Edit/{bill}", "/Store/Ladings/" + action, fields));
        }
        [Fact]
        public async Task ExitDocumentTakesProductsListsAndPrints()
        {
            Seed(4100);
            var client = _app.SignIn();
            Assert.Contains("/Store/ExitDocuments/List", await client.GetStringAsync("/Store/ExitDocuments"));
            Assert.Contains("/Store/ExitDocuments/AddProduct", await client.GetStringAsync("/Store/ExitDocuments/Edit/4102"));

            // The first line turns the draft into a kept document: the row reads Count 2, Exit 1,
            // and the document's Temp reads 0, shown as "2|1|0".
            var added = await AddProduct(client, 4100, 4101, "2", "");
            Assert.True((bool)added["Result"], (string)added["Msg"]);
            Assert.Equal("2|1|0", _app.Sql("SELECT Count, Exit, (SELECT Temp FROM TblEntryDocument WHERE Id = 4102) FROM TblEntryDocumentProduct WHERE EntryDocument = 4102;"));

            // A second add of the same product does not make a new line. ListProduct below returns
            // a single line with Count 3, that is 2 + 1.
            await AddProduct(client, 4100, 4101, "1", "");
            var list = await AppFixture.Post(client, "/Store/ExitDocuments/List", ("Product", "4101"), ("draw", "1"), ("start", "0"), ("length", "10"));
            Assert.Equal(4102, (long)list["data"].Single()["Id"]);
            // the text is looked for in the description or the reason; counted: the documents found, then all
            _app.Sql(@"UPDATE TblEntryDocument SET Des = 'شرح 4100' WHERE Id = 4102;
INSERT INTO TblEntryDocument (Id, Date, RequestDate, RequestId, DocumentType, Store, FromStore, ToPerson, [User], Count, Temp, Type, Remove, RequestReason) VALUES
 (4105, '2024-04-02 10:00:00', '2024-04-02 00:00:00', '5', 1, -1, 4100, 4100, 1, 0, 0, 0, 0, 'شرح 4100'), (4106, '2024-04-02 10:00:00', '2024-04-02 00:00:00', '6', 1, -1, 4100, 4100, 1, 0, 0, 0, 0, 'دیگر');");
            // Document 4105 matches by its request reason and 4102 by its description, while 4106
            // matches neither. They come back with the higher id first.
            var found = await AppFixture.Post(client, "/Store/ExitDocuments/List", ("Des", "شرح 4100"), ("draw", "1"), ("start", "0"), ("length", "10"));
            Assert.Equal(new[] { 4105L, 4102L }, found["data"].Select(a => (long)a["Id"]));
            // recordsFiltered counts the two matches, while recordsTotal equals every exit
            // document that is neither removed nor a draft, so the total ignores the filter.
            Assert.Equal("2|" + _app.Sql("SELECT COUNT(*) FROM TblEntryDocument WHERE Type = 0 AND Remove = 0 AND Temp = 0;"), found["recordsFiltered"] + "|" + found["recordsTotal"]);
            var lines = await AppFixture.Post(client, "/Store/ExitDocuments/ListProduct?id=4102", ("draw", "1"));
            Assert.Equal("کاغذ 4100", (string)lines["data"].Single()["ProductName"]);
            Assert.Equal(3m, (decimal)lines["data"].Single()["Count"]);

            // GetReport1 is fetched without an id, yet it holds document 4102's product and
            // person. The test relies on the earlier ReportItems/4102 request to choose the
            // document for this client.
            Assert.Contains("/Store/ExitDocuments/GetReport1", await client.GetStringAsync("/Store/ExitDocuments/ReportItems/4102"));
            var report = await client.GetStringAsync("/Store/ExitDocuments/GetReport1");
            Assert.Contains("NReport1", report);
            Assert.Contains("کاغذ 4100", report);
            Assert.Contains("رضایی 4100", report);
        }

        [Fact]
        public async Task AddProductChecksStockThresholdAndAssetCodes()
        {
            Seed(4200);
            var client = _app.SignIn();
            // Store 4200 holds 5 of product 4201, so asking for 6 is refused with a stock message
            // and adds no line.
            var beyond = await AddProduct(client, 4200, 4201, "6", "");
            Assert.False((bool)beyond["Result"]);
            Assert.Contains("موجودی", (string)beyond["Msg"]);

            // Asking for 3 leaves 5 − 3 = 2, which reaches the threshold of 2. The line is added,
            // but MsgWarning carries a threshold warning.
            var toThreshold = await AddProduct(client, 4200, 4201, "3", "");
            Assert.True((bool)toThreshold["Result"]);
            Assert.Contains("آستانه", (string)toThreshold["MsgWarning"]);

            // Product 4202 needs a code. Code AC-4200 came in with 4202, so it is refused for 4201
            // and accepted for 4202.
            var noCode = await AddProduct(client, 4200, 4202, "1", "");
            Assert.Contains("رمز اموال", (string)noCode["Msg"]);
            var otherProducts = await AddProduct(client, 4200, 4201, "1", "AC-4200");
            Assert.False((bool)otherProducts["Result"]);
            Assert.Contains("کالای دیگری", (string)otherProducts["Msg"]);
            Assert.True((bool)(await AddProduct(client, 4200, 4202, "1", "AC-4200"))["Result"]);

            // Only the accepted adds left lines, 3 of 4201 and 1 of 4202. The helper joins columns
            // with "|" and rows with a newline.
            Assert.Equal("4201|3\n4202|1", _app.Sql("SELECT Product, Count FROM TblEntryDocumentProduct WHERE EntryDocument = 4202 ORDER BY Product;"));
        }

        [Fact]
        public async Task BillOfLadingTakesLinesAndDocumentsAndPrints()
        {
            // "0" matches no line, so bill 4303 starts empty and as a draft.
            SeedBill(4300, "0");
            var client = _app.SignIn();
            Assert.Contains("/Store/Ladings/List", await client.GetStringAsync("/Store/Ladings"));
            Assert.Contains("/Store/Ladings/AddExitDocument", await client.GetStringAsync("/Store/Ladings/Edit/4303"));

            Assert.True((bool)(await Bill(client, 4303, "AddProduct", ("entryProductId", "4303"), ("ladings", "4303")))["Result"]);
            Assert.Equal("0", _app.Sql("SELECT Temp FROM TblBillOfLading WHERE Id = 4303;"));
            var document = await Bill(client, 4303, "AddExitDocument", ("document", "4302"), ("ladings", "4303"));
            Assert.True((bool)document["Result"], (string)document["Msg"]);
            Assert.False((bool)(await Bill(client, 4303, "AddExitDocument", ("document", "4302"), ("ladings", "4303")))["Result"]);

            // Bill 4305 exists only so that recordsTotal, which counts every bill, differs from
            // the filtered count of 1.
            _app.Sql("INSERT INTO TblBillOfLading (Id, Date, ToPerson, Office, ReqeustId, [User], Store, Remove, IsCancel, Temp, Lock) VALUES (4305, '2024-04-03 10:00:00', 4300, 1, 0, 1, 0, 0, 0, 0, 0);");
            var list = await AppFixture.Post(client, "/Store/Ladings/List", ("Id", "4303"), ("draw", "1"), ("start", "0"), ("length", "10"));
            Assert.Equal("B4300", (string)list["data"].Single()["col10"]);
            Assert.Equal("1|" + _app.Sql("SELECT COUNT(*) FROM TblBillOfLading;"), list["recordsFiltered"] + "|" + list["recordsTotal"]);
            // Both lines are now on the bill, listed with the higher id first.
            Assert.Equal(new[] { 4304L, 4303L }, (await AppFixture.Post(client, "/Store/Ladings/ListProduct/4303", ("draw", "1")))["data"].Select(a => (long)a["Id"]));

            Assert.True((bool)(await Bill(client, 4303, "RemoveProduct", ("entryProductId", "4304")))["Result"]);
            // The freed line's Lading reads back as empty text.
            Assert.Equal("", _app.Sql("SELECT Lading FROM TblEntryDocumentProduct WHERE Id = 4304;"));
            Assert.Contains("B4300", await client.GetStringAsync("/Store/Ladings/Details/4303"));

            // The trailing quote makes the link end at GetReport1, so the A5 link GetReport1A5
            // would not satisfy this check.
            Assert.Contains("/Store/Ladings/GetReport1\"", await client.GetStringAsync("/Store/Ladings/ReportItems/4303"));
            var report = await client.GetStringAsync("/Store/Ladings/GetReport1");
            Assert.Contains("NReport2", report);
            Assert.Contains("کاغذ 4300", report);
        }

        [Fact]
        public async Task PrintedBillIsLockedAndRefusesChanges()
        {
            SeedBill(4400, "4403");
            var client = _app.SignIn();
            // Opening the A5 print sets the bill's Lock to 1, as the next check reads.
            Assert.Contains("/Store/Ladings/GetReport1A5", await client.GetStringAsync("/Store/Ladings/ReportItems/4403?type=A5"));
            Assert.Contains("NReport2A5", await client.GetStringAsync("/Store/Ladings/GetReport1A5"));
            Assert.Equal("1", _app.Sql("SELECT Lock FROM TblBillOfLading WHERE Id = 4403;"));

            // Once the bill is printed, adding a line, adding a document and removing a line are
            // each refused with the lock message.
            foreach (var (url, field, value) in new[] { ("AddProduct", "entryProductId", "4404"), ("AddExitDocument", "document", "4402"), ("RemoveProduct", "entryProductId", "4403") })
            {
                var refused = await Bill(client, 4403, url, (field, value), ("ladings", "4403"));
                Assert.False((bool)refused["Result"]);
                Assert.Contains("قفل", (string)refused["Msg"]);
            }
            // The lines stay as seeded: 4403 on the bill and 4404 on none.
            Assert.Equal("4403|4403\n4404|", _app.Sql("SELECT Id, Lading FROM TblEntryDocumentProduct WHERE Id IN (4403, 4404) ORDER BY Id;"));
        }

        [Fact]
        public async Task DeletingABillArchivesAndFreesItsLines()
        {
            SeedBill(4500, "4503, 4504");
            var client = _app.SignIn();
            var deleted = await AppFixture.Post(client, "/Store/Ladings/Delete", ("id", "4503"));
            Assert.True((bool)deleted["Result"]);
            Assert.Equal("1", _app.Sql("SELECT Remove FROM TblBillOfLading WHERE Id = 4503;"));
            Assert.Equal("0", _app.Sql("SELECT COUNT(*) FROM TblEntryDocumentProduct WHERE Lading = 4503;"));
            Assert.Equal("4501|2\n4502|1", _app.Sql("SELECT Product, Count FROM TblLandingRemoveProduct WHERE Lading = 4503 AND EntryDocument = 4502 ORDER BY Product;"));
            // ListProduct2 lists those two recorded rows of the removed bill.
            Assert.Equal(2, (await AppFixture.Post(client, "/Store/Ladings/ListProduct2/4503", ("draw", "1")))["data"].Count());

            // a bill the database refuses to change (its person is gone) is not deleted and keeps its lines
            _app.Sql(@"INSERT INTO TblBillOfLading (Id, Date, ToPerson, Office, ReqeustId, [User], Store, Remove, IsCancel, Temp, Lock) VALUES (4506, '2024-04-03 10:00:00', 4599, 1, 0, 1, 0, 0, 0, 0, 0);
UPDATE TblEntryDocumentProduct SET Lading = 4506 WHERE Id = 4501;");
            Assert.False((bool)(await AppFixture.Post(client, "/Store/Ladings/Delete", ("id", "4506")))["Result"]);
            Assert.Equal("0|4506|0", _app.Sql("SELECT Remove, (SELECT Lading FROM TblEntryDocumentProduct WHERE Id = 4501), (SELECT COUNT(*) FROM TblLandingRemoveProduct WHERE Lading = 4506) FROM TblBillOfLading WHERE Id = 4506;"));

            _app.Sql("INSERT INTO TblBillOfLading (Id, Date, ToPerson, Office, ReqeustId, [User], Store, Remove, IsCancel, Temp, Lock) VALUES (4505, '2024-04-03 10:00:00', 4500, 1, 0, 1, 0, 0, 0, 1, 0);");
            // DeleteConfirmed, posted from the _Delete page, removes draft bill 4505's row
            // outright and redirects.
            var confirmed = await AppFixture.Submit(client, "/Store/Ladings/_Delete/4505", "/Store/Ladings/DeleteConfirmed", ("Id", "4505"));
            Assert.Equal(HttpStatusCode.Redirect, confirmed.StatusCode);
            Assert.Equal("0", _app.Sql("SELECT COUNT(*) FROM TblBillOfLading WHERE Id = 4505;"));
        }

        [Fact]
        public async Task ChangingDocumentsAndBillsNeedsTheRoleAndThePagesToken()
        {
            SeedBill(4700, "4703");
            _app.Sql(@"INSERT INTO TblUserGroup (Id, Title, Des) VALUES (4700, 'بدون نقش انبار', '');
INSERT INTO TblUser (Id, UserName, Password, Person, ImportantMessage, Creator, [Group], AccessTo, FoodReservationLock, LastTime, LastTimeLogout)
 VALUES (4700, 'store4700', 'p', 1, 0, 1, 4700, 1, 0, '2024-01-01 00:00:00', '2024-01-01 00:00:00');");
            var admin = _app.SignIn();
            var norole = _app.SignIn("store4700", "p");
            // Each step would change a line or the bill: adding to the exit document, adding a
            // line or a document to the bill, removing a line, or setting a line's status to 2.
            var steps = new[]
            {
                ("/Store/ExitDocuments/AddProduct", new[] { ("product", "4701"), ("count", "1"), ("id", "4702"), ("code", ""), ("name", "کالا"), ("countStore", "4700") }),
                ("/Store/Ladings/AddProduct", new[] { ("entryProductId", "4704"), ("ladings", "4703") }),
                ("/Store/Ladings/AddExitDocument", new[] { ("document", "4702"), ("ladings", "4703") }),
                ("/Store/Ladings/RemoveProduct", new[] { ("entryProductId", "4703") }),
                ("/Store/Ladings/EditStatus", new[] { ("id", "4703"), ("status", "2") })
            };
            // Each step runs twice. The role-less user posts with a token from an entry document
            // page and must be sent to login; a missing Location makes the url the searched text,
            // so the failure names the step. The admin posts without any token and must not
            // succeed.
            foreach (var (url, fields) in steps)
            {
                // a user without the role, with a token of their own, is sent to sign in; a post without the token fails
                using (var refused = await AppFixture.Submit(norole, "/Store/EntryDocuments/_Delete/4701", url, fields))
                    Assert.Contains("/Account/Login", refused.Headers.Location?.ToString() ?? url);
                using (var forged = await admin.PostAsync(url, AppFixture.Form(fields)))
                    Assert.False(forged.IsSuccessStatusCode, url);
            }
            // Nothing changed: 4703 is still on the bill, 4704 is on none, and both keep status 1.
            Assert.Equal("4703|4703|1\n4704||1", _app.Sql("SELECT Id, Lading, Status FROM TblEntryDocumentProduct WHERE EntryDocument = 4702;"));
            // Reading the exit document's lines is also refused to the role-less user.
            Assert.Contains("/Account/Login", (await norole.GetAsync("/Store/ExitDocuments/ListProduct?id=4702")).Headers.Location?.ToString() ?? "none");
        }

        [Fact]
        public async Task CreatingADocumentOrBillEndsAtTheExpiryRedirect()
        {
            var client = _app.SignIn();
            // Both creates are posted from their own pages with a description marked for this
            // test.
            var exit = await AppFixture.Submit(client, "/Store/ExitDocuments/Create", "/Store/ExitDocuments/Create",
                ("FromStore", "4600"), ("Store", "-1"), ("ToPerson", "4600"), ("DocumentType", "1"), ("RequestDate", "2024-04-05"), ("Des", "expiry-4600"));
            var bill = await AppFixture.Submit(client, "/Store/Ladings/Create", "/Store/Ladings/Create",
                ("ToPerson", "4600"), ("Office", "1"), ("RequestDate", "2024-04-05"), ("Des", "expiry-4600"));
            foreach (var response in new[] { exit, bill })
            {
                Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
                Assert.Equal("/", response.Headers.Location.ToString());
            }
            // Neither create saved a row with the marked description, though both answered with a
            // redirect to "/".
            Assert.Equal("0|0", _app.Sql("SELECT (SELECT COUNT(*) FROM TblEntryDocument WHERE Des = 'expiry-4600'), (SELECT COUNT(*) FROM TblBillOfLading WHERE Des = 'expiry-4600');"));
        }
    }
}
