/*
 * Serves survey pages and JSON for an MVC area: it lists surveys and their questions, pages and
 * filters stored responses with a per-option count, records a user's answers, and lets questions
 * and options be created, edited and deleted. Most reads and writes go through repositories from
 * the unit of work, while the reservation lookup, the reservation flag and the response list in
 * ResponseOption use the separate context _db. Posted answers arrive as form keys named
 * Question-{id}, with optional free text under Answer-{id}, and each key becomes one response row
 * inserted as a batch. The context and the unit of work are created with the controller and
 * released together in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Security.Principal;
using System.Web.Mvc;
using AlvoFen.Implementations;
using AlvoFen.Interfaces;
using AlvoFen.Models;
using AlvoFen.Resources;
using System.Net.Http;
using System.Threading.Tasks;
using System.Data.Entity;
using MD.PersianDateTime;

namespace AlvoFen.Areas.Welfare.Controllers
{
    public class SurveyController : Controller
    {
        /// <summary>
        /// Hands out the repositories used by almost every action; created in the constructor and
        /// disposed in Dispose.
        /// </summary>
        IUnitOfWork _unitOfWork;
        /// <summary>
        /// A second context used directly for food reservations and the ResponseOption query,
        /// separate from the unit of work.
        /// </summary>
        readonly dbEntities _db = new dbEntities();
        public SurveyController()
        {
            _unitOfWork = new UnitOfWork<dbEntities>();
        }

        // GET: Welfare/Survey
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// Returns the questions of survey id, ordered by Title, as JSON that GET requests may
        /// read; id defaults to 1 when absent.
        /// </summary>
        public JsonResult QuestionItems(int id = 1)
        {
            var (results, totalRecords, totalDisplayRecords) = _unitOfWork.GetRepository<TblSurveyQuestion>()
               .GetOrderedSyncNoTracking(a=>a.Survey==id, "Title");

            return Json(results, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Returns the surveys ordered by Title, passing no filter to the repository.
        /// </summary>
        public JsonResult SurveyItems()
        {
            var (results, totalRecords, totalDisplayRecords) = _unitOfWork.GetRepository<TblSurvey>()
               .GetOrderedSyncNoTracking(null, "Title");

            return Json(results, JsonRequestBehavior.AllowGet);
        }

        public ActionResult Responses()
        {
            return View();
        }

        /// <summary>
        /// Serves one page of responses for a grid: filters from the model, paging and sort from
        /// the raw request, plus option counts for a chart.
        /// </summary>
        public ActionResult ResponseList(SearchAdvancedTblSurveyResponse model)
        {
            // A list filter is skipped when it contains -5; otherwise the response's value must be
            // in the list. For example, Food [-5] admits every food and Food [3,7] admits only
            // foods 3 and 7. A date or time range is skipped when its start is the default
            // DateTime (year 1); otherwise both bounds are inclusive.
            System.Linq.Expressions.Expression<Func<TblSurveyResponse, bool>> expr =
                a =>
                    (model.Food.Contains(-5) || model.Food.Contains(a.Food))
                    && (model.Meal.Contains(-5) || model.Meal.Contains(a.Meal))
                    && (model.Restaurant.Contains(-5) || model.Restaurant.Contains(a.Restaurant))
                    && (model.Question.Contains(-5) || model.Question.Contains(a.Question))
                    && (model.Survey.Contains(-5) || model.Survey.Contains(a.Survey))
                    && (model.StartTime.Year==1 || (a.Time >= model.StartTime && a.Time <= model.EndTime))
                    && (model.StartDate.Year == 1 || (a.Date >= model.StartDate && a.Date <= model.EndDate))
                    ;

            // Convert.ToInt32 turns a missing parameter into 0, so an absent start means skip 0
            // and an absent length is replaced by 100 below.
            var skip = Convert.ToInt32(Request["start"]);
            var take = Convert.ToInt32(Request["length"]);
            var draw = Request["draw"];
            var orderBy = "";
            // Builds "name dir," pairs. For order[0][column]=2 and order[0][dir]=asc, it appends
            // the value of columns[2][name], a space, then "asc,". Pieces join in form key order,
            // so each column key must come before its dir key.
            foreach (var key in Request.Form.AllKeys.Where(a => a.StartsWith("order")))
            {
                if (key.EndsWith("[column]"))
                {
                    orderBy +=
                        Request["columns[" + Request[key] + "][name]"] + " ";
                }
                else if (key.EndsWith("[dir]"))
                {
                    orderBy += Request[key] + ",";

                }
            }

            // A length of 0 (missing or sent as 0) becomes a page of 100 rows.
            take = take == 0 ? 100 : take;
            // With no order keys the sort is "Id desc"; otherwise the trailing comma is trimmed,
            // e.g. "Date asc,Title desc," becomes "Date asc,Title desc".
            orderBy = string.IsNullOrEmpty(orderBy) ? "Id desc" : orderBy.Substring(0, orderBy.Length - 1);
            // The include string names the navigation paths loaded with each row; the two counts
            // go out as recordsFiltered and recordsTotal.
            var (responses, filteredCount, totalCount) = _unitOfWork.GetRepository<TblSurveyResponse>()
                .GetOrderedSyncNoTracking(expr, orderBy, @"TblFoodReservation,
                                       TblRestaurant,TblFood,TblMeal,
                                        TblUser.TblPerson,
                                        TblSurveyQuestion.TblSurvey,
                                        TblSurveyQuestionOption,
                                       TblSurveyQuestion
                                        "
                                       , take, skip);
            // Flattens each row into display fields, formatting Time and Date in the Persian
            // calendar; food and meal titles use ?. so rows without them get null titles.
            var data = responses?.Select(a => new
            {
                a.Id,
                RowNumber = a.Id,
                Time = new PersianDateTime(a.Time).ToString("yyyy/MM/dd HH:mm", null),
                Date= new PersianDateTime(a.Date).ToString("yyyy/MM/dd", null),
                a.Question,
                QuestionTitle = a.TblSurveyQuestion.Title,
                a.Option,
                OptionTitle = a.TblSurveyQuestionOption.Title,
                a.Survey,
                SurveyTitle = a.TblSurveyQuestion.TblSurvey.Title,
                a.Answer,
                a.FoodReservation,
                FullName = a.TblUser.TblPerson.Fullname(),
                RestaurantTitle=a.TblRestaurant.Title,a.Restaurant,
                FoodTitle=a.TblFood?.Title,a.Food,
                a.Meal,
                MealTitle=a.TblMeal?.Title,
                a.User
            }).ToList();

           // Counts only the rows of the current page, grouped by option title. A page with six
           // "Good" and four "Bad" rows gives Titles [Good, Bad] and GraphData [6, 4].
           var graph = data!=null? data.GroupBy(a => a.OptionTitle).Select(a => new {Title=a.FirstOrDefault().OptionTitle , Count=a.Count() }) : null;

            // Titles and GraphData each enumerate the same grouping, so their entries line up by
            // position.
            dynamic json = new
            {
                // ReSharper disable PossibleMultipleEnumeration
                Titles = graph.Select(a => a.Title),
                GraphData = graph.Select(a => a.Count),
                // ReSharper restore PossibleMultipleEnumeration
                draw,
                recordsTotal = totalCount.ToString(),
                recordsFiltered = filteredCount.ToString(),
                data
            };
            var all = Json(json, JsonRequestBehavior.AllowGet);
            // Lifts the serializer's length limit so large pages are not refused.
            all.MaxJsonLength = int.MaxValue;
            return all;
        }

        /// <summary>
        /// Shows survey id to a signed-in user whose name is parsed as the integer user id; survey
        /// 4 first needs confirmation from the booking API.
        /// </summary>
        [Authorize]
        public async Task<ActionResult> Poll(int id = 2)
        {
            var user = Convert.ToInt32(User.Identity.Name);
            if (id == 4)
            {
                var apiUrl = Public.apiurl + $"/booking/bookingexistbyid/{user}";
                using (HttpClient client = new HttpClient())
                {
                    try
                    {
                        // Calls the booking API and blocks on the result; a non-success status
                        // makes EnsureSuccessStatusCode throw HttpRequestException, which the
                        // catch below turns into a redirect with the error text.
                        HttpResponseMessage response = client.GetAsync(apiUrl).GetAwaiter().GetResult();
                        response.EnsureSuccessStatusCode();

                        // Any occurrence of "false" in the response body, not just a parsed
                        // boolean, sends the user home with an error.
                        if (response.Content.ReadAsStringAsync().GetAwaiter().GetResult().Contains("false"))
                        {
                            TempData["errorMessage"] = string.Format(Public.ErrorMessage, "برای شرکت در نظرسنجی باید از خدمات امور مسافرت استفاده کرده باشید");
                            return Redirect("/");
                        }
                    }
                    catch (HttpRequestException e)
                    {
                        TempData["errorMessage"] = string.Format(Public.ErrorMessage, e.Message);
                        return Redirect("/");
                    }
                }
            }
          
            // Loads only active questions of the survey, with their options, for the form.
            var items = _unitOfWork.GetRepository<TblSurveyQuestion>().GetSync(a => a.Survey == id && a.Status, null, "TblSurveyQuestionOptions");
            // The survey title and id go to the view through ViewBag.
            ViewBag.TitleSurvey = _unitOfWork.GetRepository<TblSurvey>().GetSingleSync(a => a.Id == id, "", "").Title;
            ViewBag.Survey = id;
            return View(items);
        }

        /// <summary>
        /// Renders the active questions of survey 1 as a partial for one food reservation, whose id
        /// is kept in ViewBag for the view.
        /// </summary>
        public async Task<ActionResult> Poll2(int foodReservationId)
        {
            ViewBag.FoodReservationId = foodReservationId;
            var items = await _unitOfWork.GetRepository<TblSurveyQuestion>().Get(a => a.Survey == 1 && a.Status, null, "TblSurveyQuestionOptions");
            return PartialView(items);
        }

        /// <summary>
        /// Stores one response per posted question for the current user. Meal, food and restaurant
        /// come from the arguments, restaurant defaults to 0, and Date falls back to now when
        /// startDate is absent.
        /// </summary>
        [HttpPost]
        public JsonResult PollSave(int survey, int? meals, int? food, DateTime? startDate, int restaurants = 0)
        {
            var item = new Message();
            var user = Convert.ToInt32(User.Identity.Name);
            var list = new List<TblSurveyResponse>();
          
            foreach (var key in Request.Form.AllKeys.Where(a=>a.StartsWith("Question")))
            {
                // The question id is the text between the first and second hyphen. "Question-12"
                // gives 12; a key without a hyphen or with a non-numeric id throws.
                var question = Convert.ToInt32(key.Split('-')[1]);
                // The key's value is the chosen option id, and Answer-{id} holds any free text.
                // Question-12=5 with Answer-12=ok gives question 12, option 5, answer ok.
                var option = Convert.ToInt32(Request[key]);
                var answer = Request["Answer-" + question];
                var response = new TblSurveyResponse() { Answer = answer, FoodReservation = null, Option = option, Question = question,
                    Survey = survey, Time = DateTime.Now, User = user ,Date= startDate??DateTime.Now, Restaurant=restaurants,Meal=meals,Food=food};
                list.Add(response);
            }
           
            // All rows go to the repository in a single call with the acting user id; it reports
            // success and a message.
            var (result, message) = _unitOfWork.GetRepository<TblSurveyResponse>().InsertRangeSync(list, user);
            if (result)
            {
                item.Msg = string.Format(Public.AddSuccessMessage, "ثبت نظر شما");
                item.Result = true;
                item.Type = "success";
            }
            else
            {
                // A failure message mentioning "duplicate" is replaced with a fixed message
                // telling the user they already answered for this combination.
                if (message.Contains("duplicate"))
                {
                    message =
                        "شما برای این تاریخ، رستوران، وعده، قبلا در نظرسنجی شرکت کرده اید.";
                }
                item.Msg = string.Format(Public.AddErrorMessage, "نظر شما", message);
                item.Result = false;
                item.Type = "error";
            }

            return Json(item, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Saves survey 1 answers tied to a food reservation, taking date, restaurant, meal and
        /// food from the reservation rather than from the form.
        /// </summary>
        [HttpPost]
        public ActionResult PollSave2()
        {
            var item = new Message();
            var foodReservationId = Convert.ToInt32(Request["FoodReservationId"]);
            var foodReservation = _db.TblFoodReservations.Find(foodReservationId);
            var user = Convert.ToInt32(User.Identity.Name);
            var list = new List<TblSurveyResponse>();
            // A missing reservation or group makes the left side null, which never equals the user
            // id, so it is rejected the same way as another user's reservation.
            if (foodReservation?.TblFoodReservationGroup?.User != user)
            {
                item.Msg = string.Format(Public.AddErrorMessage, "نظر شما", "این رزرو غذا متعلق به شما نیست.");
                item.Result = false;
                item.Type = "error";
                return Json(item, JsonRequestBehavior.AllowGet);
            }

            // Parses keys the same way as PollSave: Question-{id} carries the option and
            // Answer-{id} the text.
            foreach (var key in Request.Form.AllKeys.Where(a => a.StartsWith("Question")))
            {
                var question = Convert.ToInt32(key.Split('-')[1]);
                var option = Convert.ToInt32(Request[key]);
                var answer = Request["Answer-" + question];
                var response = new TblSurveyResponse()
                {
                    Answer = answer,
                    FoodReservation = foodReservationId,
                    Option = option,
                    Question = question,
                    Survey = 1,
                    Time = DateTime.Now,
                    User = user,
                    Date = foodReservation.Date,
                    Restaurant = foodReservation.Restaurant,
                    Meal = foodReservation.Meal,
                    Food = foodReservation.Food
                };
                list.Add(response);
            }

            // The responses are committed through the unit of work before the reservation is
            // changed through _db.
            var (result, message) = _unitOfWork.GetRepository<TblSurveyResponse>().InsertRangeSync(list, user);
            if (result)
            {
                // Marks the reservation as surveyed only after the insert succeeds.
                foodReservation.Survey = true;
                _db.SaveChanges();
                item.Msg = string.Format(Public.AddSuccessMessage, "ثبت نظر شما");
                item.Result = true;
                item.Type = "success";
            }
            else
            {
                item.Msg = string.Format(Public.AddErrorMessage, "نظر شما", message);
                item.Result = false;
                item.Type = "error";
            }

            return Json(item, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Loads one survey by id for its details view.
        /// </summary>
        public ActionResult Details(int id)
        {
            var items = _unitOfWork.GetRepository<TblSurvey>().GetSingleSync(a => a.Id == id, "", "");
            return View(items);
        }

        /// <summary>
        /// Lists every question of the survey with its options, active or not, as a partial.
        /// </summary>
        public async Task<ActionResult> Questions(int id)
        {
            var items = await _unitOfWork.GetRepository<TblSurveyQuestion>().Get(a => a.Survey == id, null, "TblSurveyQuestionOptions");
            return PartialView(items);
        }

        public PartialViewResult CreateQuestion()
        {
            return PartialView();
        }

        /// <summary>
        /// Adds a question to a survey. If ModelState is invalid, the Message is returned without
        /// its fields being set.
        /// </summary>
        [HttpPost]
        public async Task<JsonResult> CreateQuestion(int survey, string title, bool necessary,bool anatomical)
        {
            var item = new Message();
            var user = Convert.ToInt32(User.Identity.Name);

            try
            {
                if (ModelState.IsValid)
                {
                    var question = new TblSurveyQuestion() { Survey = survey, Title = title, Necessary = necessary,Anatomical=anatomical };
                    var (resultInsert, detailInsert) = await _unitOfWork.GetRepository<TblSurveyQuestion>().Insert(question, user);
                    item.Msg = resultInsert ? string.Format(Public.AddSuccessMessage, "ایجاد پرسش") : string.Format(Public.AddErrorMessage, "ایجاد پرسش", detailInsert);
                    item.Result = resultInsert;
                    item.Type = resultInsert ? "success" : "error";
                }
            }
            catch (Exception ex)
            {
                // Logs the exception with the user id and request, then sends the exception
                // message back to the caller.
                await Logs.CatchLog(ex, Convert.ToInt32(User.Identity.Name), Request);
                item.Msg = ex.Message;
                item.Result = false;
                item.Type = "error";
            }

            return Json(item, JsonRequestBehavior.AllowGet);
        }

        public async Task<ActionResult> EditQuestion(int id)
        {
            var items = await _unitOfWork.GetRepository<TblSurveyQuestion>().GetSingle(a => a.Id == id, "", "");
            return PartialView(items);
        }


        /// <summary>
        /// Loads the question, overwrites title, flags and status, then saves it through Update. A
        /// missing id causes an exception that the catch reports as an error.
        /// </summary>
        [HttpPost]
        public async Task<JsonResult> EditQuestion(int id, string title, bool necessary, bool anatomical, bool status)
        {
            var item = new Message();
            var user = Convert.ToInt32(User.Identity.Name);
            try
            {
                if (ModelState.IsValid)
                {
                    var question = await _unitOfWork.GetRepository<TblSurveyQuestion>().GetSingle(a => a.Id == id, "", "");
                    question.Anatomical = anatomical;
                    question.Necessary = necessary;
                    question.Title = title;
                    question.Status = status;
                    var (resultUpdate, detailUpdate) = await _unitOfWork.GetRepository<TblSurveyQuestion>().Update(question, user);
                    item.Msg = resultUpdate ? string.Format(Public.EditSuccessMessage, "پرسش") : string.Format(Public.EditErrorMessage, "پرسش", detailUpdate);
                    item.Result = resultUpdate;
                    item.Type = resultUpdate ? "success" : "error";
                }

            }
            catch (Exception ex)
            {
                await Logs.CatchLog(ex, Convert.ToInt32(User.Identity.Name), Request);
                item.Msg = ex.Message;
                item.Result = false;
                item.Type = "error";
            }

            return Json(item, JsonRequestBehavior.AllowGet);
        }


        /// <summary>
        /// Deletes a question by id and reports the repository's result through the shared success
        /// or error message.
        /// </summary>
        public async Task<JsonResult> DeleteQuestion(int id)
        {
            var item = new Message();
            var user = Convert.ToInt32(User.Identity.Name);
            try
            {
                if (ModelState.IsValid)
                {
                    var (resultDel, detailDel) = await _unitOfWork.GetRepository<TblSurveyQuestion>().Delete(id, user);
                    item.Msg = resultDel ? string.Format(Public.DeleteSuccessMessage) : string.Format(Public.DeleteErrorMessage, detailDel);
                    item.Result = resultDel;
                    item.Type = resultDel ? "success" : "error";
                }

            }
            catch (Exception ex)
            {
                await Logs.CatchLog(ex, Convert.ToInt32(User.Identity.Name), Request);
                item.Msg = ex.Message;
                item.Result = false;
                item.Type = "error";
            }
            return Json(item, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Passes the question id and text to the option form through ViewBag.
        /// </summary>
        public PartialViewResult CreateOption(int question ,string text)
        {
            ViewBag.Question = question;
            ViewBag.QuestionText = text;
            return PartialView();
        }

        /// <summary>
        /// Passes the question's responses as a query that runs only when the view enumerates it,
        /// using _db.
        /// </summary>
        public PartialViewResult ResponseOption(int question, string text)
        {
            ViewBag.Question = question;
            ViewBag.QuestionText = text;
            var items = _db.TblSurveyResponses.Where(a=>a.Question==question);
            return PartialView(items);
        }
        /// <summary>
        /// Adds an option to a question; new options start active.
        /// </summary>
        [HttpPost]
        public async Task<JsonResult> CreateOption(int question, string text,string title)
        {
            var item = new Message();
            var user = Convert.ToInt32(User.Identity.Name);

            try
            {
                if (ModelState.IsValid)
                {
                    var option = new TblSurveyQuestionOption() { Question = question, Title = title ,Status=true};
                    var (resultInsert, detailInsert) = await _unitOfWork.GetRepository<TblSurveyQuestionOption>().Insert(option, user);
                    item.Msg = resultInsert ? string.Format(Public.AddSuccessMessage, "ایجاد پاسخ") : string.Format(Public.AddErrorMessage, "ایجاد پاسخ", detailInsert);
                    item.Result = resultInsert;
                    item.Type = resultInsert ? "success" : "error";
                }
            }
            catch (Exception ex)
            {
                await Logs.CatchLog(ex, Convert.ToInt32(User.Identity.Name), Request);
                item.Msg = ex.Message;
                item.Result = false;
                item.Type = "error";
            }

            return Json(item, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Loads one option for its edit form.
        /// </summary>
        public async Task<ActionResult> EditOption(int id)
        {
            var items = await _unitOfWork.GetRepository<TblSurveyQuestionOption>().GetSingle(a => a.Id == id, "", "");
            return PartialView(items);
        }


        /// <summary>
        /// Same flow as EditQuestion: load, set title and status, Update, and report the result or
        /// exception.
        /// </summary>
        [HttpPost]
        public async Task<JsonResult> EditOption(int id, string title, bool status)
        {
            var item = new Message();
            var user = Convert.ToInt32(User.Identity.Name);
            try
            {
                if (ModelState.IsValid)
                {
                    var option = await _unitOfWork.GetRepository<TblSurveyQuestionOption>().GetSingle(a => a.Id == id, "", "");
                    option.Title = title;
                    option.Status = status;
                    var (resultUpdate, detailUpdate) = await _unitOfWork.GetRepository<TblSurveyQuestionOption>().Update(option, user);
                    item.Msg = resultUpdate ? string.Format(Public.EditSuccessMessage, "پاسخ") : string.Format(Public.EditErrorMessage, "پاسخ", detailUpdate);
                    item.Result = resultUpdate;
                    item.Type = resultUpdate ? "success" : "error";
                }

            }
            catch (Exception ex)
            {
                await Logs.CatchLog(ex, Convert.ToInt32(User.Identity.Name), Request);
                item.Msg = ex.Message;
                item.Result = false;
                item.Type = "error";
            }

            return Json(item, JsonRequestBehavior.AllowGet);
        }


        /// <summary>
        /// Deletes an option by id with the same message handling as DeleteQuestion.
        /// </summary>
        public async Task<JsonResult> DeleteOption(int id)
        {
            var item = new Message();
            var user = Convert.ToInt32(User.Identity.Name);
            try
            {
                if (ModelState.IsValid)
                {
                    var (resultDel, detailDel) = await _unitOfWork.GetRepository<TblSurveyQuestionOption>().Delete(id, user);
                    item.Msg = resultDel ? string.Format(Public.DeleteSuccessMessage) : string.Format(Public.DeleteErrorMessage, detailDel);
                    item.Result = resultDel;
                    item.Type = resultDel ? "success" : "error";
                }

            }
            catch (Exception ex)
            {
                await Logs.CatchLog(ex, Convert.ToInt32(User.Identity.Name), Request);
                item.Msg = ex.Message;
                item.Result = false;
                item.Type = "error";
            }
            return Json(item, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Disposes both data access objects this controller created, then lets the base class
        /// finish.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _db.Dispose();
                _unitOfWork.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
