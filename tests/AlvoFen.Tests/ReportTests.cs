/*
 * Checks the welfare reports against the shared running program. Each test seeds its own rows
 * through sqlite3 from a distinct base Id (2000, 2100, … 2600), signs in as the default user, asks
 * a report's items action and follows the iframe it answers to the rendered report. Table cells
 * are cut from that HTML by regular expressions and compared as sorted lists, so row order in the
 * report never matters. Beyond the rendered reports, the tests cover checkout registration through
 * the anti-forgery form, paging of the JSON lists, and the message for a period with no data.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace AlvoFen.Tests
{
    /// <summary>Welfare reports, each shown through its GetReport action by the Stimulsoft stand-in.</summary>
    [Collection("App")]
    public class ReportTests
    {
        /// <summary>
        /// The shared fixture that xUnit passes to the constructor for every test of the
        /// collection.
        /// </summary>
        private readonly AppFixture _app;

        public ReportTests(AppFixture app)
        {
            _app = app;
        }

        // Contract, restaurant, office, person b and the month Farvardin 1403 (2024-03-20 .. 2024-04-19):
        // price series b (to 03-31: food b 50000, food b+1 20000) and b+1 (from 04-01: food b 70000);
        // group b live, b+1 removed, b+2 a shift group (type 4). Reservations:
        // b+0 lunch 03-25, b+1 lunch 03-25 (person -2), b+2 lunch 04-02, b+3 breakfast 03-25 (food b+1),
        // b+4 lunch 03-26 in the removed group, b+5 dinner 03-27 in the shift group.
        private void Seed(int b)
        {
            // One sqlite3 call runs every statement; the placeholders {0} to {5} are b to b+5, so
            // bases 100 apart never overlap, and every seeded reservation falls in the first month
            // of the contract.
            _app.Sql(string.Format(
                "INSERT INTO TblContractor (Id, Title, Des, Status) VALUES ({0}, 'پیمانکار {0}', '', 1);" +
                "INSERT INTO TblContract (Id, Title, Contractor, Body, StartDate, EndDate, Number, Status, InitialQuota, Amount, RemainingQuota, UsedQuota)" +
                " VALUES ({0}, 'پیمان {0}', {0}, '', '2024-03-20 00:00:00', '2025-03-20 00:00:00', '', 1, 100, 0, 100, 0);" +
                "INSERT INTO TblRestaurant (Id, Title, NumberOfRooms, Status, Type, ConfirmReservation) VALUES ({0}, 'رستوران {0}', 0, 1, 1, 0);" +
                "INSERT INTO TblFood (Id, Title, Category) VALUES ({0}, 'کباب', 1), ({1}, 'نان و پنیر', 1);" +
                "INSERT INTO TblContractFood (Id, Food, Contract, InitialQuota, UsedQuota, RemainingQuota) VALUES ({0}, {0}, {0}, 100, 0, 100), ({1}, {1}, {0}, 100, 0, 100);" +
                "INSERT INTO TblContractPriceSery (Id, Title, Contract, FromDate, CreateDate, [User], ToDate) VALUES" +
                " ({0}, 'سری اول', {0}, '2024-03-20 00:00:00', '2024-03-01 00:00:00', 1, '2024-03-31 00:00:00')," +
                " ({1}, 'سری دوم', {0}, '2024-04-01 00:00:00', '2024-03-01 00:00:00', 1, '2024-06-20 00:00:00');" +
                "INSERT INTO TblContractPriceSeriesFood (Id, ContractPriceSeries, ContractFood, Price, FreePrice) VALUES ({0}, {0}, {0}, 50000, 0), ({1}, {0}, {1}, 20000, 0), ({2}, {1}, {0}, 70000, 0);" +
                "INSERT INTO TblOffice (Id, Title, Management) VALUES ({0}, 'اداره {0}', 1);" +
                "INSERT INTO TblOfficeDepartment (Id, Title, Office) VALUES ({0}, 'واحد {0}', {0});" +
                "INSERT INTO TblOfficeDepartmentAccountNumber (Id, OfficeDepartment, AccountNumber) VALUES ({0}, {0}, 'ACC-{0}');" +
                "INSERT INTO TblPerson (Id, Name, Family, NationalCode, PersonnelCode, FamilyRelationship, BirthDate, OfficeDepartment, [Group], Disable, Retierd, ShiftWorker, DayWorker, FoodReservAccess)" +
                " VALUES ({0}, 'علی', 'رضایی', 'N{0}', 'P{0}', 0, '1980-01-01 00:00:00', {0}, 1, 0, 0, 0, 0, 1);" +
                "INSERT INTO TblFoodReservationGroup (Id, [User], AccountNumber, Date, Type, Temp, Remove, Confirm) VALUES" +
                " ({0}, 1, {0}, '2024-03-20 00:00:00', 1, 0, 0, 1), ({1}, 1, {0}, '2024-03-20 00:00:00', 1, 0, 1, 1), ({2}, 1, {0}, '2024-03-20 00:00:00', 4, 0, 0, 1);" +
                "INSERT INTO TblFoodReservation (Id, Person, Food, Meal, Date, Restaurant, [Group], Contract, Serving, Survey, Remove) VALUES" +
                " ({0}, {0}, {0}, 2, '2024-03-25 00:00:00', {0}, {0}, {0}, 0, 0, 0), ({1}, -2, {0}, 2, '2024-03-25 00:00:00', {0}, {0}, {0}, 0, 0, 0)," +
                " ({2}, {0}, {0}, 2, '2024-04-02 00:00:00', {0}, {0}, {0}, 0, 0, 0), ({3}, {0}, {1}, 1, '2024-03-25 00:00:00', {0}, {0}, {0}, 0, 0, 0)," +
                " ({4}, {0}, {0}, 2, '2024-03-26 00:00:00', {0}, {1}, {0}, 0, 0, 0), ({5}, {0}, {0}, 3, '2024-03-27 00:00:00', {0}, {2}, {0}, 0, 0, 0);",
                b, b + 1, b + 2, b + 3, b + 4, b + 5));
        }

        // The Items partial shows its report in an iframe: follow it and return the stand-in's page.
        private static async Task<string> Report(HttpClient client, string items)
        {
            // Fetches the report's partial, which carries the report only as an iframe.
            var partial = await client.GetStringAsync("/Welfare/Report/" + items);
            var src = Regex.Match(partial, "<iframe src=\"([^\"]+)\"").Groups[1].Value;
            // When the partial has no iframe, for example the empty-period message, src is empty
            // and this assert fails.
            Assert.StartsWith("/Welfare/Report/Get", src);
            // The iframe page is fetched with the same signed-in client.
            return await client.GetStringAsync(src);
        }

        // The cells of the rows of the stand-in's table named so, as "cell:cell:…" of the columns asked, sorted.
        private static string[] Rows(string html, string table, params int[] columns)
        {
            // Starts at the table's heading; a missing heading gives index -1, and Substring then
            // throws.
            var part = html.Substring(html.IndexOf("<h2>" + table + "</h2>"));
            // Cuts at the first closing table tag, so cells of later tables are not read.
            part = part.Substring(0, part.IndexOf("</table>"));
            // Only rows written on one line with bare td cells match, so header rows with th cells
            // are skipped; each row's cells are split on the cell boundary, the asked columns are
            // joined with ":", and an index beyond the row's cells throws.
            return Regex.Matches(part, "<tr><td>(.*?)</td></tr>").Cast<Match>()
                .Select(m => Regex.Split(m.Groups[1].Value, "</td><td>"))
                .Select(c => string.Join(":", columns.Select(i => c[i]))).OrderBy(a => a).ToArray();
        }

        private static void Same(IEnumerable<string> expected, string[] actual)
        {
            // Both sides are sorted with the same default comparer, so the comparison ignores the
            // order in which the report lists its rows.
            Assert.Equal(expected.OrderBy(a => a), actual);
        }

        [Fact]
        public async Task MonthlySettlementPricesEachReservationFromTheSeriesCoveringItsDay()
        {
            Seed(2000);
            var client = _app.SignIn();
            var page = await Report(client, "Report2Items?year=1403&month=1&contract=2000&restaurant=2000");
            Assert.Contains("<h1>Report2</h1>", page);
            // meal id : price; the removed group's reservation is left out
            Same(new[] { "2:50000", "2:50000", "2:70000", "1:20000", "3:50000" }, Rows(page, "Data", 2, 4));
            // Header cells 1 to 4 are the month's name, the year, the contract's title and the
            // contractor's title as seeded.
            Same(new[] { "فروردین:1403:پیمان 2000:پیمانکار 2000" }, Rows(page, "Header", 1, 2, 3, 4));
            Assert.Contains("در رستوران رستوران 2000", page);
        }

        [Fact]
        public async Task CheckoutIsRegisteredOnceAndTheSettlementBySeriesStopsAtItsExpiryCheck()
        {
            Seed(2100);
            var client = _app.SignIn();
            // The page must hold two forms, one posting to the checkout and one to the items
            // action.
            var page = await client.GetStringAsync("/Welfare/Report/Report2_2");
            Assert.Contains("action=\"/Welfare/Report/Report2_2Checkout\"", page);
            Assert.Contains("action=\"/Welfare/Report/Report2_2Items\"", page);

            const string query = "startDate=2024-03-20&endDate=2024-04-19&year=1403&month=1&contract=2100&restaurant=2100&priceSeris=2100";
            // For this query the items action answers with a redirect to the site root instead of
            // a report; the redirect is seen because the client does not follow it.
            var items = await client.GetAsync("/Welfare/Report/Report2_2Items?" + query);
            Assert.Equal(HttpStatusCode.Redirect, items.StatusCode);
            Assert.Equal("/", items.Headers.Location.ToString());

            // a followed link registers nothing: the checkout is posted from its page's form
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/Welfare/Report/Report2_2Checkout?" + query)).StatusCode);
            // No checkout row exists yet for contract 2100.
            Assert.Equal("0", _app.Sql("SELECT COUNT(*) FROM TblContractRestaurantCheckout WHERE Contract = 2100;"));
            // Turns the query back into form fields; each pair has exactly one "=", so splitting
            // gives name and value.
            var form = query.Split('&').Select(a => (a.Split('=')[0], a.Split('=')[1])).ToArray();
            // Submit reads a fresh anti-forgery token from the page before posting.
            var first = await AppFixture.Json(await AppFixture.Submit(client, "/Welfare/Report/Report2_2", "/Welfare/Report/Report2_2Checkout", form));
            Assert.Equal("success", (string)first["Type"]);
            // The stored row carries contract, restaurant and series 2100, the query's start and
            // end days at midnight, and user 1.
            Assert.Equal("2100|2100|2100|2024-03-20 00:00:00|2024-04-19 00:00:00|1",
                _app.Sql("SELECT Contract, Restaurant, PriceSery, FromDate, ToDate, [User] FROM TblContractRestaurantCheckout WHERE Contract = 2100;"));

            // The identical second submit must be answered with an error naming the earlier
            // registration, and the row count must stay at one.
            var second = await AppFixture.Json(await AppFixture.Submit(client, "/Welfare/Report/Report2_2", "/Welfare/Report/Report2_2Checkout", form));
            Assert.Equal("error", (string)second["Type"]);
            Assert.Contains("قبلا ثبت شده", (string)second["Msg"]);
            Assert.Equal("1", _app.Sql("SELECT COUNT(*) FROM TblContractRestaurantCheckout WHERE Contract = 2100;"));
        }

        [Fact]
        public async Task OfficeStatisticsCountAndPriceEachPersonsMeals()
        {
            Seed(2200);
            var client = _app.SignIn();
            // The office list of the page offers the seeded office by Id and title.
            Assert.Contains("<option value=\"2200\">اداره 2200</option>", await client.GetStringAsync("/Welfare/Report/Report3"));
            // Office statistics for the whole month of the seeded reservations.
            var page = await Report(client, "Report3Items?startDate=2024-03-20&endDate=2024-04-19&office=2200");
            Assert.Contains("<h1>Report3</h1>", page);
            // person : meal : count : sum, and the amount rows (meal 100000) carrying each sum
            Same(new[]
            {
                "2200:1:1:20000", "2200:2:2:120000", "2200:3:1:50000", "-2:2:1:50000",
                "2200:100000:20000:0", "2200:100000:120000:0", "2200:100000:50000:0", "-2:100000:50000:0"
            }, Rows(page, "data", 0, 5, 7, 8));
            // The "other" table holds the period's bounds as the report writes them and the office
            // title.
            Same(new[] { "۱۴۰۳/۰۱/۰۱:۱۴۰۳/۰۱/۳۱:اداره 2200" }, Rows(page, "other", 0, 1, 2));
        }

        [Fact]
        public async Task NonShiftStatisticsLeaveShiftGroupsOut()
        {
            Seed(2300);
            var client = _app.SignIn();
            // The non-shift statistics page posts to the Report3_5Items action.
            Assert.Contains("Report3_5Items", await client.GetStringAsync("/Welfare/Report/Report3_2"));
            var page = await Report(client, "Report3_5Items?startDate=2024-03-20&endDate=2024-04-19&office=2300");
            Assert.Contains("<h1>Report3-5</h1>", page);
            // meal : count : office : sum; the shift group's dinner is not counted
            Same(new[] { "1:1:اداره 2300:20000", "2:3:اداره 2300:170000", "100000:20000:اداره 2300:0", "100000:170000:اداره 2300:0" },
                Rows(page, "Item1", 7, 9, 11, 13));
        }

        [Fact]
        public async Task NutritionFormCountsEachDayAndMeal()
        {
            Seed(2400);
            var client = _app.SignIn();
            // The nutrition form is asked for the seeded contract and restaurant in month 1.
            var page = await Report(client, "FormNutrition6?contract=2400&restaurant=2400&year=1403&month=1");
            Assert.Contains("<h1>FormNutrition6</h1>", page);
            // meal : line : count, lines numbered per meal by day
            Same(new[] { "2:1:2", "2:2:1", "1:1:1", "3:1:1" }, Rows(page, "Item1", 6, 1, 5));
            // The second table repeats month name, year and the contract, contractor and
            // restaurant titles.
            Same(new[] { "فروردین:1403:پیمان 2400:پیمانکار 2400:رستوران 2400" }, Rows(page, "Item2", 0, 1, 2, 3, 4));
        }

        [Fact]
        public async Task ContractRestaurantListsShowEveryReservationWithItsMeal()
        {
            Seed(2500);
            var client = _app.SignIn();
            // Each list page names its JSON action in a data-url attribute.
            Assert.Contains("data-url=\"/Welfare/Report/ContractRestaurantList\"", await client.GetStringAsync("/Welfare/Report/ContractRestaurant2"));
            Assert.Contains("data-url=\"/Welfare/Report/ContractRestaurantList2\"", await client.GetStringAsync("/Welfare/Report/Report10"));
            // by Id, the seeded rows in two pages of 4 and 2 from the rows before them
            var before = int.Parse(_app.Sql("SELECT COUNT(*) FROM TblFoodReservation WHERE Id < 2500;"));
            // Every reservation in the database, expected as recordsTotal on each page.
            var all = int.Parse(_app.Sql("SELECT COUNT(*) FROM TblFoodReservation;"));
            // Reads the six seeded rows as one page of 4 and one of 2, sorted ascending on column
            // 0, which is named Id.
            async Task<List<JToken>> Pages(string list)
            {
                var rows = new List<JToken>();
                foreach (var (start, length) in new[] { (before, 4), (before + 4, 2) })
                {
                    var page = await AppFixture.Json(await client.PostAsync("/Welfare/Report/" + list, AppFixture.Form(("draw", "1"), ("start", start.ToString()),
                        ("length", length.ToString()), ("columns[0][name]", "Id"), ("order[0][column]", "0"), ("order[0][dir]", "asc"))));
                    // Each page must hold exactly as many rows as asked.
                    Assert.Equal(length, page["data"].Count());
                    Assert.Equal(all.ToString(), (string)page["recordsTotal"]);
                    rows.AddRange(page["data"]);
                }
                // Every row carries the seeded account number of the department.
                Assert.All(rows, a => Assert.Equal("ACC-2500", (string)a["Item6"]));
                return rows;
            }
            var mine = await Pages("ContractRestaurantList");
            // The meal names follow the seeded meals 2, 2, 2, 1, 2, 3 in Id order, including the
            // removed group's lunch and the shift group's dinner.
            Assert.Equal(new[] { "ناهار", "ناهار", "ناهار", "صبحانه", "ناهار", "شام" }, mine.Select(a => (string)a["Item3"][0]["Item3"]));
            Assert.All(mine, a => Assert.Equal("واحد 2500", (string)a["Item5"]));
            // The second list gives the meal as its number, in the same order.
            Assert.Equal(new[] { 2, 2, 2, 1, 2, 3 }, (await Pages("ContractRestaurantList2")).Select(a => (int)a["Item3"]));
        }

        [Fact]
        public async Task AnEmptyPeriodAnswersTheMessage()
        {
            // All seeded reservations fall in month 1, so month 2 and the period after it have
            // none.
            Seed(2600);
            var client = _app.SignIn();
            foreach (var items in new[]
            {
                "Report2Items?year=1403&month=2&contract=2600&restaurant=2600",
                "FormNutrition6?contract=2600&restaurant=2600&year=1403&month=2",
                "Report3Items?startDate=2024-04-20&endDate=2024-05-20&office=2600",
                "Report3_5Items?startDate=2024-04-20&endDate=2024-05-20&office=2600"
            })
                Assert.Equal("<p class=\"error\">در بازه زمانی انتخاب شده هیچ داده ای وجود ندارد.</p>",
                    (await client.GetStringAsync("/Welfare/Report/" + items)).Trim());
        }
    }
}
