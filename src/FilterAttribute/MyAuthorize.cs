using System.Net;
using System.Web.Mvc;

namespace AlvoFen.FilterAttribute
{
    /// <summary>
    /// کاربر وارد شده بدون نقش لازم، پاسخ 403 می گیرد و کاربر ناشناس به صفحه ورود می رود
    /// </summary>
    public class MyAuthorize : AuthorizeAttribute
    {
        protected override void HandleUnauthorizedRequest(AuthorizationContext filterContext)
        {
            if (filterContext.HttpContext.User.Identity.IsAuthenticated)
                filterContext.Result = new HttpStatusCodeResult(HttpStatusCode.Forbidden);
            else
                base.HandleUnauthorizedRequest(filterContext);
        }
    }
}
