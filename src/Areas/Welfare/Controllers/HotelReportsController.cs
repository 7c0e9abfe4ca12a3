/*
 * Serves two bed report pages. Each page action fills a status drop-down, and its result action
 * returns a partial view of beds whose room's restaurant and whose status are among the chosen
 * ids. Every action opens a new context in the shared field, and Dispose releases it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using AlvoFen.Models;

namespace AlvoFen.Areas.Welfare.Controllers
{
   
    public class HotelReportsController : Controller
    {
        private dbEntities _db;
        // GET: Welfare/HotelReports
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult R1()
        {
            _db = new dbEntities();
            ViewBag.Status = new SelectList(_db.TblBedStatus.AsNoTracking().OrderBy(a => a.Title).ToList(), "Id", "Title");
            return View();
        }

        public ActionResult R1Result(List<int> restaurant, List<int> status)
        {
            _db = new dbEntities();
            // The query is not run here. The partial view enumerates it, so the context must stay
            // open until the controller is disposed after rendering.
            var m = _db.TblBeds.Where(a=>restaurant.Contains(a.TblRoom.Restaurant)).Where(a=>status.Contains((int)a.Status));
            return PartialView(m);
        }



        public ActionResult R2()
        {
            _db = new dbEntities();
            // Differs from R1 only by offering status rows with Id above 5. R2Result itself
            // accepts any status ids.
            ViewBag.Status = new SelectList(_db.TblBedStatus.AsNoTracking().Where(a => a.Id > 5).OrderBy(a => a.Title).ToList(), "Id", "Title");
            return View();
        }

        public ActionResult R2Result(List<int> restaurant, List<int> status)
        {
            _db = new dbEntities();
            var m = _db.TblBeds.Where(a => restaurant.Contains(a.TblRoom.Restaurant)).Where(a => status.Contains((int)a.Status));
            return PartialView(m);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _db?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
