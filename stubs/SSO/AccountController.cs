// Stand-in for the company's single sign-on service (SSO.Ixvano): a plain sign-in page that checks a user name
// and password against TblUser as stored and issues the forms-authentication cookie named by the user's Id.
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using AlvoFen.Models;
using SSO.Ixvano.Models;

namespace SSO.Ixvano.Controllers
{
    [AllowAnonymous]
    public class AccountController : Controller
    {
        public ActionResult Login(string returnUrl)
        {
            return Page(new LoginModel { ReturnUrl = returnUrl }, "");
        }

        [HttpPost]
        public ActionResult Login(LoginModel model)
        {
            using (var db = new dbEntities())
            {
                var user = db.TblUsers.FirstOrDefault(a => a.UserName == model.UserName && a.Password == model.Password);
                if (user == null)
                    return Page(model, "نام کاربری یا رمز عبور نادرست است.");
                FormsAuthentication.SetAuthCookie(user.Id.ToString(), false);
            }
            return Redirect(Url.IsLocalUrl(model.ReturnUrl) ? model.ReturnUrl : "/");
        }

        public ActionResult Logout()
        {
            FormsAuthentication.SignOut();
            return RedirectToAction("Login");
        }

        private ActionResult Page(LoginModel model, string error)
        {
            var e = HttpUtility.HtmlAttributeEncode(model.ReturnUrl ?? "");
            return Content("<!DOCTYPE html><html dir='rtl' lang='fa'><head><meta charset='utf-8'><title>ورود</title></head><body>" +
                           "<h1>ورود به سامانه</h1><p class='error'>" + error + "</p>" +
                           "<form method='post' action='/Account/Login'><input type='hidden' name='ReturnUrl' value='" + e + "'>" +
                           "<label>نام کاربری <input name='UserName'></label> <label>رمز عبور <input type='password' name='Password'></label> " +
                           "<button type='submit'>ورود</button></form></body></html>", "text/html");
        }
    }
}
