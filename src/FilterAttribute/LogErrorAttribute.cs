using System.Web.Mvc;
using AlvoFen.Implementations;

namespace AlvoFen.FilterAttribute
{
    /// <summary>
    /// هر خطای کنترل نشده در گزارش رویدادها ثبت و صفحه خطا نمایش داده می شود
    /// </summary>
    public class LogErrorAttribute : HandleErrorAttribute
    {
        public override void OnException(ExceptionContext filterContext)
        {
            int.TryParse(filterContext.HttpContext.User?.Identity.Name, out var user);
            var info = new HandleErrorInfo(filterContext.Exception,
                (string)filterContext.RouteData.Values["controller"], (string)filterContext.RouteData.Values["action"]);
            System.Threading.Tasks.Task.Run(() => Logs.ErrorLog(info, user)).Wait();
            base.OnException(filterContext);
        }
    }
}
