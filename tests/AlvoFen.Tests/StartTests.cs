/*
 * Checks through HTTP clients from the shared App fixture that the site demands sign-in, that a
 * signed-in admin reaches the linked pages and seeded data, that a saved action writes to the log
 * database, and that a user's access follows their group. The fixture's Sql helper reads the data
 * database, or the log database when "log" is passed.
 */
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace AlvoFen.Tests
{
    /// <summary>The program starts, a user signs in, Home links the pages; data and log databases answer.</summary>
    [Collection("App")]
    public class StartTests
    {
        private readonly AppFixture _app;

        public StartTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public async Task SignInOpensHomeReadsSeededRowsAndWritesTheLog()
        {
            // An anonymous request to the root is redirected rather than served, and the target
            // must contain the login path.
            var anonymous = await _app.Anonymous().GetAsync("/");
            Assert.Equal(HttpStatusCode.Redirect, anonymous.StatusCode);
            Assert.Contains("/Account/Login", anonymous.Headers.Location.ToString());

            var client = _app.SignIn();
            var home = await client.GetStringAsync("/");
            foreach (var page in new[] { "/Reservation/Food/Office", "/Welfare/Report/Report3", "/Welfare/Meal", "/Store/Products", "/Store/Ladings", "/Logs" })
                Assert.Contains("href=\"" + page + "\"", home);

            // With all=true the four seeded meal titles come back, and the comparison checks their
            // order as well.
            var meals = await AppFixture.Json(await client.GetAsync("/Welfare/Meal/Items?all=true"));
            Assert.Equal(new[] { "اسکان", "صبحانه", "ناهار", "شام" }, meals.Select(a => (string)a["Title"]));

            // The ShiftSave response itself is not checked; only the one Log row for user 1 in the
            // log database is.
            await client.PostAsync("/Reservation/Food/ShiftSave", AppFixture.Form(("id", "0"), ("des", "")));
            Assert.Equal("1", _app.Sql("SELECT COUNT(*) FROM Log WHERE Title = 'درخواست غذا نوبتکار' AND [User] = 1;", "log"));
        }

        [Fact]
        public async Task WrongPasswordIsRefusedAndRolesComeFromTheUsersGroup()
        {
            // A wrong password re-renders the login page with status 200 and a message instead of
            // redirecting.
            var refused = await _app.Anonymous().PostAsync("/Account/Login", AppFixture.Form(("UserName", "admin"), ("Password", "wrong")));
            Assert.Equal(HttpStatusCode.OK, refused.StatusCode);
            Assert.Contains("نادرست", await refused.Content.ReadAsStringAsync());

            // Group 2 has no roles and user 2 joins it; Home opens for that user while Logs
            // redirects to login, so access to Logs comes from the group's roles and not from
            // being signed in.
            _app.Sql("INSERT INTO TblUserGroup (Id, Title, Des) VALUES (2, 'بدون نقش', '');" +
                     "INSERT INTO TblUser (Id, UserName, Password, Person, ImportantMessage, Creator, [Group], AccessTo, FoodReservationLock, LastTime, LastTimeLogout)" +
                     " VALUES (2, 'guest', 'guest', 1, 0, 1, 2, 1, 0, '2024-01-01 00:00:00', '2024-01-01 00:00:00');");
            var guest = _app.SignIn("guest", "guest");
            Assert.Equal(HttpStatusCode.OK, (await guest.GetAsync("/")).StatusCode);
            var logs = await guest.GetAsync("/Logs");
            Assert.Equal(HttpStatusCode.Redirect, logs.StatusCode);
            Assert.Contains("/Account/Login", logs.Headers.Location.ToString());
        }
    }
}
