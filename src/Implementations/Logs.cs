/*
 * Records application events and errors as rows in a log database through the logEntities context.
 * InsertLog writes synchronously and lets exceptions escape, while Log adds a Log entity, saves it
 * asynchronously and reports any failure as false. CatchLog and ErrorLog gather exception details
 * into an anonymous object, serialize it to JSON with Newtonsoft.Json, and pass it to Log with
 * type "Error" and result false.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using AlvoFen.Models;
using AlvoFen.Resources;

namespace AlvoFen.Implementations
{
    public static class Logs
    {
        public static void InsertLog(string title,string body,string type,bool result,int user)
        {
            // HttpContext.Current is null outside a request, so the device falls back to "--"
            // instead of throwing.
            var device = HttpContext.Current?.Request.UserHostAddress ?? "--";
            // The write goes through a method on the context, with no try/catch, so a database
            // failure reaches the caller.
            using (var db = new logEntities())
                db.InsertLog(Guid.NewGuid(),title, body,type,result,device,user,DateTime.Now);
        }

        /// <summary>
        /// Returns true only after SaveChangesAsync completes.
        /// </summary>
        public static async Task<bool> Log(string title, string body, string type, bool result, int user)
        {
            try
            {
                var device = HttpContext.Current?.Request.UserHostAddress ?? "--";
                using var db = new logEntities();

                var log = new Log
                {
                    Title = title,
                    Body = body,
                    Type = type,
                    Result = result,
                    User = user,
                    Time = DateTime.Now,
                    Device = device,
                    Id = Guid.NewGuid()
                };
                db.Logs.Add(log);
                await db.SaveChangesAsync();
                return true;
            }
            catch
            {
                // Any exception, including a database error, is swallowed, and the caller sees
                // only false.
                return false;
            }
        }

        public static async Task<string> CatchLog(Exception e,int user,HttpRequestBase request)
        {
            var eMessage = e.Message;
            var innerExceptionMessage = e.InnerException?.Message;
            innerExceptionMessage = innerExceptionMessage ?? e.InnerException?.InnerException?.Message;
            // Builds "key:value;" pairs from the posted form and masks the value of any key
            // containing "pass" in any letter case, so keys user and Password give
            // "user:bob;Password:***;".
            var form = request.Form.AllKeys.Aggregate("", (current, item) => current + item + ":" +
                (item != null && item.IndexOf("pass", StringComparison.OrdinalIgnoreCase) >= 0 ? "***" : request.Form[item]) + ";");
            var querry = request.QueryString;

            var body = new { eMessage, innerExceptionMessage, form, querry };

            // The result of Log is not checked, so the message below is returned even if the write
            // failed.
            await Log("Error " + request.Url, Newtonsoft.Json.JsonConvert.SerializeObject(body), "Error", false, user);
            // The exception message fills the first placeholder of the resource format string
            // Public.ErrorMessage.
            return string.Format(Public.ErrorMessage, e.Message);
        }

        public static async Task<string> ErrorLog(HandleErrorInfo e,int user)
        {
            var eMessage = e.Exception.Message;
            var innerExceptionMessage = e.Exception.InnerException?.Message;
            innerExceptionMessage = innerExceptionMessage ?? e.Exception.InnerException?.InnerException?.Message;
            var actionName = e.ActionName;
            var controllerName = e.ControllerName;
            var source = e.Exception.Source;
            var data = e.Exception.Data;

            var body = new { eMessage, innerExceptionMessage, actionName, controllerName, source, data };

            // The title joins controller and action, for example "Error Home/Index".
            await Log("Error " + controllerName + "/" + actionName, Newtonsoft.Json.JsonConvert.SerializeObject(body), "Error", false, user);
            return string.Format(Public.ErrorMessage, eMessage);
        }
    }
}
