/*
 * End-to-end tests that drive the application's logging, user-message, diagnostic, text clean-up
 * and import actions over HTTP through the shared AppFixture. Each test seeds its own rows with
 * raw SQL, keeping ids in its own hundred within 6000-6999, and sends them to the main database or
 * to the "log" or "negahdasht" database named by Sql's second argument. It then signs in a client,
 * calls the actions in a fixed order and checks both the responses and the stored rows. Sql
 * results come back as columns joined by "|" and rows by "\n". Tests that change rows other tests
 * rely on restore them in finally blocks.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace AlvoFen.Tests
{
    /// <summary>Audit log, user messages, diagnostics, clean-ups and imports. Rows 6000-6999, 100 per test.</summary>
    [Collection("App")]
    public class SystemTests
    {
        /// <summary>
        /// One fixture instance is shared by every class in the "App" collection, so these tests
        /// share one database and run one at a time.
        /// </summary>
        private readonly AppFixture _app;

        public SystemTests(AppFixture app)
        {
            _app = app;
        }

        /// <summary>
        /// Column list for a TblPerson insert; callers append one or more 14-value tuples in
        /// exactly this column order.
        /// </summary>
        private const string PersonColumns = "INSERT INTO TblPerson (Id, Name, Family, NationalCode, PersonnelCode, FamilyRelationship, BirthDate, OfficeDepartment, [Group], Disable, Retierd, ShiftWorker, DayWorker, FoodReservAccess) VALUES ";

        /// <summary>
        /// Seeds a user and a person with the same id, password 'p', and codes derived from the id.
        /// For example, User(6051, "log6051", 1) gives person 6051 the national code N6051 and the
        /// personnel code P6051. Tests pass group 69 for users meant to lack a role and 1 for users
        /// meant to have it.
        /// </summary>
        private static string User(int id, string name, int group) =>
            "INSERT INTO TblUser (Id, UserName, Password, Person, ImportantMessage, Creator, [Group], AccessTo, FoodReservationLock, LastTime, LastTimeLogout)" +
            $" VALUES ({id}, '{name}', 'p', {id}, 0, 1, {group}, 1, 0, '2024-01-01 00:00:00', '2024-01-01 00:00:00');" +
            PersonColumns + $"({id}, 'نام{id}', 'خانواده{id}', 'N{id}', 'P{id}', 0, '1980-01-01 00:00:00', 1, 1, 0, 0, 0, 0, 1);";

        // A table as site.js fills it: the DataTables parameters plus the filter form's fields.
        private static async Task<JToken> Table(HttpClient client, string url, params (string, string)[] fields)
        {
            // The caller's filter fields go first and the paging fields after them. A length of
            // 100 keeps a test's whole id range on one page.
            var response = await client.PostAsync(url, AppFixture.Form(fields.Concat(new[] { ("draw", "1"), ("start", "0"), ("length", "100"), ("columns[0][name]", "Id") }).ToArray()));
            // Only the rows are returned; callers that need recordsFiltered post through
            // AppFixture.Post instead.
            return (await AppFixture.Json(response))["data"];
        }

        private static async Task<string> Text(HttpClient client, string url)
        {
            var response = await client.GetAsync(url);
            // The body is read before the assertion so that a failing status shows the server's
            // text in the message.
            var text = await response.Content.ReadAsStringAsync();
            Assert.True(response.StatusCode == HttpStatusCode.OK, url + ": " + text);
            return text;
        }

        [Fact]
        public async Task LogEntryIsCreatedEditedDeletedAndUnhandledErrorsAreLogged()
        {
            // SignIn with no arguments signs in user 1; the error check below relies on that.
            var client = _app.SignIn();
            // The index page only names the list URL that site.js loads, so the test checks for
            // that attribute instead of the rows.
            Assert.Contains("data-url=\"/Logs/List\"", await Text(client, "/Logs"));
            var created = await AppFixture.Submit(client, "/Logs/Create", "/Logs/Create", ("Title", "رویداد 6001"), ("Body", "متن"), ("Type", "T6001"), ("Result", "true"),
                ("Device", "pc"), ("User", "6999"), ("Time", "2019-05-01 10:00:00"));
            Assert.Equal(HttpStatusCode.Redirect, created.StatusCode);
            // The Type value is unique to this test, so it finds the new row. The id is quoted in
            // later queries because it is stored as text.
            var id = _app.Sql("SELECT Id FROM Log WHERE Type = 'T6001';", "log");
            Assert.Contains("رویداد 6001", await Text(client, "/Logs/Details/" + id));

            await AppFixture.Submit(client, "/Logs/Edit/" + id, "/Logs/Edit/" + id, ("Id", id), ("Title", "ویرایش 6001"), ("Body", "متن"), ("Type", "T6001"), ("Result", "false"),
                ("Device", "pc"), ("User", "1"), ("Time", "2019-05-01 10:00:00"));
            // Result posted as "false" is read back as 0, and the time comes back in the same
            // format it was posted in.
            Assert.Equal("ویرایش 6001|0|2019-05-01 10:00:00", _app.Sql($"SELECT Title, Result, Time FROM Log WHERE Id = '{id}';", "log"));
            Assert.Equal(HttpStatusCode.Redirect, (await AppFixture.Submit(client, "/Logs/Delete/" + id, "/Logs/Delete/" + id)).StatusCode);
            Assert.Equal("0", _app.Sql($"SELECT COUNT(*) FROM Log WHERE Id = '{id}';", "log"));

            // inve without its id fails in the action's call: the error filter logs it for the signed-in user.
            Assert.Equal(HttpStatusCode.InternalServerError, (await client.GetAsync("/Test/inve")).StatusCode);
            // Newest matching error for user 1. The empty-string check works because Sql returns
            // "" when no row matches.
            var error = _app.Sql("SELECT Id FROM Log WHERE Title = 'Error Test/inve' AND [User] = 1 ORDER BY Time DESC LIMIT 1;", "log");
            Assert.NotEqual("", error);
            // The test page starts with the id of the latest logged error, followed by " - ".
            Assert.StartsWith(error + " - ", await Text(client, "/Logs/Test"));
        }

        [Fact]
        public async Task LogListFiltersByDatesTitleBodyAndUser()
        {
            // 6051 has the role; 6054 is used only for the refusal check at the end.
            _app.Sql(User(6051, "log6051", 1) + User(6054, "norole6054", 69));
            // Rows 6051 and 6052 fall inside June 2019. Row 6053 shares 6051's title word and
            // body, but its July date must keep it out of every filtered result.
            _app.Sql("INSERT INTO Log (Id, Title, Body, Type, Result, Device, [User], Time) VALUES " +
                     "('00000000-0000-0000-0000-000000006051', 'ورود 6051', 'alpha', 'x', 1, 'pc', 1, '2019-06-02 10:00:00')," +
                     "('00000000-0000-0000-0000-000000006052', 'خروج 6052', 'beta', 'x', 1, 'pc', 6051, '2019-06-03 10:00:00')," +
                     "('00000000-0000-0000-0000-000000006053', 'ورود 6053', 'alpha', 'x', 1, 'pc', 6051, '2019-07-10 10:00:00');", "log");
            var client = _app.SignIn();

            // Every query is limited to June 2019; the helper joins the c2 (title) cells with
            // commas in the order returned.
            async Task<string> Titles(params (string, string)[] filter) =>
                string.Join(",", (await Table(client, "/Logs/List", new[] { ("startDate", "2019-06-01"), ("endDate", "2019-06-30") }.Concat(filter).ToArray()))
                    .Select(a => (string)a["c2"]));

            // Newest first: 6052 (3 June) comes before 6051 (2 June), and 6053 is dropped by date.
            Assert.Equal("خروج 6052,ورود 6051", await Titles());
            // Only 6051 and 6053 match the title, and the date range removes 6053.
            Assert.Equal("ورود 6051", await Titles(("title", "ورود")));
            // "bet" is a fragment of "beta", so the body filter matches on part of the text.
            Assert.Equal("خروج 6052", await Titles(("body", "bet")));
            // The username filter matches the writer's personnel code (here) and national code
            // (next line), not only the user name.
            Assert.Equal("خروج 6052", await Titles(("username", "P6051")));
            Assert.Equal("خروج 6052", await Titles(("username", "N6051")));
            Assert.Equal("", await Titles(("username", "nobody6051")));
            // The 3 to 4 June range leaves only 6052, whose c7 cell is its writer's person name
            // and family name joined by a space.
            var row = (await Table(client, "/Logs/List", ("startDate", "2019-06-03"), ("endDate", "2019-06-04")))[0];
            Assert.Equal("نام6051 خانواده6051", (string)row["c7"]);

            // one row a page: the count is of all that match
            var page = await AppFixture.Post(client, "/Logs/List", ("startDate", "2019-06-01"), ("endDate", "2019-06-30"), ("start", "0"), ("length", "1"));
            // recordsFiltered counts both June rows even though the page holds only the first.
            Assert.Equal("2|خروج 6052", page["recordsFiltered"] + "|" + page["data"][0]["c2"]);
            // the log is read only with its role
            var norole = (await _app.SignIn("norole6054", "p").PostAsync("/Logs/List", AppFixture.Form(("startDate", "2019-06-01"), ("endDate", "2019-06-30")))).Headers.Location;
            Assert.Contains("/Account/Login", norole.ToString());
        }

        [Fact]
        public async Task MessageIsSentListedEditedAndDeleted()
        {
            _app.Sql(User(6101, "box6101", 1));
            var client = _app.SignIn();
            Assert.Contains("data-url=\"/UserMessage/List\"", await Text(client, "/UserMessage"));
            // The recipient is user 6101, created above; the sender is user 1.
            var sent = await AppFixture.Submit(client, "/UserMessage/Create", "/UserMessage/Create", ("User", "6101"), ("CreateUser", "1"), ("Title", "پیام 6101"), ("Body", "سلام"),
                ("CreateDate", "2024-03-01 10:00:00"), ("Status", "true"));
            Assert.Equal(HttpStatusCode.Redirect, sent.StatusCode);
            // Message ids are numeric, so later queries use them unquoted.
            var id = _app.Sql("SELECT Id FROM TblUserMessage WHERE Title = 'پیام 6101' AND [User] = 6101 AND CreateUser = 1;");
            // Single() also checks that the global search finds exactly one row.
            Assert.Equal(id, (string)(await Table(client, "/UserMessage/List", ("search[value]", "پیام 6101"))).Single()["Id"]);
            Assert.Contains("سلام", await Text(client, "/UserMessage/Details/" + id));

            var edit = await Text(client, "/UserMessage/Edit/" + id);
            // The edit form must preselect the current recipient in the user drop-down.
            Assert.Contains("<option selected=\"selected\" value=\"6101\">", edit);
            await AppFixture.Submit(client, "/UserMessage/Edit/" + id, "/UserMessage/Edit/" + id, ("Id", id), ("User", "6101"), ("CreateUser", "1"), ("Title", "پیام 6101 ویرایش"),
                ("Body", "سلام"), ("CreateDate", "2024-03-01 10:00:00"), ("Status", "false"));
            // Status posted as "false" reads back as 0.
            Assert.Equal("پیام 6101 ویرایش|0", _app.Sql($"SELECT Title, Status FROM TblUserMessage WHERE Id = {id};"));
            Assert.Equal(HttpStatusCode.Redirect, (await AppFixture.Submit(client, "/UserMessage/Delete/" + id, "/UserMessage/Delete/" + id)).StatusCode);
            Assert.Equal("0", _app.Sql($"SELECT COUNT(*) FROM TblUserMessage WHERE Id = {id};"));
        }

        [Fact]
        public async Task OwnBoxListsOnlyTheSignedInUsersMessages()
        {
            // 6151 has group 69, so it can read only its own box. Messages 6151 and 6153 go to
            // 6151; message 6152, sent by 6151, goes to 6152 and must not appear in 6151's box.
            _app.Sql(User(6151, "box6151", 69) + User(6152, "box6152", 1) +
                     "INSERT INTO TblUserMessage (Id, [User], Title, Body, CreateDate, Status, CreateUser) VALUES " +
                     "(6151, 6151, 'برای 6151', 'a', '2024-03-01 10:00:00', 1, 1), (6152, 6152, 'برای 6152', 'b', '2024-03-01 10:00:00', 1, 6151)," +
                     " (6153, 6151, 'دوم 6151', 'c', '2024-03-01 10:00:00', 1, 1);");
            var client = _app.SignIn("box6151", "p");
            Assert.Contains("data-url=\"/UserMessage/ListMy\"", await Text(client, "/UserMessage/My"));
            // The search word begins the titles of 6151 and 6152, but only 6151 belongs to this
            // box. Its Sender is the text shown for creator user 1.
            var box = await AppFixture.Post(client, "/UserMessage/ListMy", ("search[value]", "برای"));
            Assert.Equal("1|برای 6151|مدیر سامانه", box["recordsFiltered"] + "|" + string.Join(",", box["data"].Select(a => a["Title"] + "|" + a["Sender"])));
            // Without a search both of 6151's messages come back, and none it merely sent.
            Assert.Equal(2, (await Table(client, "/UserMessage/ListMy")).Count());
            // the others' messages are for the role that manages messages
            foreach (var url in new[] { "/UserMessage/List", "/UserMessage/Details/6152" })
                Assert.Contains("/Account/Login", (await client.GetAsync(url)).Headers.Location.ToString());
        }

        [Fact]
        public async Task DiagnosticsAnswerFromTheData()
        {
            // Product 6201 enters store 2 through the Type 1 document (count 5) and leaves it
            // through the Type 0 document from store 2 (count 2). The "3" expected from inve/6201
            // equals 5 less 2.
            _app.Sql("INSERT INTO TblFood (Id, Title, Category) VALUES (6201, 'غذای 6201', 1);" +
                     "INSERT INTO TblFoodReservation (Id, Person, Food, Meal, Date, Restaurant, [Group], Contract, Serving, Survey, Remove) VALUES (6201, 6201, 6201, 2, '2019-03-25 00:00:00', 6201, 6201, -1, 0, 0, 0);" +
                     "INSERT INTO TblProduct (Id, Title, Category1, Category2, Unit, Store, Threshold, Requestable, Repairable, Show, Remove) VALUES (6201, 'کالا 6201', 1, 1, 1, 0, 0, 1, 0, 0, 0);" +
                     "INSERT INTO TblEntryDocument (Id, Date, RequestDate, DocumentType, Store, FromStore, [User], Count, Temp, Type, Remove) VALUES" +
                     " (6201, '2024-01-01 00:00:00', '2024-01-01 00:00:00', 1, 2, NULL, 1, 0, 0, 1, 0), (6202, '2024-01-02 00:00:00', '2024-01-02 00:00:00', 1, 0, 2, 1, 0, 0, 0, 0);" +
                     "INSERT INTO TblEntryDocumentProduct (Id, EntryDocument, Product, Remove, [Exit], Count, Date, Status) VALUES" +
                     " (6201, 6201, 6201, 0, 0, 5, '2024-01-01 00:00:00', 1), (6202, 6202, 6201, 0, 0, 2, '2024-01-02 00:00:00', 1);");
            // This page is called without signing in.
            Assert.StartsWith("v4.0", await Text(_app.Anonymous(), "/Test/Info"));
            var client = _app.SignIn();
            Assert.Equal("-2", await Text(client, "/Test/ReadDb"));
            Assert.Equal("3", await Text(client, "/Test/inve/6201"));
            // Each character becomes a space followed by its code: 'a' gives " 97" and 'b' gives "
            // 98".
            Assert.Equal(" 97 98", await Text(client, "/Test/GetAscii?str=ab"));
            // The expected title is read from the same database, so rows other tests add do not
            // change the outcome.
            Assert.Equal(_app.Sql("SELECT f.Title FROM TblFoodReservation r JOIN TblFood f ON f.Id = r.Food ORDER BY r.Id LIMIT 1;"), await Text(client, "/Test/TestDb2"));
            // ReadDb2 writes a log row and returns its id, which must then exist in the log
            // database.
            var log = await Text(client, "/Test/ReadDb2");
            Assert.Equal("1", _app.Sql($"SELECT COUNT(*) FROM Log WHERE Id = '{log}';", "log"));
            // These pages are only required to answer 200.
            foreach (var page in new[] { "Index", "Name2", "DataTable", "report", "Room", "Video" })
                await Text(client, "/Test/" + page);
            Assert.Equal("video/mp4", (await client.GetAsync("/Test/vi")).Content.Headers.ContentType.MediaType);
        }

        [Fact]
        public async Task MyAuthorizeRefusesASignedInUserWithoutTheRole()
        {
            _app.Sql(User(6251, "norole6251", 69));
            var admin = _app.SignIn();
            var norole = _app.SignIn("norole6251", "p");
            // Each guarded action gives three answers: 200 for the admin, 403 for a signed-in user
            // without the role, and a redirect to login for an anonymous client.
            foreach (var action in new[] { "/Test/Info2", "/Test/Info3" })
            {
                Assert.Equal(HttpStatusCode.OK, (await admin.GetAsync(action)).StatusCode);
                Assert.Equal(HttpStatusCode.Forbidden, (await norole.GetAsync(action)).StatusCode);
                Assert.Contains("/Account/Login", (await _app.Anonymous().GetAsync(action)).Headers.Location.ToString());
            }
            // Info1 needs only a signed-in user, whatever the role.
            Assert.Equal(HttpStatusCode.OK, (await norole.GetAsync("/Test/Info1")).StatusCode);
            Assert.Equal(HttpStatusCode.Redirect, (await _app.Anonymous().GetAsync("/Test/Info1")).StatusCode);
        }

        [Fact]
        public async Task ArabicLettersAreCleanedFromStoredTitles()
        {
            // Every title is seeded with the Arabic forms of kaf and yeh. The asserted values
            // expect the Persian forms after the clean-up actions run.
            _app.Sql("INSERT INTO TblOffice (Id, Title, Management) VALUES (6301, 'اداره كل 6301', 1);" +
                     "INSERT INTO TblOfficeDepartment (Id, Title, Office) VALUES (6301, 'واحد يك 6301', 6301);" +
                     "INSERT INTO TblOfficeDepartmentAccountNumber (Id, OfficeDepartment, Title) VALUES (6300, 6301, 'حساب ي 6300'), (6301, 6301, 'حساب يك 6301');" +
                     // a row the database refuses to change does not stop the rows after it
                     "CREATE TRIGGER refuse6300 BEFORE UPDATE ON TblOfficeDepartmentAccountNumber WHEN OLD.Id = 6300 BEGIN SELECT RAISE(ABORT, 'refused'); END;" +
                     "INSERT INTO TblManagement (Id, Title, Subsidiary) VALUES (6301, 'مديريت 6301', 1);" +
                     "INSERT INTO TblSubsidiary (Id, Title, Company) VALUES (6301, 'شركت 6301', 1);" +
                     "INSERT INTO TblProduct (Id, Title, Category1, Category2, Unit, Store, Threshold, Requestable, Repairable, Show, Remove) VALUES (6301, 'كالاي 6301', 1, 1, 1, 0, 0, 1, 0, 0, 0);" +
                     PersonColumns + "(6301, 'علي', 'كريمي', 'N6301', 'P6301', 0, '1980-01-01 00:00:00', 6301, 1, 0, 0, 0, 0, 1);");
            // The actions are called in turn and only need to answer 200; the stored rows are
            // checked afterwards.
            var client = _app.SignIn();
            foreach (var action in new[] { "ToFarsi", "ToFarsiOffice", "ToFarsiOfficeDepartment", "ToFarsiOfficeDepartmentAccountNumber", "ToFarsiManagement",
                         "ToFarsiSubsidiaries", "ToFarsiCompanies", "ToFarsiPerson" })
                await Text(client, "/Test/" + action);
            // The trigger is dropped before the check so that later tests can update row 6300
            // again.
            _app.Sql("DROP TRIGGER refuse6300;");
            // Account number 6301 is converted even though updating 6300 raised an error, so the
            // action goes on past a refused row.
            Assert.Equal("اداره کل 6301|واحد یک 6301|حساب یک 6301|مدیریت 6301|شرکت 6301|کالای 6301|علی کریمی", _app.Sql(
                "SELECT (SELECT Title FROM TblOffice WHERE Id = 6301), (SELECT Title FROM TblOfficeDepartment WHERE Id = 6301)," +
                " (SELECT Title FROM TblOfficeDepartmentAccountNumber WHERE Id = 6301), (SELECT Title FROM TblManagement WHERE Id = 6301)," +
                " (SELECT Title FROM TblSubsidiary WHERE Id = 6301), (SELECT Title FROM TblProduct WHERE Id = 6301), (SELECT Name || ' ' || Family FROM TblPerson WHERE Id = 6301);"));
        }

        [Fact]
        public async Task CleanUpCountsOnlyTheRowsItChanged()
        {
            var client = _app.SignIn();
            // Running both clean-ups first converts any Arabic letters already present, so the
            // counts below cover only the rows added here.
            await Text(client, "/Store/Products/ConvertToFarsi");
            await Text(client, "/Test/ToFarsiPerson");
            // Product 6701 has an Arabic kaf and 6702 is already Persian. Person 6701 has an
            // Arabic yeh in the name only.
            _app.Sql("INSERT INTO TblProduct (Id, Title, Category1, Category2, Unit, Store, Threshold, Requestable, Repairable, Show, Remove) VALUES" +
                     " (6701, 'كالا 6701', 1, 1, 1, 0, 0, 1, 0, 0, 0), (6702, 'کالا 6702', 1, 1, 1, 0, 0, 1, 0, 0, 0);" +
                     PersonColumns + "(6701, 'علي', 'رضایی', 'N6701', 'P6701', 0, '1980-01-01 00:00:00', 1, 1, 0, 0, 0, 0, 1);");
            // Only 6701 changes. The second run returns 0 because nothing is left to convert.
            Assert.Equal("1", await Text(client, "/Store/Products/ConvertToFarsi"));
            Assert.Equal("0", await Text(client, "/Store/Products/ConvertToFarsi"));
            // The person clean-up reports its counts separated by semicolons; among the new rows
            // only 6701's name needs converting.
            Assert.Equal("1;0;", await Text(client, "/Test/ToFarsiPerson"));
            Assert.Equal("کالا 6701|علی", _app.Sql("SELECT (SELECT Title FROM TblProduct WHERE Id = 6701), (SELECT Name FROM TblPerson WHERE Id = 6701);"));
        }

        /// <summary>
        /// Empties the test range from all three import tables; the import tests run it in their
        /// finally blocks.
        /// </summary>
        private const string TempCleanUp = "DELETE FROM TblTemp WHERE Id BETWEEN 6000 AND 6999; DELETE FROM TblTemp2 WHERE Id BETWEEN 6000 AND 6999; DELETE FROM TblTemp3 WHERE Id BETWEEN 6000 AND 6999;";

        [Fact]
        public async Task VehiclesDriversAndPersonsAreImportedFromTheTemporaryTables()
        {
            // Person 6401 and vehicle V-6401 already exist. TblTemp pairs V-6401 with that person
            // and also names V-6499, which has no vehicle. TblTemp2 lists V-6401 again plus a new
            // V-6402 whose second driver is blank. TblTemp3 has a blank national code, so only
            // personnel code P6401 can identify its person.
            _app.Sql("INSERT INTO TblOfficeDepartment (Id, Title, Office) VALUES (6401, 'واحد 6401', 1);" +
                     PersonColumns + "(6401, 'علی', 'کریمی', '6000006401', 'P6401', 0, '1980-01-01 00:00:00', 1, 1, 0, 0, 0, 0, 1);" +
                     "INSERT INTO TblVehicle (Id, Title, Plate, Type, TypeText, Capacity, Enable, Des, Office) VALUES (6401, 'V-6401', '', 1, '', 4, 1, '', 1);" +
                     "INSERT INTO TblTemp (Id, Title, NationalCode) VALUES (6401, 'V-6401', '6000006401'), (6402, 'V-6499', '6000006401');" +
                     "INSERT INTO TblTemp2 (Id, Shomare, NoeKhodro, Pelak, EdareEstefade, Rannade1, KodMelli1, Rannade2, KodMelli2) VALUES" +
                     " (6401, 'V-6401', 'وانت', '22ج222', 'اداره ۱', 'علی', '6000006401', 'رضا', '6000006402'), (6402, 'V-6402', 'اتوبوس', '33د333', 'اداره ۲', 'حسن', '6000006403', '', '0');" +
                     "INSERT INTO TblTemp3 (Id, NationalCode, PersonnelCode, OfficeDepartment) VALUES (6401, '          ', 'P6401', 6401);");
            try
            {
                var client = _app.SignIn();
                // Dv reports each pair it cannot match, as "v:" with the vehicle title then "p:"
                // with the national code; only the V-6499 pair is reported.
                Assert.Equal("v:V-6499p:6000006401; ", await Text(client, "/Test/Dv"));
                Assert.Equal("1;1", await Text(client, "/Test/DV2"));
                Assert.Equal("1;1;0;1", await Text(client, "/Test/PP"));
                Assert.Equal("", await Text(client, "/Test/DV3"));
                Assert.Equal("", await Text(client, "/Test/pd"));
                // V-6401 keeps its office and takes the plate and type text from the import;
                // V-6402 is created. Stored rows are checked only after all the import calls.
                Assert.Equal("V-6401|22ج222|وانت|1\nV-6402|33د333|اتوبوس|9", _app.Sql("SELECT Title, Plate, TypeText, Office FROM TblVehicle WHERE Title LIKE 'V-64%' ORDER BY Title;"));
                // The drivers who had no person row, 6000006402 and 6000006403, are created with
                // the group and office department shown.
                Assert.Equal("6000006402|رضا|8|86\n6000006403|حسن|8|86", _app.Sql(
                    "SELECT NationalCode, Name, [Group], OfficeDepartment FROM TblPerson WHERE NationalCode IN ('6000006402', '6000006403') ORDER BY NationalCode;"));
                // V-6402 has one driver because its second driver's fields are blank; V-6401 gets
                // both the Dv pair and the imported second driver.
                Assert.Equal("V-6401|6000006401\nV-6401|6000006402\nV-6402|6000006403", _app.Sql("SELECT v.Title, p.NationalCode FROM TblVehicleDriver d JOIN TblVehicle v ON v.Id = d.Vehicle" +
                                                                             " JOIN TblPerson p ON p.Id = d.Person WHERE v.Title LIKE 'V-64%' ORDER BY v.Title, p.NationalCode;"));
                // The department from TblTemp3 reaches person 6401, matched by personnel code.
                Assert.Equal("6401", _app.Sql("SELECT OfficeDepartment FROM TblPerson WHERE Id = 6401;"));
            }
            finally
            {
                // Removes everything the imports created while keeping the seeded vehicle V-6401
                // and person 6401.
                _app.Sql(TempCleanUp + "DELETE FROM TblVehicleDriver WHERE Vehicle IN (SELECT Id FROM TblVehicle WHERE Title LIKE 'V-64%');" +
                         "DELETE FROM TblVehicle WHERE Title = 'V-6402'; DELETE FROM TblPerson WHERE NationalCode IN ('6000006402', '6000006403');");
            }
        }

        [Fact]
        public async Task DriverImportSkipsPairsAlreadyThere()
        {
            // Pair 6501/6501 already exists as a driver row; TblTemp names it again and adds 6502
            // for the same vehicle.
            _app.Sql(PersonColumns + "(6501, 'علی', 'یک', '6000006501', 'P6501', 0, '1980-01-01 00:00:00', 1, 1, 0, 0, 0, 0, 1)," +
                     " (6502, 'رضا', 'دو', '6000006502', 'P6502', 0, '1980-01-01 00:00:00', 1, 1, 0, 0, 0, 0, 1);" +
                     "INSERT INTO TblVehicle (Id, Title, Plate, Type, TypeText, Capacity, Enable, Des, Office) VALUES (6501, 'V-6501', '', 1, '', 4, 1, '', 1);" +
                     "INSERT INTO TblVehicleDriver (Id, Person, Vehicle) VALUES (6501, 6501, 6501);" +
                     "INSERT INTO TblTemp (Id, Title, NationalCode) VALUES (6501, 'V-6501', '6000006501'), (6502, 'V-6501', '6000006502');");
            try
            {
                // An empty reply means no pair was unmatched.
                Assert.Equal("", await Text(_app.SignIn(), "/Test/Dv"));
                // Person 6501 appears once, so the existing pair was not inserted again.
                Assert.Equal("6501\n6502", _app.Sql("SELECT Person FROM TblVehicleDriver WHERE Vehicle = 6501 ORDER BY Person;"));
            }
            finally
            {
                // Removes only the driver rows the import added and keeps the seeded row 6501.
                _app.Sql(TempCleanUp + "DELETE FROM TblVehicleDriver WHERE Vehicle = 6501 AND Id <> 6501;");
            }
        }

        [Fact]
        public async Task DocumentsAndLinesAreImportedFromTheOldWarehouse()
        {
            // Person 6601's personnel code is '6601', which the request import has to match
            // against employee id '6601 ', trailing space included.
            _app.Sql("INSERT INTO TblOfficeDepartment (Id, Title, Office) VALUES (6601, 'واحد 6601', 1);" +
                     PersonColumns + "(6601, 'علی', 'انبار', 'N6601', '6601', 0, '1980-01-01 00:00:00', 6601, 1, 0, 0, 0, 0, 1);" +
                     "INSERT INTO TblProduct (Id, Title, Category1, Category2, Unit, Store, Threshold, Requestable, Repairable, Show, Remove) VALUES" +
                     " (6601, 'کالا 6601', 1, 1, 1, 0, 0, 1, 0, 0, 0), (6602, 'کالا 6602', 1, 1, 1, 0, 0, 1, 0, 0, 0);");
            _app.Sql("INSERT INTO tblGood (ID, gName, show, store) VALUES (6601, 'g6601', 1, -1), (6602, 'g6602', 0, -2);" +
                     "INSERT INTO tblInDoc (ID, inDate, userID, description, cDate, deleted, doceTypeId, DocNumber, DocStore) VALUES" +
                     " (6601, '2023-01-02 00:00:00', 5, 'سند 6601', '2023-01-02 00:00:00', 0, 1, 6601, -1), (6602, '2023-01-03 00:00:00', 5, 'سند 6602', '2023-01-03 00:00:00', 0, 1, 6602, -1);" +
                     "INSERT INTO tblInGood (ID, goodID, docID, gCount, deleted, cDate) VALUES (6601, 6601, 6601, 3, 0, '2023-01-02 00:00:00'), (6602, 6602, 6601, 4, 0, '2023-01-02 00:00:00');" +
                     "INSERT INTO tblRequest (ID, docDate, officeID, Description, cDate, deleted, applicatorID, employeeID) VALUES" +
                     " (6601, '2023-02-01 00:00:00', 7, 'درخواست 6601', '2023-02-01 00:00:00', 0, 8, '6601 '), (6602, '2023-02-02 00:00:00', 7, 'درخواست 6602', '2023-02-02 00:00:00', 0, 8, '9999');" +
                     "INSERT INTO tblReqGood (ID, goodID, docID, goodCode, assignNr, cDate, deleted, goodDate, barname, status, GoodDescription) VALUES" +
                     " (6601, 6601, 6601, 'A-6601', 2, '2023-02-01 00:00:00', 0, NULL, 1, 3, 'شرح'), (6602, 6603, 6699, 'A-6602', 1, '2023-02-01 00:00:00', 0, NULL, 0, 1, NULL);", "negahdasht");
            // documents of others without lines: the clean-up of empty documents marks them too; they are put back after
            var others = _app.Sql("SELECT group_concat(Id) FROM TblEntryDocument WHERE Remove = 0 AND Id NOT IN (SELECT EntryDocument FROM TblEntryDocumentProduct);");
            var client = _app.SignIn();
            try
            {
                // The calls run in this order, and each later step works on what the earlier ones
                // stored.
                Assert.Equal("2", await Text(client, "/Store/EntryDocuments/OldImportDocument"));
                Assert.Equal("1", await Text(client, "/Store/EntryDocuments/OldImportDocumentProduct"));
                // In-document 6602 has no lines, so this marks it removed; the Remove column is
                // checked below.
                await Text(client, "/Store/EntryDocuments/OldImportDocumentDeleteEmpty");
                Assert.Equal("2", await Text(client, "/Store/EntryDocuments/OldImportDocumentRequest"));
                Assert.Equal("1", await Text(client, "/Store/EntryDocuments/OldImportDocumentRequestProduct/1"));
                Assert.Equal("2", await Text(client, "/Store/EntryDocuments/OldImportDocumentRequest2"));
                // Request 6602 is reported together with employee '9999', who has no matching
                // person.
                Assert.Equal("2---6602:9999;", await Text(client, "/Store/EntryDocuments/OldImportDocumentRequest3"));
                // 6603 is the good of the request line that has no product row.
                Assert.Equal("6603", await Text(client, "/Store/EntryDocuments/pp"));
                Assert.Equal("1", await Text(client, "/Store/Products/Store"));

                // Imported in-documents keep the old id, description and store, use the document
                // number as RequestId, and 6602 is removed as empty.
                Assert.Equal("6601|سند 6601|-1|6601|0\n6602|سند 6602|-1|6602|1", _app.Sql("SELECT OldId, Des, Store, RequestId, Remove FROM TblEntryDocument" +
                                                                                    " WHERE Type = 1 AND OldId BETWEEN 6600 AND 6699 ORDER BY OldId;"));
                // Request 6601 reaches person 6601 and that person's department 6601; request 6602
                // has no person, so its target columns are empty.
                Assert.Equal("6601|0|-1|6601|1|6601\n6602|0|2|||", _app.Sql("SELECT OldId, Remove, FromStore, ToPerson, ToOffice, ToOfficeDepartment FROM TblEntryDocument" +
                                                                             " WHERE Type = 0 AND OldId BETWEEN 6600 AND 6699 ORDER BY OldId;"));
                // The Type 1 line carries the in-good count of 3 and no code; the Type 0 line
                // carries assignNr 2 and the goodCode.
                Assert.Equal("1|6601|6601|3|\n0|6601|6601|2|A-6601", _app.Sql("SELECT d.Type, d.OldId, l.Product, l.Count, l.Code FROM TblEntryDocumentProduct l" +
                                                                            " JOIN TblEntryDocument d ON d.Id = l.EntryDocument WHERE l.OldId BETWEEN 6600 AND 6699 ORDER BY d.Type DESC;"));
                // The products take their store values from the old goods, -1 and -2.
                Assert.Equal("-1|-2", _app.Sql("SELECT (SELECT Store FROM TblProduct WHERE Id = 6601), (SELECT Store FROM TblProduct WHERE Id = 6602);"));
            }
            finally
            {
                // Puts back the other documents marked removed and deletes the documents and lines
                // imported in this test's old-id range.
                _app.Sql($"UPDATE TblEntryDocument SET Remove = 0 WHERE Id IN ({others});" +
                         "DELETE FROM TblEntryDocumentProduct WHERE OldId BETWEEN 6600 AND 6699; DELETE FROM TblEntryDocument WHERE OldId BETWEEN 6600 AND 6699;");
            }
        }
    }
}
