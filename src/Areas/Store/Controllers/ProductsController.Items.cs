/*
 * Serves product lookup data as JSON and modal partial views for the store area. The constructor
 * creates the unit of work whose repositories Status and Items query, and Index is limited to one
 * role.
 */
using AlvoFen.Implementations;
using AlvoFen.Interfaces;
using AlvoFen.Models;
using System.Linq;
using System.Web.Mvc;

namespace AlvoFen.Areas.Store.Controllers
{
    public partial class ProductsController : Controller
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly dbEntities _db;
        public ProductsController()
        {
            _unitOfWork = new UnitOfWork<dbEntities>();
            _db = new dbEntities();
        }

        public JsonResult Status()
        {
            // Only Id and Title are projected, ordered by Title.
            var data = _unitOfWork.GetRepository<TblProductStatu>()
                .GetSync(null, b => b.OrderBy(c => c.Title))
                .Select(a => new { a.Id, a.Title }).ToList();
            return Json(data, JsonRequestBehavior.AllowGet);
        }

        public ActionResult ModalItems()
        {
            return PartialView();
        }

        public ActionResult ModalItems2()
        {
            return PartialView();
        }

        public JsonResult Items()
        {
            // Lists only products whose Remove flag is false. The third argument names the two
            // category navigations that the projection reads.
            var data = _unitOfWork.GetRepository<TblProduct>().GetSync(a => a.Remove == false, null, "TblCategory1,TblCategory2").Select(a => new
            {
                a.Id,
                a.Title,
                CategoryTitle1 = a.TblCategory1.Title,
                CategoryTitle2 = a.TblCategory2.Title
            });
            // AllowGet is needed because MVC's Json result rejects GET requests by default.
            return Json(data, JsonRequestBehavior.AllowGet);
        }

        [Authorize(Roles = "219")]
        public ActionResult Index()
        {
            return View();
        }
    }
}
