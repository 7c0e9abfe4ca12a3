/*
 * Registers the single route of the Reservation MVC area. It maps
 * Reservation/{controller}/{action}/{id} to controllers in the area's own namespace, with Index as
 * the default action and id optional.
 */
using System.Web.Mvc;

namespace AlvoFen.Areas.Reservation
{
    public class ReservationAreaRegistration : AreaRegistration
    {
        public override string AreaName => "Reservation";

        public override void RegisterArea(AreaRegistrationContext context)
        {
            context.MapRoute(
                "Reservation_default",
                "Reservation/{controller}/{action}/{id}",
                new { action = "Index", id = UrlParameter.Optional },
                new[] { "AlvoFen.Areas.Reservation.Controllers" }
            );
        }
    }
}
