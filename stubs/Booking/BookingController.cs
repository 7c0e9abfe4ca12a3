// Stand-in for the travel-booking service (Resources.Public.apiurl): answers whether a user has a travel booking,
// from the user's TblBookingRequestGroup rows (not removed, not temporary) in the program's own database.
using System.Linq;
using System.Web.Mvc;
using AlvoFen.Models;

namespace Booking.StandIn
{
    [AllowAnonymous]
    public class BookingController : Controller
    {
        public string BookingExistById(int id)
        {
            using (var db = new dbEntities())
            {
                var count = db.Database.SqlQuery<int>(
                    "SELECT COUNT(*) FROM TblBookingRequestGroup WHERE [User] = @p0 AND Remove = 0 AND Temp = 0", id).Single();
                return count > 0 ? "true" : "false";
            }
        }
    }
}
