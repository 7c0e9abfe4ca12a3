/*
 * Drives the signed-in web app over HTTP to check meal create, edit and delete, expiry of meals,
 * hotel bed reports, building surveys, answering polls and filtering survey responses. Each test
 * runs as an xunit fact in the "App" collection. Tests seed rows directly with the fixture's Sql
 * helper and act through an HttpClient from SignIn. They read results back from page HTML, from
 * JSON parsed by AppFixture.Json, or from Sql, which returns columns joined by '|' and rows joined
 * by newlines. The meal tests delete their rows in finally blocks, and the survey-building test
 * deletes what it adds; the other tests leave their seeded rows in place.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace AlvoFen.Tests
{
    /// <summary>Meals, hotel bed reports, survey administration, taking surveys and their responses (rows 5000-5999).</summary>
    [Collection("App")]
    public class WelfareTests
    {
        /// <summary>
        /// Shared fixture that gives signed-in clients and raw SQL access; xunit hands the same
        /// instance to every class in the "App" collection.
        /// </summary>
        private readonly AppFixture _app;

        public WelfareTests(AppFixture app)
        {
            _app = app;
        }
        /// <summary>
        /// Builds the form posted to meal Create and Edit, where only title, start time and
        /// deactivation date vary. Status is sent twice, first "true" and then "false"; the create
        /// test reads back a stored Status of 1, so the first value is the one bound.
        /// </summary>
        private static (string, string)[] MealFields(string title, string start, string deactivation) => new[]
        {
            ("Title", title), ("StartTime", start), ("EndTime", "10:30"), ("ReservationEndTime", "09:00"), ("ReservationEndDay", "1"),
            ("ReservationDefaultFoodTime", "08:00"), ("ReservationDefaultFoodDay", "1"), ("ActivationDate", "2024-01-01"),
            ("DeactivationDate", deactivation), ("Status", "true"), ("Status", "false")
        };

        [Fact]
        public async Task MealIsCreatedListedEditedAndDeleted()
        {
            var client = _app.SignIn();
            // A successful create answers with a redirect to the meal index, which is checked
            // through the Location header rather than by following it.
            var created = await AppFixture.Submit(client, "/Welfare/Meal/Create", "/Welfare/Meal/Create", MealFields("وعده آزمون ۵۰۰۰", "10:00", "2090-01-01"));
            Assert.Equal("/Welfare/Meal", created.Headers.Location.OriginalString);
            // The new Id is looked up by its test title so the finally block can remove the row
            // even when a later assertion throws.
            var id = _app.Sql("SELECT Id FROM TblMeal WHERE Title = 'وعده آزمون ۵۰۰۰';");
            try
            {
                // StartTime comes back as a time with seconds and Status as 1, matching the
                // "10:00" and the first Status value that MealFields posts.
                Assert.Equal("10:00:00|1", _app.Sql($"SELECT StartTime, Status FROM TblMeal WHERE Id = {id};"));
                // After the redirect, the index page shows a success notice that names the new
                // meal.
                Assert.Contains("وعده آزمون ۵۰۰۰ با موفقیت ایجاد شد", await client.GetStringAsync("/Welfare/Meal"));

                // Edit reposts the whole form with a new title and start time plus the Id field;
                // the rest of the test finds the same Id under the new title.
                var edited = await AppFixture.Submit(client, "/Welfare/Meal/Edit/" + id, "/Welfare/Meal/Edit/" + id, MealFields("وعده آزمون ۵۰۰۱", "16:15", "2090-01-01").Concat(new[] { ("Id", id) }).ToArray());
                Assert.Equal(HttpStatusCode.Redirect, edited.StatusCode);
                // The list endpoint takes a DataTables-style search[value]; searching part of the
                // edited title must match exactly one row, which Single enforces.
                var list = await AppFixture.Json(await client.PostAsync("/Welfare/Meal/List", AppFixture.Form(("search[value]", "آزمون ۵۰۰۱"))));
                var row = list["data"].Single();
                Assert.Equal("16:15", (string)row["StartTime"]);
                // The ActivationDate posted by MealFields is returned in Persian-calendar form
                // with a weekday name in front.
                Assert.Equal("دوشنبه ۱۴۰۲/۱۰/۱۱", (string)row["ActivationDate"]);

                var details = await client.GetStringAsync("/Welfare/Meal/Details/" + id);
                Assert.Contains("16:15", details);
                Assert.Contains("۱۴۰۲/۱۰/۱۱", details);
                // ItemsSwitch renders the meal as an option value, and GetTitle returns the bare
                // title text.
                Assert.Contains($"value=\"{id}\"", await client.GetStringAsync("/Welfare/Meal/ItemsSwitch"));
                Assert.Equal("وعده آزمون ۵۰۰۱", await client.GetStringAsync("/Welfare/Meal/GetTitle/" + id));

                // Submit with no fields posts the delete. Success again redirects to the index and
                // leaves no row behind.
                var deleted = await AppFixture.Submit(client, "/Welfare/Meal/Delete/" + id, "/Welfare/Meal/Delete/" + id);
                Assert.Equal("/Welfare/Meal", deleted.Headers.Location.OriginalString);
                Assert.Equal("0", _app.Sql($"SELECT COUNT(*) FROM TblMeal WHERE Id = {id};"));
            }
            finally
            {
                // Runs whether the assertions passed or not; after a successful delete it matches
                // no row.
                _app.Sql($"DELETE FROM TblMeal WHERE Id = {id};");
            }
        }

        [Fact]
        public async Task MealIndexSwitchesOffMealsPastTheirDeactivationDate()
        {
            // Seeds two active meals: 5001 has a deactivation date long past, and 5002 has one far
            // in the future.
            _app.Sql("INSERT INTO TblMeal (Id, Title, Status, ReservationEndDay, ReservationDefaultFoodDay, DeactivationDate, StartTime, EndTime, ReservationEndTime, ReservationDefaultFoodTime) VALUES " +
                     "(5001, 'منقضی', 1, 1, 1, '2020-01-01 00:00:00', '10:00:00', '11:00:00', '09:00:00', '09:00:00')," +
                     "(5002, 'جاری', 1, 1, 1, '2090-01-01 00:00:00', '10:00:00', '11:00:00', '09:00:00', '09:00:00');");
            try
            {
                var client = _app.SignIn();
                // Only loading the index is done here. The query after it shows that this load set
                // 5001's stored Status from 1 to 0 and left 5002 at 1.
                Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/Welfare/Meal")).StatusCode);
                Assert.Equal("5001|0\n5002|1", _app.Sql("SELECT Id, Status FROM TblMeal WHERE Id IN (5001, 5002) ORDER BY Id;"));
                // Items returns only meals still switched on, so the expired meal is absent and
                // the current one is present.
                var active = await AppFixture.Json(await client.GetAsync("/Welfare/Meal/Items"));
                Assert.DoesNotContain(active, a => (int)a["Id"] == 5001);
                Assert.Contains(active, a => (int)a["Id"] == 5002);
            }
            finally
            {
                _app.Sql("DELETE FROM TblMeal WHERE Id IN (5001, 5002);");
            }
        }

        [Fact]
        public async Task BedReportsFilterByRestaurantAndStatus()
        {
            // Seeds two guest houses with one room each, and four beds: 5001, 5002 and 5003 in
            // room 5001 with statuses 1, 6 and 3, and 5004 in room 5002 with status 6.
            _app.Sql("INSERT INTO TblRestaurant (Id, Title, NumberOfRooms, Status, Type, ConfirmReservation) VALUES (5001, 'مهمانسرای ۵۰۰۱', 1, 1, 1, 0), (5002, 'مهمانسرای ۵۰۰۲', 1, 1, 1, 0);" +
                     "INSERT INTO TblRoom (Id, Restaurant, Number, Status, Capacity, Type) VALUES (5001, 5001, 101, 1, 3, 3), (5002, 5002, 201, 1, 1, 1);" +
                     "INSERT INTO TblBed (Id, Room, Number, Status, Des) VALUES (5001, 5001, 51, 1, 'تخت ۵۰۰۱'), (5002, 5001, 52, 6, 'تخت ۵۰۰۲'), (5003, 5001, 53, 3, 'تخت ۵۰۰۳'), (5004, 5002, 54, 6, 'تخت ۵۰۰۴');");
            var client = _app.SignIn();
            Assert.Contains("/Welfare/HotelReports/R2", await client.GetStringAsync("/Welfare/HotelReports"));
            var r1 = await client.GetStringAsync("/Welfare/HotelReports/R1");
            // R1's status list contains a label that R2's lacks, while R2 offers another one, so
            // the two reports differ in which bed statuses can be picked.
            Assert.Contains("<option value=\"5001\">مهمانسرای ۵۰۰۱</option>", r1);
            Assert.Contains(">آزاد</option>", r1);
            var r2 = await client.GetStringAsync("/Welfare/HotelReports/R2");
            Assert.DoesNotContain(">آزاد</option>", r2);
            Assert.Contains(">در دست تعمیر</option>", r2);

            // The query repeats restaurant and status with -1 first, and the expected rows show -1
            // does not widen the filter. Restaurant 5001 with statuses 1 and 6 keeps beds 5001
            // (status 1) and 5002 (status 6). It drops 5003 (status 3) and 5004 (restaurant 5002).
            var result = await client.GetStringAsync("/Welfare/HotelReports/R1Result?restaurant=-1&status=-1&restaurant=5001&status=1&status=6");
            Assert.Contains("تخت ۵۰۰۱", result);
            Assert.Contains("تخت ۵۰۰۲", result);
            Assert.DoesNotContain("تخت ۵۰۰۳", result);
            Assert.DoesNotContain("تخت ۵۰۰۴", result);
            Assert.Contains("مهمانسرای ۵۰۰۱", result);
            // R2 with both restaurants and status 6 must show bed 5004 from restaurant 5002 and
            // leave out bed 5001, whose status is 1.
            result = await client.GetStringAsync("/Welfare/HotelReports/R2Result?restaurant=-1&status=-1&restaurant=5001&restaurant=5002&status=6");
            Assert.Contains("تخت ۵۰۰۴", result);
            Assert.DoesNotContain("تخت ۵۰۰۱", result);
        }

        [Fact]
        public async Task SurveyIsBuiltWithQuestionsAndOptions()
        {
            var client = _app.SignIn();
            // Surveys 1, 2 and 4 must already exist; the later tests post answers against these
            // ids.
            var surveys = await AppFixture.Json(await client.GetAsync("/Welfare/Survey/SurveyItems"));
            Assert.True(new[] { 1, 2, 4 }.All(id => surveys.Any(a => (int)a["Id"] == id)));
            // The details page loads its question list from a separate URL named in data-load.
            Assert.Contains("data-load=\"/Welfare/Survey/Questions/4\"", await client.GetStringAsync("/Welfare/Survey/Details/4"));
            Assert.Contains("name=\"survey\" value=\"4\"", await client.GetStringAsync("/Welfare/Survey/CreateQuestion?survey=4"));

            // CreateQuestion answers with JSON whose Result flag reports success; the new row is
            // then found by its title.
            var message = await AppFixture.Json(await client.PostAsync("/Welfare/Survey/CreateQuestion", AppFixture.Form(("survey", "4"), ("title", "پرسش آزمون ۵۰۰۰"), ("necessary", "true"), ("anatomical", "false"))));
            Assert.True((bool)message["Result"]);
            var question = _app.Sql("SELECT Id FROM TblSurveyQuestion WHERE Title = 'پرسش آزمون ۵۰۰۰';");
            Assert.Contains("پرسش آزمون ۵۰۰۰", await client.GetStringAsync("/Welfare/Survey/EditQuestion/" + question));
            message = await AppFixture.Json(await client.PostAsync("/Welfare/Survey/EditQuestion", AppFixture.Form(("id", question), ("title", "پرسش آزمون ۵۰۰۱"), ("necessary", "true"), ("anatomical", "true"), ("status", "true"))));
            Assert.True((bool)message["Result"]);
            // The edit turns Anatomical and Status on, so all three flags read back as 1 beside
            // the new title.
            Assert.Equal("پرسش آزمون ۵۰۰۱|1|1|1", _app.Sql($"SELECT Title, Necessary, Anatomical, Status FROM TblSurveyQuestion WHERE Id = {question};"));

            Assert.Contains($"name=\"question\" value=\"{question}\"", await client.GetStringAsync($"/Welfare/Survey/CreateOption?question={question}&text=x"));
            // Two options are added. The second is edited and then deleted, while the first stays
            // to show up in the Questions view.
            foreach (var title in new[] { "گزینه ۵۰۰۰", "گزینه ۵۰۰۱" })
                Assert.True((bool)(await AppFixture.Json(await client.PostAsync("/Welfare/Survey/CreateOption", AppFixture.Form(("question", question), ("text", "x"), ("title", title)))))["Result"]);
            var option = _app.Sql("SELECT Id FROM TblSurveyQuestionOption WHERE Title = 'گزینه ۵۰۰۱';");
            Assert.Contains("گزینه ۵۰۰۱", await client.GetStringAsync("/Welfare/Survey/EditOption/" + option));
            // The edit's response is not inspected; the stored title and the switched-off Status
            // are checked instead.
            await client.PostAsync("/Welfare/Survey/EditOption", AppFixture.Form(("id", option), ("title", "گزینه ۵۰۰۲"), ("status", "false")));
            Assert.Equal("گزینه ۵۰۰۲|0", _app.Sql($"SELECT Title, Status FROM TblSurveyQuestionOption WHERE Id = {option};"));

            var questions = await client.GetStringAsync("/Welfare/Survey/Questions/4");
            Assert.Contains("پرسش آزمون ۵۰۰۱", questions);
            Assert.Contains("گزینه ۵۰۰۰", questions);
            // The Id from QuestionItems is compared as a string because question holds the text
            // returned by Sql.
            Assert.Contains(await AppFixture.Json(await client.GetAsync("/Welfare/Survey/QuestionItems/4")), a => (string)a["Id"] == question);

            // This delete of an unused option succeeds; the responses test shows DeleteOption
            // refusing an option already chosen in a response.
            Assert.True((bool)(await AppFixture.Json(await client.PostAsync("/Welfare/Survey/DeleteOption/" + option, null)))["Result"]);
            Assert.Equal("0", _app.Sql($"SELECT COUNT(*) FROM TblSurveyQuestionOption WHERE Id = {option};"));
            // The remaining option is removed with plain SQL, so DeleteQuestion then runs on a
            // question that has no options.
            _app.Sql($"DELETE FROM TblSurveyQuestionOption WHERE Question = {question};");
            Assert.True((bool)(await AppFixture.Json(await client.PostAsync("/Welfare/Survey/DeleteQuestion/" + question, null)))["Result"]);
            Assert.Equal("0", _app.Sql($"SELECT COUNT(*) FROM TblSurveyQuestion WHERE Id = {question};"));
        }

        [Fact]
        public async Task PollIsAnsweredOnceAndPoll2MarksTheReservationSurveyed()
        {
            // Seeds a restaurant, question 5021 on survey 2 and question 5022 on survey 1 with one
            // option each, and a reservation for user 1 whose Survey flag is 0. It also adds user
            // 5023, who shares Person 1 with user 1.
            _app.Sql("INSERT INTO TblRestaurant (Id, Title, NumberOfRooms, Status, Type, ConfirmReservation) VALUES (5021, 'رستوران ۵۰۲۱', 0, 1, 1, 0);" +
                     "INSERT INTO TblSurveyQuestion (Id, Survey, Title, Necessary, Anatomical, Status) VALUES (5021, 2, 'پرسش ۵۰۲۱', 1, 1, 1), (5022, 1, 'پرسش ۵۰۲۲', 1, 0, 1);" +
                     "INSERT INTO TblSurveyQuestionOption (Id, Question, Title, Status) VALUES (5021, 5021, 'گزینه ۵۰۲۱', 1), (5022, 5022, 'گزینه ۵۰۲۲', 1);" +
                     "INSERT INTO TblFoodReservationGroup (Id, [User], AccountNumber, Date, Type, Temp, Remove, Confirm) VALUES (5021, 1, 1, '2024-05-02 00:00:00', 1, 0, 0, 1);" +
                     "INSERT INTO TblFoodReservation (Id, Person, Food, Meal, Date, Restaurant, [Group], Contract, Serving, Survey, Remove) VALUES (5021, 1, 0, 3, '2024-05-02 00:00:00', 5021, 5021, -1, 0, 0, 0);" +
                     "INSERT INTO TblUser (Id, UserName, Password, Person, ImportantMessage, Creator, [Group], AccessTo, FoodReservationLock, LastTime, LastTimeLogout) VALUES (5023, 'other5023', 'p', 1, 0, 1, 1, 1, 0, '2024-01-01 00:00:00', '2024-01-01 00:00:00');");
            var client = _app.SignIn();
            // The poll page names each input by question id, with Question-5021 carrying the
            // option and Answer-5021 the free text.
            var poll = await client.GetStringAsync("/Welfare/Survey/Poll");
            Assert.Contains("name=\"Question-5021\" value=\"5021\"", poll);
            Assert.Contains("name=\"Answer-5021\"", poll);

            // Meal and food are posted empty, and startDate becomes the response Date.
            var answer = AppFixture.Form(("survey", "2"), ("restaurants", "5021"), ("meals", ""), ("food", ""), ("startDate", "2024-05-01"), ("Question-5021", "5021"), ("Answer-5021", "خوب بود"));
            Assert.True((bool)(await AppFixture.Json(await client.PostAsync("/Welfare/Survey/PollSave", answer)))["Result"]);
            // The stored response is tied to user 1, restaurant 5021 and the posted date; its Meal
            // is empty.
            Assert.Equal("1|2|5021|خوب بود|5021||2024-05-01 00:00:00", _app.Sql("SELECT [User], Survey, Question, Answer, Restaurant, Meal, Date FROM TblSurveyResponse WHERE Question = 5021;"));
            // Posting the same form again is refused. The message says the user already took part
            // for that date, restaurant and meal, and the count stays at one.
            var again = await AppFixture.Json(await client.PostAsync("/Welfare/Survey/PollSave", answer));
            Assert.False((bool)again["Result"]);
            Assert.Equal("افزودن نظر شما انجام نشد: شما برای این تاریخ، رستوران، وعده، قبلا در نظرسنجی شرکت کرده اید.", (string)again["Msg"]);
            Assert.Equal("1", _app.Sql("SELECT COUNT(*) FROM TblSurveyResponse WHERE Question = 5021;"));

            Assert.Contains("name=\"FoodReservationId\" value=\"5021\"", await client.GetStringAsync("/Welfare/Survey/Poll2?foodReservationId=5021"));
            // another user's answer for this reservation is refused
            var other = await AppFixture.Json(await _app.SignIn("other5023", "p").PostAsync("/Welfare/Survey/PollSave2", AppFixture.Form(("FoodReservationId", "5021"), ("Question-5022", "5022"))));
            // User 5023 has the same Person as the reservation's owner yet is still refused, so
            // the check does not rest on Person alone.
            Assert.False((bool)other["Result"]);
            // The scalar subquery lets one Sql call show both that nothing was saved and that the
            // reservation's Survey flag is still 0.
            Assert.Equal("0|0", _app.Sql("SELECT COUNT(*), (SELECT Survey FROM TblFoodReservation WHERE Id = 5021) FROM TblSurveyResponse WHERE Question = 5022;"));
            var saved = await AppFixture.Json(await client.PostAsync("/Welfare/Survey/PollSave2", AppFixture.Form(("FoodReservationId", "5021"), ("Question-5022", "5022"))));
            Assert.True((bool)saved["Result"]);
            // The response takes Restaurant, Meal, Food and Date from reservation 5021 and records
            // option 5022. Its Survey is 1, the survey of question 5022.
            Assert.Equal("1|5022|5021|5021|3|0|2024-05-02 00:00:00", _app.Sql("SELECT Survey, [Option], FoodReservation, Restaurant, Meal, Food, Date FROM TblSurveyResponse WHERE Question = 5022;"));
            // Saving through Poll2 also sets the reservation's Survey flag to 1.
            Assert.Equal("1", _app.Sql("SELECT Survey FROM TblFoodReservation WHERE Id = 5021;"));
            // Both seeded questions are switched off rather than deleted, so their options and
            // responses stay in place.
            _app.Sql("UPDATE TblSurveyQuestion SET Status = 0 WHERE Id IN (5021, 5022);");
        }

        [Fact]
        public async Task TravelSurveyIsOnlyForUsersWithABooking()
        {
            // Both users share Person 1. Traveller 5031 owns a booking group with Temp 0, and
            // stayer 5032 has only a group with Temp 1.
            _app.Sql("INSERT INTO TblUser (Id, UserName, Password, Person, ImportantMessage, Creator, [Group], AccessTo, FoodReservationLock, LastTime, LastTimeLogout) VALUES " +
                     "(5031, 'traveller5031', 'p', 1, 0, 1, 1, 1, 0, '2024-01-01 00:00:00', '2024-01-01 00:00:00'), (5032, 'stayer5032', 'p', 1, 0, 1, 1, 1, 0, '2024-01-01 00:00:00', '2024-01-01 00:00:00');" +
                     "INSERT INTO TblBookingRequestGroup (Id, Date, Temp, BookingCode, Remove, [User]) VALUES (5031, '2024-05-01 00:00:00', 0, 1, 0, 5031), (5032, '2024-05-01 00:00:00', 1, 1, 0, 5032);");
            var traveller = _app.SignIn("traveller5031", "p");
            var open = await traveller.GetAsync("/Welfare/Survey/Poll/4");
            Assert.Equal(HttpStatusCode.OK, open.StatusCode);
            Assert.Contains("نظرسنجی خدمات امور مسافرت", await open.Content.ReadAsStringAsync());
            // The question is added after the page opened and has Status 0 and Necessary 0, yet
            // PollSave below still accepts an answer to it.
            _app.Sql("INSERT INTO TblSurveyQuestion (Id, Survey, Title, Necessary, Anatomical, Status) VALUES (5031, 4, 'پرسش ۵۰۳۱', 0, 0, 0);" +
                     "INSERT INTO TblSurveyQuestionOption (Id, Question, Title, Status) VALUES (5031, 5031, 'خوب ۵۰۳۱', 1);");
            var answer = AppFixture.Form(("survey", "4"), ("restaurants", ""), ("meals", ""), ("food", ""), ("startDate", "2024-05-02"), ("Question-5031", "5031"), ("Answer-5031", ""));
            Assert.True((bool)(await AppFixture.Json(await traveller.PostAsync("/Welfare/Survey/PollSave", answer)))["Result"]);
            // With no restaurant or meal posted, Restaurant is stored as 0 and Meal is left empty.
            Assert.Equal("5031|4|5031|0|", _app.Sql("SELECT [User], Survey, [Option], Restaurant, Meal FROM TblSurveyResponse WHERE Question = 5031;"));

            var stayer = _app.SignIn("stayer5032", "p");
            var refused = await stayer.GetAsync("/Welfare/Survey/Poll/4");
            // A user without a qualifying booking is redirected to the home page. The refusal
            // message appears on the next page that user loads.
            Assert.Equal(HttpStatusCode.Redirect, refused.StatusCode);
            Assert.Equal("/", refused.Headers.Location.OriginalString);
            Assert.Contains("خدمات امور مسافرت استفاده کرده باشید", await stayer.GetStringAsync("/"));
        }

        [Fact]
        public async Task ResponsesAreFilteredBySurveyRestaurantAndDatesWithChartFigures()
        {
            // Seeds five responses to question 5041. Four are on survey 2 and 5043 is on survey 4.
            // 5044 is at restaurant 5042, and 5045 has restaurant 0 and no meal. Only 5042 chose
            // option 5042 and has meal 3.
            _app.Sql("INSERT INTO TblRestaurant (Id, Title, NumberOfRooms, Status, Type, ConfirmReservation) VALUES (5041, 'رستوران ۵۰۴۱', 0, 1, 1, 0), (5042, 'رستوران ۵۰۴۲', 0, 1, 1, 0);" +
                     "INSERT INTO TblSurveyQuestion (Id, Survey, Title, Necessary, Anatomical, Status) VALUES (5041, 2, 'پرسش ۵۰۴۱', 0, 0, 0);" +
                     "INSERT INTO TblSurveyQuestionOption (Id, Question, Title, Status) VALUES (5041, 5041, 'خوب ۵۰۴۱', 1), (5042, 5041, 'بد ۵۰۴۲', 1);" +
                     "INSERT INTO TblSurveyResponse (Id, [User], Time, Survey, Question, [Option], Answer, Restaurant, Meal, Date) VALUES " +
                     "(5041, 1, '2024-06-01 10:00:00', 2, 5041, 5041, 'الف', 5041, 2, '2024-06-01 00:00:00'), (5042, 1, '2024-06-10 10:00:00', 2, 5041, 5042, '', 5041, 3, '2024-06-10 00:00:00')," +
                     "(5043, 1, '2024-06-01 10:00:00', 4, 5041, 5041, '', 5041, 2, '2024-06-02 00:00:00'), (5044, 1, '2024-06-01 10:00:00', 2, 5041, 5041, '', 5042, 2, '2024-06-03 00:00:00')," +
                     "(5045, 1, '2024-06-01 10:00:00', 2, 5041, 5041, '', 0, NULL, '2024-06-04 00:00:00');");
            var client = _app.SignIn();
            var page = await client.GetStringAsync("/Welfare/Survey/Responses");
            Assert.Contains("<option value=\"5041\">رستوران ۵۰۴۱</option>", page);

            // Posts the given filters plus an ascending order on Id, so the id sequences below can
            // be compared in order.
            async Task<Newtonsoft.Json.Linq.JToken> List(params (string, string)[] filter) =>
                await AppFixture.Json(await client.PostAsync("/Welfare/Survey/ResponseList", AppFixture.Form(filter.Concat(new[] { ("columns[0][name]", "Id"), ("order[0][column]", "0"), ("order[0][dir]", "asc") }).ToArray())));

            // The repeated Restaurant keys select both restaurants. Survey 2 keeps 5041, 5042 and
            // 5044, and drops 5043 (survey 4) and 5045 (restaurant 0).
            var list = await List(("Survey", "2"), ("Restaurant", "5041"), ("Restaurant", "5042"));
            Assert.Equal(new[] { 5041, 5042, 5044 }, list["data"].Select(a => (int)a["Id"]));
            Assert.Equal("رستوران ۵۰۴۲", (string)list["data"][2]["RestaurantTitle"]);
            // Titles lists the question's options, and GraphData counts them over the filtered
            // rows. Option 5041 is in 5041 and 5044, giving 2, and option 5042 is in 5042, giving
            // 1.
            Assert.Equal(new[] { "خوب ۵۰۴۱", "بد ۵۰۴۲" }, list["Titles"].Select(a => (string)a));
            Assert.Equal(new[] { 2, 1 }, list["GraphData"].Select(a => (int)a));
            // Filtering by question rather than restaurant also takes in 5045, which raises option
            // 5041's count to 3.
            list = await List(("Survey", "2"), ("Question", "5041"));
            Assert.Equal(new[] { 5041, 5042, 5044, 5045 }, list["data"].Select(a => (int)a["Id"]));
            Assert.Equal(new[] { 3, 1 }, list["GraphData"].Select(a => (int)a));
            // With no survey filter, 5043 is included; 5042's Date lies after the range, and 5044
            // belongs to the other restaurant.
            list = await List(("Restaurant", "5041"), ("StartDate", "2024-06-01"), ("EndDate", "2024-06-05"));
            Assert.Equal(new[] { 5041, 5043 }, list["data"].Select(a => (int)a["Id"]));
            list = await List(("Restaurant", "5041"), ("Meal", "3"));
            Assert.Equal(5042, (int)list["data"].Single()["Id"]);
            // Option 5042 is chosen in response 5042, and its delete is refused. OptionTitle still
            // resolves afterwards.
            var refused = await AppFixture.Json(await client.PostAsync("/Welfare/Survey/DeleteOption/5042", null));
            Assert.False((bool)refused["Result"]);
            Assert.StartsWith("حذف انجام نشد", (string)refused["Msg"]);
            Assert.Equal("بد ۵۰۴۲", (string)(await List(("Restaurant", "5041"), ("Meal", "3")))["data"].Single()["OptionTitle"]);

            var options = await client.GetStringAsync("/Welfare/Survey/ResponseOption?question=5041&text=x");
            // Each response row starts with "<tr><td>", and the five rows match the five seeded
            // responses to question 5041.
            Assert.Equal(5, Regex.Matches(options, "<tr><td>").Count);
            Assert.Contains("بد ۵۰۴۲", options);
        }
    }
}
