/*
 * Exercises the food-request pages under /Reservation/Food/ as a user seeded once per run, over
 * offices, restaurants, programs, contracts and persons in the 1000–1999 Id range. Days are
 * computed from today, so the program's deadline and program-day checks hold on any run day. Each
 * test posts forms, reads the JSON Result, Msg, Type or Id, asserts refusals by a piece of their
 * message, and checks rows through sqlite3. Temp lists belong to the signed-in user: another
 * user's client is refused, and opening a request page empties or removes that user's unsaved
 * group of the page's type, which the tests rely on.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace AlvoFen.Tests
{
    /// <summary>Shift, office, letter, delayed and by-count food requests (rows 1000-1999).</summary>
    [Collection("App")]
    public class ReservationTests
    {
        /// <summary>
        /// Path prefix shared by every action of this class.
        /// </summary>
        private const string F = "/Reservation/Food/";
        /// <summary>
        /// Seeding is static and guarded because xUnit builds a new instance for each test, and the
        /// rows must be inserted only once per run.
        /// </summary>
        private static readonly object Lock = new object();
        private static bool _seeded;
        /// <summary>
        /// D1 to D3 are 10 to 12 days ahead and have programs; NoProgram, 13 days ahead, has none;
        /// Yesterday has a lunch program but lies in the past.
        /// </summary>
        private static readonly string D1 = Day(10), D2 = Day(11), D3 = Day(12), NoProgram = Day(13), Yesterday = Day(-1);
        private readonly AppFixture _app;
        private readonly HttpClient _client;

        public ReservationTests(AppFixture app)
        {
            _app = app;
            lock (Lock)
            {
                // The flag is set only after the seed returns.
                if (!_seeded) Seed();
                _seeded = true;
            }
            // Every test gets its own client signed in as the seeded user 1100, so its temp lists
            // start from that user's state.
            _client = app.SignIn("reservation", "reservation");
        }

        // office 1100 (restaurant 1100, contract 1100), office 1200 (quota 3), restaurant 1300 (contract food
        // quota 2, one food only in an inactive contract), restaurant 1400 (not the department's)
        private void Seed()
        {
            // Builds one program row ending in a comma; the Id is a GUID whose last group is eight
            // zeros and the four-digit id, so ids stay distinct.
            string Program(int id, int food, int restaurant, int meal, string day, int def) =>
                $"('00000000-0000-0000-0000-00000000{id}', {food}, {restaurant}, {meal}, '{day} 00:00:00', {def}),";
            // Builds one person row ending in a comma, with group 1, not retired and not a day
            // worker; shift, disable and access flags vary.
            string Person(int id, int department, int shift, int disable, int access) =>
                $"({id}, 'نام{id}', 'خانواده{id}', 'N{id}', 'P{id}', 0, '1980-01-01 00:00:00', {department}, 1, {disable}, 0, {shift}, 0, {access}),";
            // Persons: 1101 and 1107 ordinary, 1102 and 1105 shift workers, 1103 disabled, 1104
            // without reservation access, 1106 a shift worker of department 1; the last row of
            // each list has its comma trimmed before the ";".
            _app.Sql(
                "INSERT INTO TblUser (Id, UserName, Password, Person, ImportantMessage, Creator, [Group], AccessTo, FoodReservationLock, LastTime, LastTimeLogout)" +
                " VALUES (1100, 'reservation', 'reservation', 1, 0, 1, 1, 1, 0, '2024-01-01 00:00:00', '2024-01-01 00:00:00');" +
                "INSERT INTO TblOffice (Id, Title, Management) VALUES (1100, 'اداره رزرو', 1), (1200, 'اداره سهمیه', 1);" +
                "INSERT INTO TblOfficeDepartment (Id, Title, Office) VALUES (1100, 'واحد رزرو', 1100), (1200, 'واحد سهمیه', 1200);" +
                "INSERT INTO TblOfficeDepartmentAccountNumber (Id, OfficeDepartment, Title) VALUES (1100, 1100, 'حساب رزرو'), (1200, 1200, 'حساب سهمیه');" +
                "INSERT INTO TblRestaurant (Id, Title, NumberOfRooms, Status, Type, ConfirmReservation) VALUES" +
                " (1100, 'رستوران رزرو', 0, 1, 1, 0), (1300, 'رستوران پیمان', 0, 1, 1, 0), (1400, 'رستوران دیگر', 0, 1, 1, 0);" +
                "INSERT INTO TblOfficeRestaurant (Id, Office, OfficeDepartment, Restaurant) VALUES (1100, 1100, 1100, 1100);" +
                "INSERT INTO TblFood (Id, Title, Category) VALUES (1101, 'چلوکباب', 1), (1102, 'قورمه سبزی', 1), (1103, 'نیمرو', 1), (1301, 'کوکو', 1), (1302, 'عدسی', 1);" +
                "INSERT INTO TblRestaurantFoodProgram (Id, Food, Restaurant, Meal, Date, [Default]) VALUES " +
                Program(1101, 1101, 1100, 2, D1, 1) + Program(1102, 1102, 1100, 2, D1, 0) + Program(1103, 1103, 1100, 1, D1, 1) +
                Program(1104, 1101, 1100, 2, D2, 1) + Program(1105, 1103, 1100, 1, D2, 1) + Program(1106, 1101, 1100, 2, Yesterday, 1) +
                Program(1301, 1301, 1300, 2, D1, 1) + Program(1302, 1302, 1300, 3, D1, 1) +
                Program(1401, 1103, 1400, 1, D1, 1) + Program(1402, 1102, 1400, 2, D1, 1).TrimEnd(',') + ";" +
                "INSERT INTO TblContract (Id, Title, Contractor, StartDate, EndDate, Status, InitialQuota, Amount, RemainingQuota, UsedQuota) VALUES" +
                " (1100, 'پیمان رزرو', -1, '2000-01-01 00:00:00', '2099-01-01 00:00:00', 1, 0, 0, 0, 0)," +
                " (1300, 'پیمان کم', -1, '2000-01-01 00:00:00', '2099-01-01 00:00:00', 1, 0, 0, 0, 0)," +
                " (1301, 'پیمان غیرفعال', -1, '2000-01-01 00:00:00', '2099-01-01 00:00:00', 2, 0, 0, 0, 0);" +
                "INSERT INTO TblContractRestaurant (Id, Contract, Restaurant) VALUES (1100, 1100, 1100), (1300, 1300, 1300), (1301, 1301, 1300);" +
                "INSERT INTO TblContractFood (Id, Food, Contract, InitialQuota, UsedQuota, RemainingQuota) VALUES" +
                " (1101, 1101, 1100, 100, 0, 0), (1102, 1102, 1100, 100, 0, 0), (1103, 1103, 1100, 100, 0, 0), (1301, 1301, 1300, 2, 0, 0), (1302, 1302, 1301, 100, 0, 0);" +
                $"INSERT INTO TblOfficeFoodQuota (Id, Office, InitialQuota, UsedQuota, RemainingQuota, StartDate, EndDate) VALUES (1200, 1200, 3, 0, 0, '{D1} 00:00:00', '{D2} 00:00:00');" +
                "INSERT INTO TblPerson (Id, Name, Family, NationalCode, PersonnelCode, FamilyRelationship, BirthDate, OfficeDepartment, [Group], Disable, Retierd, ShiftWorker, DayWorker, FoodReservAccess) VALUES " +
                Person(1101, 1100, 0, 0, 1) + Person(1102, 1100, 1, 0, 1) + Person(1103, 1100, 0, 1, 1) + Person(1104, 1100, 0, 0, 0) +
                Person(1105, 1100, 1, 0, 1) + Person(1106, 1, 1, 0, 1) + Person(1107, 1100, 0, 0, 1).TrimEnd(',') + ";");
        }

        /// <summary>
        /// Invariant culture keeps the Gregorian "yyyy-MM-dd" form whatever culture the machine
        /// uses.
        /// </summary>
        private static string Day(int days) => DateTime.Today.AddDays(days).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        private async Task<JToken> Post(string action, params (string, string)[] fields)
        {
            // Prefixes the action; Json fails the test on any non-success status.
            return await AppFixture.Json(await _client.PostAsync(F + action, AppFixture.Form(fields)));
        }

        private async Task<string> Page(string action)
        {
            var response = await _client.GetAsync(F + action);
            var text = await response.Content.ReadAsStringAsync();
            // The body is read first so a failing status shows it.
            Assert.True(response.IsSuccessStatusCode, text);
            return text;
        }

        private static void Refused(JToken message, string text)
        {
            // Result must be false, with the message shown if it is not.
            Assert.False((bool)message["Result"], (string)message["Msg"]);
            // Refusals are matched by a piece of their message text.
            Assert.Contains(text, (string)message["Msg"]);
        }

        /// <summary>
        /// Fields of a shift-list request for account number and department 1100.
        /// </summary>
        private static (string, string)[] Shift(string code, string start, string end) => new[]
        {
            ("code", code), ("startDate", start), ("endDate", end), ("accountNumber", "1100"), ("officeDepartment", "1100"), ("restCount", "2")
        };

        /// <summary>
        /// The comma list becomes one "meals" field per meal; type "1" is the office list, and "5"
        /// is used for the delayed list.
        /// </summary>
        private Task<JToken> AddToOffice(string code, string start, string end, string meals, string restaurant = "1100", string type = "1") =>
            Post("AddPersonToTempList", new[] { ("code", code), ("startDate", start), ("endDate", end), ("accountNumber", "1100"), ("restaurant", restaurant),
                ("type", type) }.Concat(meals.Split(',').Select(m => ("meals", m))).ToArray());

        /// <summary>
        /// Counts are passed as ("Count-&lt;meal&gt;", "&lt;n&gt;") pairs, one per meal asked.
        /// </summary>
        private Task<JToken> Add(string department, string restaurant, string start, string end, params (string, string)[] counts) =>
            Post("Add", new[] { ("officeDepartment", department), ("restaurants", restaurant), ("startDate", start), ("endDate", end) }.Concat(counts).ToArray());

        /// <summary>
        /// Reads the user's unsaved groups of a type; column may be an aggregate list, and sqlite3
        /// then answers one "|"-joined row.
        /// </summary>
        private string Temp(int type, string column = "COUNT(*)") =>
            _app.Sql($"SELECT {column} FROM TblFoodReservation r JOIN TblFoodReservationGroup g ON g.Id = r.[Group] WHERE g.[User] = 1100 AND g.Temp = 1 AND g.Type = {type} ORDER BY r.Id;");

        [Fact]
        public async Task ShiftListTakesWorkersAndAnOldGroupThenIsSaved()
        {
            // The shift page must offer copying an earlier group.
            Assert.Contains("AddGroupToShiftTempList", await Page("Shift"));
            var added = await Post("AddPersonToShiftTempList", Shift("P1102", D1, D2));
            Assert.True((bool)added["Result"], (string)added["Msg"]);
            // A successful add answers the new group's Id as the last ";"-separated part of Msg.
            var group = ((string)added["Msg"]).Split(';').Last();
            var other = _app.SignIn();
            // The default user's client may neither add to nor see another user's group.
            Refused(await AppFixture.Post(other, F + "AddPersonToShiftTempList2", ("code", "N1105"), ("group", group)), "برای شما وجود ندارد");
            Assert.DoesNotContain("نام1102", await other.GetStringAsync(F + "ShiftPerson?group=" + group));
            // The owner can add a second shift worker, here by national code.
            Assert.True((bool)(await Post("AddPersonToShiftTempList2", ("code", "N1105"), ("group", group)))["Result"]);
            var list = await Page("ShiftPerson");
            Assert.Contains("نام1102", list);
            Assert.Contains("نام1105", list);

            var saved = await Post("ShiftSave", ("id", group), ("des", "شیفت"));
            Assert.True((bool)saved["Result"], (string)saved["Msg"]);
            // Saving turns the group from temporary to saved and stores its description.
            Assert.Equal("0|شیفت", _app.Sql($"SELECT Temp, Des FROM TblFoodReservationGroup WHERE Id = {group};"));

            await Page("Shift");
            // Worker 1102 already holds a request on D2, so a D2 to D3 range is refused.
            Refused(await Post("AddPersonToShiftTempList", Shift("P1102", D2, D3)), "غذا درخواست داده شده");
            // Copying the saved group onto D2, a day it already covers, is refused.
            Refused(await Post("AddGroupToShiftTempList", new[] { ("oldGroup", group) }.Concat(Shift("", D2, D2)).ToArray()), "قبلا در این تاریخ");
            var copied = await Post("AddGroupToShiftTempList", new[] { ("oldGroup", group) }.Concat(Shift("", D3, D3)).ToArray());
            Assert.True((bool)copied["Result"], (string)copied["Msg"]);
            // The copy carries both shift workers, listed one per line.
            Assert.Equal("1102\n1105", _app.Sql($"SELECT Person FROM TblFoodReservationShiftPerson WHERE [Group] = {copied["Id"]} ORDER BY Person;"));
            await Page("Shift");
            // Opening the page again marks the unsaved copy as removed.
            Assert.Equal("1", _app.Sql($"SELECT Remove FROM TblFoodReservationGroup WHERE Id = {copied["Id"]};"));
        }

        [Fact]
        public async Task ShiftListRefusesOthersThanItsDepartmentsShiftWorkers()
        {
            // 1101 is not a shift worker, 1106 belongs to another department, and 1103, disabled
            // and not a shift worker, is answered with the disabled refusal.
            Refused(await Post("AddPersonToShiftTempList", Shift("P1101", D1, D2)), "نوبتکار نمی باشد");
            Refused(await Post("AddPersonToShiftTempList", Shift("P1106", D1, D2)), "وجود ندارد");
            Refused(await Post("AddPersonToShiftTempList", Shift("P1103", D1, D2)), "غیرفعال");
        }

        [Fact]
        public async Task OfficeListGetsTheDefaultFoodAndAFoodIsChanged()
        {
            Assert.Contains("AddPersonToTempList", await Page("Office"));
            // Breakfast and lunch for two days give four temp rows.
            var added = await AddToOffice("P1101", D1, D2, "1,2");
            Assert.True((bool)added["Result"], (string)added["Msg"]);
            // Rows come per day, breakfast then lunch, each with the day's default food: 1103 then
            // 1101 on D1 and again on D2.
            Assert.Equal("1103\n1101\n1103\n1101", Temp(1, "r.Food"));
            var list = await AppFixture.Json(await _client.GetAsync(F + "OfficeTempList"));
            Assert.Equal(1, (int)list["countPerson"]);
            Assert.Contains("نام1101", (string)list["table"]);
            // The title of food 1102, programmed on D1 but not default, appears in the table.
            Assert.Contains("قورمه سبزی", (string)list["table"]);

            var lunch = _app.Sql($"SELECT Id FROM TblFoodReservation WHERE Person = 1101 AND Meal = 2 AND Restaurant = 1100 AND Date = '{D1} 00:00:00';");
            var other = _app.SignIn();
            // For another user, the save action answers the plain text "False" and the edit action
            // a refusal; the food stays 1101.
            Assert.Equal("False", await (await other.PostAsync(F + "SaveOneFoodFromTempList", AppFixture.Form(("reservationId", lunch), ("food", "1102")))).Content.ReadAsStringAsync());
            Refused(await AppFixture.Post(other, F + "EditOneFoodFromTempList", ("reservationId", lunch), ("food", "1102")), "برای شما وجود ندارد");
            Assert.Equal("1101", _app.Sql($"SELECT Food FROM TblFoodReservation WHERE Id = {lunch};"));
            // The owner's save answers the plain text "True" and sets the food.
            var saved = await _client.PostAsync(F + "SaveOneFoodFromTempList", AppFixture.Form(("reservationId", lunch), ("food", "1102")));
            Assert.Equal("True", await saved.Content.ReadAsStringAsync());
            Assert.Equal("1102", _app.Sql($"SELECT Food FROM TblFoodReservation WHERE Id = {lunch};"));
            var edited = await Post("EditOneFoodFromTempList", ("reservationId", lunch), ("food", "1101"));
            Assert.True((bool)edited["Result"], (string)edited["Msg"]);
            Assert.Equal("1101", _app.Sql($"SELECT Food FROM TblFoodReservation WHERE Id = {lunch};"));

            // Opening the office page empties the user's temp office list.
            await Page("Office");
            Assert.Equal("0", Temp(1));
        }

        [Fact]
        public async Task OfficeListRefusesPersonsAndTheChangeChecksTheRestrictions()
        {
            // Empties any office temp rows left by another test first.
            await Page("Office");
            // An empty code, a disabled person, a shift worker, a person without access and a day
            // without program are each refused, leaving no temp row.
            Refused(await AddToOffice("", D1, D1, "2"), "وجود ندارد");
            Refused(await AddToOffice("P1103", D1, D1, "2"), "غیرفعال");
            Refused(await AddToOffice("P1102", D1, D1, "2"), "نوبتکار می باشد");
            Refused(await AddToOffice("P1104", D1, D1, "2"), "دسترسی رزرو غذا ندارد");
            Refused(await AddToOffice("P1101", NoProgram, NoProgram, "2"), "برنامه غذایی");
            Assert.Equal("0", Temp(1));

            // A past day is still accepted into the list; the same add again answers a warning
            // instead.
            Assert.True((bool)(await AddToOffice("P1101", Yesterday, Yesterday, "2"))["Result"]);
            Assert.Equal("warning", (string)(await AddToOffice("P1101", Yesterday, Yesterday, "2"))["Type"]);
            var late = _app.Sql($"SELECT Id FROM TblFoodReservation WHERE Person = 1101 AND Date = '{Yesterday} 00:00:00';");
            // The food of a past-day reservation cannot be changed once the deadline has gone.
            Refused(await Post("EditOneFoodFromTempList", ("reservationId", late), ("food", "1101")), "مهلت رزرو");

            // A saved reservation for 1107 at the same restaurant, meal and day, in a group of
            // another user.
            _app.Sql("INSERT INTO TblFoodReservationGroup (Id, [User], AccountNumber, Date, Type, Temp, Remove, Confirm) VALUES (1100, 1, 1100, '2024-01-01 00:00:00', 1, 0, 0, 1);" +
                     "INSERT INTO TblFoodReservation (Id, Person, Food, Meal, Date, Restaurant, [Group], Contract, Serving, Survey, Remove)" +
                     $" VALUES (1100, 1107, 1101, 2, '{D1} 00:00:00', 1100, 1100, 1100, 0, 0, 0);");
            // Adding 1107 to the list still succeeds, but changing the food of the new row is
            // refused because a food is already reserved, and the food stays unchanged.
            Assert.True((bool)(await AddToOffice("P1107", D1, D1, "2"))["Result"]);
            var twice = _app.Sql($"SELECT Id FROM TblFoodReservation WHERE Person = 1107 AND Restaurant = 1100 AND Id <> 1100;");
            Refused(await Post("EditOneFoodFromTempList", ("reservationId", twice), ("food", "1102")), "قبلا غذا رزرو شده");
            Assert.Equal("1101", _app.Sql($"SELECT Food FROM TblFoodReservation WHERE Id = {twice};"));
        }

        [Fact]
        public async Task LetterRequestAddsUnnamedItemsPerMealAndDay()
        {
            Assert.Contains("AddLetterItemsToTempList", await Page("Letter"));
            var added = await Post("AddLetterItemsToTempList", ("count", "2"), ("startDate", D1), ("endDate", D2), ("accountNumber", "1100"),
                ("restaurant", "1100"), ("meals", "1"), ("meals", "2"));
            Assert.True((bool)added["Result"], (string)added["Msg"]);
            // Two items for two days and two meals give 2 × 2 × 2 = 8 rows, all unnamed (person
            // -2) and with contract -1, item numbers running 0 and 1.
            Assert.Equal("8|-2|-1|0|1", Temp(2, "COUNT(*), MIN(r.Person), MIN(r.Contract), MIN(r.ItemNumber), MAX(r.ItemNumber)"));
            var list = await AppFixture.Json(await _client.GetAsync(F + "LetterTempList"));
            // The list counts 2 persons for the 8 rows.
            Assert.Equal(2, (int)list["CountPerson"]);
            Assert.Contains("بدون نام", (string)list["ViewPart"]);

            Assert.Contains("MealN-2", await Page("Letter2"));
            // Opening the by-count page empties the letter temp list.
            Assert.Equal("0", Temp(2));
            var counted = await Post("AddLetter2ItemsToTempList", ("startDate", D1), ("endDate", D1), ("accountNumber", "1100"), ("restaurant", "1100"),
                ("MealN-1", "3"), ("MealN-2", "1"), ("MealN-3", "0"));
            Assert.True((bool)counted["Result"], (string)counted["Msg"]);
            // Counts 3 for breakfast, 1 for lunch and 0 for dinner give 3 and 1 rows; sqlite3 sums
            // the comparisons as 1 or 0.
            Assert.Equal("3|1", _app.Sql($"SELECT SUM(Meal = 1), SUM(Meal = 2) FROM TblFoodReservation WHERE [Group] = {counted["Id"]};"));
            // The list now counts 3 against the four rows.
            Assert.Equal(3, (int)(await AppFixture.Json(await _client.GetAsync(F + "LetterTempList")))["CountPerson"]);

            // Restaurant 1100 has no dinner on D2, so both the by-count and the per-item request
            // are refused.
            Refused(await Post("AddLetter2ItemsToTempList", ("startDate", D2), ("endDate", D2), ("accountNumber", "1100"), ("restaurant", "1100"), ("MealN-3", "1")), "برنامه غذایی");
            Refused(await Post("AddLetterItemsToTempList", ("count", "1"), ("startDate", D2), ("endDate", D2), ("accountNumber", "1100"), ("restaurant", "1100"), ("meals", "3")), "برنامه غذایی");
        }

        [Fact]
        public async Task DelayedRequestFormAddsLatePersonsToItsList()
        {
            Assert.Contains("Delayed1", await Page("Delayed2"));
            // Asks the delayed form for office and department 1100 with restaurant 1400.
            var form = await _client.PostAsync(F + "Delayed1", AppFixture.Form(("office", "1100"), ("officeDepartment", "1100"), ("date", D1),
                ("meal", "1"), ("meal", "2"), ("restaurant", "1400"), ("food", "1102"), ("count", "2")));
            var page = await form.Content.ReadAsStringAsync();
            Assert.True(form.IsSuccessStatusCode, page);
            Assert.Contains("اداره رزرو", page);
            // The page shows restaurant 1100, linked to the department, and not restaurant 1400.
            Assert.Contains("رستوران رزرو", page);
            Assert.DoesNotContain("رستوران دیگر", page);

            foreach (var code in new[] { "P1101", "P1107" })
                Assert.True((bool)(await AddToOffice(code, D1, D1, "1,2", "1400", "5"))["Result"]);
            var list = await AppFixture.Json(await _client.GetAsync(F + "DelayedTempList"));
            Assert.Equal(2, (int)list["CountPerson"]);
            Assert.Contains("نام1107", (string)list["ViewPart"]);

            // Opening the delayed page empties its temp list.
            await Page("Delayed2");
            Assert.Equal("0", Temp(5));
        }

        [Fact]
        public async Task AddWritesReservationsOfTheContractWithOneStatusRowEach()
        {
            // Two breakfasts and one lunch per day for two days give 6 reservations.
            var result = await Add("1100", "1100", D1, D2, ("Count-1", "2"), ("Count-2", "1"));
            Assert.True((bool)result["Result"], (string)result["Msg"]);
            var group = _app.Sql("SELECT MAX(Id) FROM TblFoodReservationGroup WHERE [User] = 1100 AND AccountNumber = 1100 AND Type = 0;");
            // All rows are unnamed (person -2) under contract 1100, and the 4 breakfasts carry the
            // default food 1103.
            Assert.Equal("6|-2|-2|1100|1100|4", _app.Sql("SELECT COUNT(*), MIN(Person), MAX(Person), MIN(Contract), MAX(Contract), SUM(Food = 1103)" +
                                                   $" FROM TblFoodReservation WHERE [Group] = {group};"));
            // Six history rows over six distinct reservations mean exactly one row each, the
            // lowest status being 6.
            Assert.Equal("6|6|6", _app.Sql("SELECT COUNT(*), MIN(h.Status), COUNT(DISTINCT h.Reservation) FROM TblFoodReservationStatusHistory h" +
                                           $" JOIN TblFoodReservation r ON r.Id = h.Reservation WHERE r.[Group] = {group};"));
        }

        [Fact]
        public async Task AddRefusesWithoutProgramActiveContractOrQuota()
        {
            // No program, no active contract for the dinner food, and the contract food quota of 2
            // used up are refused in turn, while the first 2 lunches at restaurant 1300 succeed.
            Refused(await Add("1100", "1100", NoProgram, NoProgram, ("Count-2", "1")), "برنامه غذایی");
            Refused(await Add("1100", "1300", D1, D1, ("Count-3", "1")), "پیمان فعالی");
            Assert.True((bool)(await Add("1100", "1300", D1, D1, ("Count-2", "2")))["Result"]);
            Refused(await Add("1100", "1300", D1, D1, ("Count-2", "1")), "در پیمان به پایان رسیده");

            // Office 1200's quota of 3 covers D1 to D2; three lunches on D1 use it up, so one more
            // on D2 is refused.
            Assert.True((bool)(await Add("1200", "1100", D1, D1, ("Count-2", "3")))["Result"]);
            Refused(await Add("1200", "1100", D2, D2, ("Count-2", "1")), "سهمیه غذای اداره");
            // Only the accepted rows exist: 3 for account 1200 and 2 at restaurant 1300.
            Assert.Equal("3", _app.Sql("SELECT COUNT(*) FROM TblFoodReservation r JOIN TblFoodReservationGroup g ON g.Id = r.[Group] WHERE g.AccountNumber = 1200;"));
            Assert.Equal("2", _app.Sql("SELECT COUNT(*) FROM TblFoodReservation WHERE Restaurant = 1300;"));
        }
    }
}
