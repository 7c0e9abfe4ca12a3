/*
 * Maps Store/{controller}/{action}/{id} as the Store area's only route, with Index as the default
 * action and id optional, and only searches the Store controllers namespace.
 */
using System.Web.Mvc;

namespace AlvoFen.Areas.Store
{
    public class StoreAreaRegistration : AreaRegistration
    {
        public override string AreaName => "Store";

        public override void RegisterArea(AreaRegistrationContext context)
        {
            context.MapRoute(
                "Store_default",
                "Store/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional },
                new[] { "AlvoFen.Areas.Store.Controllers" }
            );
        }
    }
}
