/*
 * Adds the Welfare area's route, Welfare/{controller}/{action}/{id}, with Index as the default
 * action. The namespace argument limits the search to Welfare controllers, so same-named
 * controllers in other areas are not matched.
 */
using System.Web.Mvc;

namespace AlvoFen.Areas.Welfare
{
    public class WelfareAreaRegistration : AreaRegistration
    {
        public override string AreaName => "Welfare";

        public override void RegisterArea(AreaRegistrationContext context)
        {
            context.MapRoute(
                "Welfare_default",
                "Welfare/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional },
                new[] { "AlvoFen.Areas.Welfare.Controllers" }
            );
        }
    }
}
