/*
 * A grab-bag of MVC actions, each returning a plain string or view, that run one-off jobs against
 * the dbEntities and logEntities contexts. The jobs report runtime, host and DNS data, rewrite
 * text columns through Helper.ToFarsi, and import rows from the TblTemp, TblTemp2 and TblTemp3
 * staging tables into persons, vehicles and vehicle drivers. Most actions share the per-controller
 * _db context, so every entity they load or add stays tracked until that instance is disposed.
 * Results come back as semicolon-separated counts and ids, and no action depends on another having
 * run first.
 */
using System;
using System.Data;
using System.Data.Entity;
using System.Dynamic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using Newtonsoft.Json.Linq;
using AlvoFen.FilterAttribute;
using AlvoFen.Models;

namespace AlvoFen.Controllers
{
    public class TestController : Controller
    {
        /// <summary>
        /// Set in the constructor, but none of the actions here reads it; they all use _db or their
        /// own short-lived contexts.
        /// </summary>
        private readonly Interfaces.IUnitOfWork _unitOfWork;
        /// <summary>
        /// Lazy loading is off, so a navigation property read through _db is only filled if it was
        /// loaded with Include or the related entity is already tracked.
        /// </summary>
        private dbEntities _db = new dbEntities { Configuration = { LazyLoadingEnabled = false, ProxyCreationEnabled = true, } };
        public TestController()
        {
            _unitOfWork = new Implementations.UnitOfWork<dbEntities>();
        }

        [AllowAnonymous]
        public string Info()
        {
            // Reads ImageRuntimeVersion from the assembly that defines string, i.e. the CLR
            // version it was built for. AllowAnonymous lets the request skip authorization
            // filters.
            return (typeof(string).Assembly.ImageRuntimeVersion);
        }

        public string ab()
        {
            using (var db = new dbEntities())
                db.TblFoodReservations.Where(a => a.Person == 1 && a.Food != -1 && a.TblFoodReservationGroup.Temp == false && a.TblFoodReservationGroup.Remove == false).Select(a => a.Group).ToList();
            return "";
        }
        public string ab1()
        {
            using (var db = new logEntities())
                db.InsertLog(Guid.NewGuid(), "", "", "", true, Request.UserHostAddress, 2, DateTime.Now);
            return "";
        }

        public string inve(long id)
        {
            // SingleOrDefault throws if the function yields more than one row. With no row it
            // yields null, and ToString on null then throws.
            return _db.Inventory(null, id, 2, null, null, null)
                .SingleOrDefault().ToString();
        }
        public static string DetermineCompName(string ip)
        {
            // IPAddress.Parse throws FormatException unless ip is an address literal. The reverse
            // lookup itself throws if no name resolves.
            var myEntry = System.Net.Dns.GetHostEntry(IPAddress.Parse(ip));
            // Keeps the label before the first dot, so a host "pc12.corp.local" gives "pc12".
            return myEntry.HostName.Split('.').ToList().First();
        }

        public string Name()
        {
            var machineName = System.Environment.MachineName;

            var hostName = Dns.GetHostName();

            // The indexer reads the IIS REMOTE_HOST server variable, which is then converted to a
            // string for the result.
            var remoteHost = Request.ServerVariables["REMOTE_HOST"].ToString();

            var computerName = Environment.GetEnvironmentVariable("COMPUTERNAME");

            var serverMachineName = Server.MachineName;

            var userHostName = Request.UserHostName;

            // The client host name goes to DetermineCompName, so the call succeeds only when it
            // holds a parseable IP address.
            var computerNameFromDns = DetermineCompName(userHostName);

            // Seven values joined by "; " in the order they were read above.
            return machineName + "; " + hostName + "; " + remoteHost + "; " + computerName + "; " + serverMachineName + "; " + userHostName + "; "+computerNameFromDns;
        }

        public string test10()
        {
            // Include is needed because lazy loading is off on _db; without it TblRestaurant would
            // stay null. First throws on an empty table.
            return _db.TblRestaurantFoodPrograms.Include(a => a.TblRestaurant).First()
                .TblRestaurant.Title;
        }
        public ActionResult Name2()
        {
            return View();
        }

        /// <summary>
        /// Info, Info1, Info2 and Info3 return the same value, so they differ only in the filter
        /// attached to each.
        /// </summary>
        [System.Web.Mvc.Authorize()]
        public string Info1()
        {
            return (typeof(string).Assembly.ImageRuntimeVersion);
        }
        [MyAuthorize(Roles = "200")]
        public string Info2()
        {
            return (typeof(string).Assembly.ImageRuntimeVersion);
        }
        [MyAuthorize(Roles = "218")]
        public string Info3()
        {
            return (typeof(string).Assembly.ImageRuntimeVersion);
        }

        /// <summary>
        /// Per office, stores the converted Title and saves at once, so one failing row does not
        /// block the rest. If the save fails, it retries with " *Id" appended: Title "X" on Id 7
        /// becomes "X *7". If the retry also fails, the Id and the first error's message go into
        /// the result.
        /// </summary>
        public string ToFarsiOffice()
        {
            var i1 = 0;
            var i2 = 0;
            var res = "";
            foreach (var item in _db.TblOffices.ToList())
            {
                if (item.Title != Helper.ToFarsi(item.Title))
                {
                    item.Title = Helper.ToFarsi(item.Title);
                    i1++;
                    try
                    {
                        _db.SaveChanges();
                    }
                    catch (Exception e1)
                    {
                        // Helper.ToFarsi runs again here on the already converted Title before the
                        // suffix is added.
                        item.Title = Helper.ToFarsi(item.Title) + " *" + item.Id;
                        try
                        {
                            _db.SaveChanges();
                        }
                        catch
                        {
                            res += item.Id + "; " + e1.Message + "; ";
                            // Marking the entry Unchanged stops the context from resending this
                            // row on every later SaveChanges, which would otherwise fail each
                            // following item too.
                            _db.Entry(item).State = EntityState.Unchanged;
                        }


                    }

                }
            }
            // Result is changed-count; second counter; failure list, e.g. "12;0;45; msg; ".
            return i1 + ";" + i2 + ";" + res;
        }
        /// <summary>
        /// Same convert, save, suffix-retry pattern as ToFarsiOffice, applied to office
        /// departments.
        /// </summary>
        public string ToFarsiOfficeDepartment()
        {
            var i1 = 0;
            var i2 = 0;
            var res = "";
            foreach (var item in _db.TblOfficeDepartments.ToList())
            {
                if (item.Title != Helper.ToFarsi(item.Title))
                {
                    item.Title = Helper.ToFarsi(item.Title);
                    i1++;
                    try
                    {
                        _db.SaveChanges();
                    }
                    catch (Exception e1)
                    {
                        item.Title = Helper.ToFarsi(item.Title) + " *" + item.Id;
                        try
                        {
                            _db.SaveChanges();
                        }
                        catch
                        {
                            res += item.Id + "; " + e1.Message + "; ";
                            _db.Entry(item).State = EntityState.Unchanged;
                        }
                        
                        
                    }

                }
            }
            return i1 + ";" + i2 + ";" + res;
        }
        /// <summary>
        /// Same as ToFarsiOffice but with no suffix retry. A failed save is logged and the entry
        /// reset at once.
        /// </summary>
        public string ToFarsiOfficeDepartmentAccountNumber()
        {
            var i1 = 0;
            var i2 = 0;
            var res = "";
            foreach (var item in _db.TblOfficeDepartmentAccountNumbers.ToList())
            {
                if (item.Title != Helper.ToFarsi(item.Title))
                {
                    item.Title = Helper.ToFarsi(item.Title);
                    i1++;
                    try
                    {
                        _db.SaveChanges();
                    }
                    catch (Exception e1)
                    {
                        res += item.Id + "; " + e1.Message + "; ";
                        _db.Entry(item).State = EntityState.Unchanged;
                    }

                }
            }
            return i1 + ";" + i2 + ";" + res;
        }
        /// <summary>
        /// Same single-attempt pattern over TblManagements.
        /// </summary>
        public string ToFarsiManagement()
        {
            var i1 = 0;
            var i2 = 0;
            var res = "";
            foreach (var item in _db.TblManagements.ToList())
            {
                if (item.Title != Helper.ToFarsi(item.Title))
                {
                    item.Title = Helper.ToFarsi(item.Title);
                    i1++;
                    try
                    {
                        _db.SaveChanges();
                    }
                    catch (Exception e1)
                    {
                        res += item.Id + "; " + e1.Message + "; ";
                        _db.Entry(item).State = EntityState.Unchanged;
                    }

                }
            }
            return i1 + ";" + i2 + ";" + res;
        }
        /// <summary>
        /// Same single-attempt pattern over TblSubsidiaries.
        /// </summary>
        public string ToFarsiSubsidiaries()
        {
            var i1 = 0;
            var i2 = 0;
            var res = "";
            foreach (var item in _db.TblSubsidiaries.ToList())
            {
                if (item.Title != Helper.ToFarsi(item.Title))
                {
                    item.Title = Helper.ToFarsi(item.Title);
                    i1++;
                    try
                    {
                        _db.SaveChanges();
                    }
                    catch (Exception e1)
                    {
                        res += item.Id + "; " + e1.Message + "; ";
                        _db.Entry(item).State = EntityState.Unchanged;
                    }

                }
            }
            return i1 + ";" + i2 + ";" + res;
        }
        /// <summary>
        /// Same single-attempt pattern over TblCompanies.
        /// </summary>
        public string ToFarsiCompanies()
        {
            var i1 = 0;
            var i2 = 0;
            var res = "";
            foreach (var item in _db.TblCompanies.ToList())
            {
                if (item.Title != Helper.ToFarsi(item.Title))
                {
                    item.Title = Helper.ToFarsi(item.Title);
                    i1++;
                    try
                    {
                        _db.SaveChanges();
                    }
                    catch (Exception e1)
                    {
                        res += item.Id + "; " + e1.Message + "; ";
                        _db.Entry(item).State = EntityState.Unchanged;
                    }

                }
            }
            return i1 + ";" + i2 + ";" + res;
        }
        /// <summary>
        /// Converts Name and Family separately, each with its own save. i1 counts changed names and
        /// i2 changed families, so a person whose two fields both change adds one to each and costs
        /// two SaveChanges calls.
        /// </summary>
        public string ToFarsiPerson()
        {
            var i1 = 0;
            var i2 = 0;
            var res = "";
            foreach (var item in _db.TblPersons.ToList())
            {
                if (item.Name != Helper.ToFarsi(item.Name))
                {
                    item.Name = Helper.ToFarsi(item.Name);
                    i1++;
                    try
                    {
                        _db.SaveChanges();
                    }
                    catch (Exception e1)
                    {
                        res += item.Id + "; " + e1.Message + "; ";
                        _db.Entry(item).State = EntityState.Unchanged;
                    }

                }
                if (item.Family != Helper.ToFarsi(item.Family))
                {
                    item.Family = Helper.ToFarsi(item.Family);
                    i2++;
                    try
                    {
                        _db.SaveChanges();
                    }
                    catch (Exception e1)
                    {
                        res += item.Id + "; " + e1.Message + "; ";
                        _db.Entry(item).State = EntityState.Unchanged;
                    }

                }
            }
            return i1 + ";" + i2 + ";" + res;
        }
        /// <summary>
        /// Products use the suffix retry, but the result holds only the Ids whose retry also
        /// failed, e.g. "5;9;".
        /// </summary>
        public string ToFarsi()
        {
            var i1 = 0;
            var res = "";
            foreach (var item in _db.TblProducts.ToList())
            {
                if (item.Title != Helper.ToFarsi(item.Title))
                {
                    item.Title = Helper.ToFarsi(item.Title);
                    i1++;
                    try
                    {
                        _db.SaveChanges();
                    }
                    catch (Exception)
                    {
                        item.Title = Helper.ToFarsi(item.Title) + " *" + item.Id;
                        try
                        {
                            _db.SaveChanges();
                        }
                        catch
                        {
                            res += item.Id + ";";
                            _db.Entry(item).State = EntityState.Unchanged;
                        }


                    }

                }
            }
            return res;
        }
        public string TestDb2()
        {
            // A separate context with its own configuration. OrderBy before Take makes the lowest
            // Id the first row; its TblFood is then read after ToList.
            using (var db = new dbEntities())
                return db.TblFoodReservations.OrderBy(a => a.Id).Take(10)
                    .ToList().First().TblFood.Title;
        }
        public string ReadDb()
        {
            // First throws InvalidOperationException when TblPersons is empty.
            return _db.TblPersons.First().Id.ToString();
        }
        public string ReadDb2()
        {
            using (var db = new logEntities())
                return db.Logs.FirstOrDefault()?.Id.ToString() ?? "null";
        }

        public string test22()
        {
            // Convert.ToDecimal parses with the current culture. Convert.ToInt32 then rounds to
            // nearest with ties to even, so 14.1 gives 14 and 14.6 gives 15.
            var a = Convert.ToInt32(Convert.ToDecimal("14.1"));
            var b = Convert.ToInt32(Convert.ToDecimal("14.1"));
            var c = Convert.ToInt32(Convert.ToDecimal("14.6"));

            return "";
        }

        public string pd()
        {
            var res = "";
            // ToList loads all of TblTemp3 before Where, so the filter runs in memory. It keeps
            // rows whose NationalCode is exactly ten spaces and whose PersonnelCode is not empty.
            foreach (var item in _db.TblTemp3.ToList().Where(a => a.NationalCode == "          " && a.PersonnelCode != ""))
            {
                
                // p stays a query, so Any and the foreach below each send their own database
                // request.
                var p = _db.TblPersons.Where(a => a.PersonnelCode == item.PersonnelCode);
                if (!p.Any())
                {
                    // Personnel codes with no matching person are collected, e.g. "1203;1307;".
                    res += item.PersonnelCode + ";";
                    continue;
                }
                foreach (var person in p)
                {
                    person.OfficeDepartment = item.OfficeDepartment;
                }
            }
            // A single SaveChanges writes every department change at once, so one failing row
            // rejects the whole batch.
            _db.SaveChanges();
            return res;
        }

        /// <summary>
        /// Lists each UTF-16 code unit as a decimal number with a leading space: "AB" gives " 65
        /// 66". Null input gives "".
        /// </summary>
        public string GetAscii(string str)
        {
            var res = "";
            var s = str ?? "";
            for (var i = 0; i < s.Length; i++)
            {
                char c = s[i];
                res = res + " " + (int) c;
            }

            return res;
        }

        public string Dv()
        {
            var res = "";
            foreach (var item in _db.TblTemps.ToList())
            {
                // FirstOrDefault takes one match when several vehicles share a Title or several
                // persons share a NationalCode.
                var v = _db.TblVehicles.FirstOrDefault(a => a.Title == item.Title);
                var p = _db.TblPersons.FirstOrDefault(a => a.NationalCode == item.NationalCode);
                if (v != null && p != null)
                {
                    if (!_db.TblVehicleDrivers.Any(a => a.Person == p.Id && a.Vehicle == v.Id))
                    {
                        var driver = new TblVehicleDriver()
                        {
                            Person = p.Id,
                            Vehicle = v.Id
                        };
                        _db.TblVehicleDrivers.Add(driver);
                        // Saving each driver at once lets the Any check on a later staging row see
                        // it, so a repeated row does not insert the pair twice.
                        _db.SaveChanges();
                    }

                }
                else
                {
                    // Written when either lookup fails, as "v:" + Title + "p:" + NationalCode with
                    // no gap between the two, e.g. "v:12p:0012345678; ".
                    res += "v:" + item.Title + "p:" + item.NationalCode + "; ";
                }
            }
            return res;
        }
        /// <summary>
        /// Upserts vehicles keyed by Title == Shomare. Matches get Plate, TypeText and Des
        /// overwritten; others are added with Capacity 1, Type 1 and Office 9. Returns
        /// "updated;added".
        /// </summary>
        public string DV2()
        {
            var ok = 0;
            var no = 0;
            foreach (var item in _db.TblTemp2.ToList())
            {
                if (_db.TblVehicles.Any(a => a.Title == item.Shomare))
                {
                    // Any and First each query the database, so a match costs two round trips.
                    var v = _db.TblVehicles.First(a => a.Title == item.Shomare);
                    v.Plate = item.Pelak;
                    v.TypeText = item.NoeKhodro;
                    v.Des = item.EdareEstefade;
                    ok++;
                }
                else
                {
                    var vehicle = new TblVehicle()
                    {
                        Capacity = 1,
                        Des = item.EdareEstefade,
                        Enable = true,
                        Plate = item.Pelak,
                        Title = item.Shomare,
                        Type = 1,
                        TypeText = item.NoeKhodro,
                        Office = 9
                    };
                    _db.TblVehicles.Add(vehicle);
                    no++;
                }
            }
            // Added vehicles are saved only here, so the Any check above cannot see them. A
            // Shomare repeated in TblTemp2 therefore adds one vehicle per repeat.
            _db.SaveChanges();
            return ok + ";" + no;
        }
        /// <summary>
        /// Runs two passes over the same staging rows, first with KodMelli1/Rannade1 and then with
        /// KodMelli2/Rannade2. Only codes exactly 10 characters long are used, and a null code
        /// throws. Returns "found1;added1;found2;added2".
        /// </summary>
        public string PP()
        {
            var ok1 = 0;
            var no1 = 0;
            var ok2 = 0;
            var no2 = 0;
            var list = _db.TblTemp2.ToList();
            foreach (var item in list)
            {
                if (item.KodMelli1.Length == 10)
                {
                    if (_db.TblPersons.Any(a => a.NationalCode == item.KodMelli1))
                    {
                        var person = _db.TblPersons.First(a => a.NationalCode == item.KodMelli1);
                        // Only an existing person whose Name equals this fixed literal gets the
                        // staging name, with Family set to "--"; any other found person is left as
                        // is.
                        if (person.Name == "بی")
                        {
                            person.Name = item.Rannade1;
                            person.Family = "--";
                        }
                        ok1++;
                    }
                    else
                    {
                        // New persons get fixed defaults: BirthDate 50 years before now, Group 8,
                        // OfficeDepartment 86, ShiftWorker true.
                        var newPerson = new TblPerson()
                        {
                            BirthDate = DateTime.Now.AddYears(-50),
                            Disable = false,
                            Family = "--",
                            FamilyRelationship = 0,
                            NationalCode = item.KodMelli1,
                            Group = 8,
                            OfficeDepartment = 86,
                            ShiftWorker = true,
                            Retierd = false,
                            Name = item.Rannade1

                        };
                        _db.TblPersons.Add(newPerson);
                        no1++;
                    }
                    // Saving per row lets a code repeated later in the list find the person just
                    // added instead of adding it again.
                    _db.SaveChanges();
                }
            }

            _db.SaveChanges();
            foreach (var item in list)
            {
                if (item.KodMelli2.Length == 10)
                {
                    if (_db.TblPersons.Any(a => a.NationalCode == item.KodMelli2))
                    {
                        var person = _db.TblPersons.First(a => a.NationalCode == item.KodMelli2);
                        if (person.Name == "بی")
                        {
                            person.Name = item.Rannade2;
                            person.Family = "--";
                        }
                        ok2++;

                    }
                    else
                    {
                        var newPerson = new TblPerson()
                        {
                            BirthDate = DateTime.Now.AddYears(-50),
                            Disable = false,
                            Family = "--",
                            FamilyRelationship = 0,
                            NationalCode = item.KodMelli2,
                            Group = 8,
                            OfficeDepartment = 86,
                            ShiftWorker = true,
                            Retierd = false,
                            Name = item.Rannade2

                        };
                        _db.TblPersons.Add(newPerson);
                        no2++;
                    }
                    _db.SaveChanges();
                }
            }
            return ok1 + ";" + no1 + ";" + ok2 + ";" + no2;
        }
        /// <summary>
        /// Links each TblTemp2 vehicle to the persons found for KodMelli1 and KodMelli2, skipping
        /// pairs that already exist. res is never appended to, so it always returns "" and
        /// unmatched rows leave no trace.
        /// </summary>
        public string DV3()
        {
            var res = "";
            foreach (var item in _db.TblTemp2.ToList())
            {
                var v = _db.TblVehicles.FirstOrDefault(a => a.Title == item.Shomare);
                var p = _db.TblPersons.FirstOrDefault(a => a.NationalCode == item.KodMelli1);
                if (v != null && p != null)
                {
                    if (!_db.TblVehicleDrivers.Any(a => a.Person == p.Id && a.Vehicle == v.Id))
                    {
                        var driver = new TblVehicleDriver()
                        {
                            Person = p.Id,
                            Vehicle = v.Id
                        };
                        _db.TblVehicleDrivers.Add(driver);
                        _db.SaveChanges();
                    }
                }
                var p2 = _db.TblPersons.FirstOrDefault(a => a.NationalCode == item.KodMelli2);
                if (v != null && p2 != null)
                {
                    if (!_db.TblVehicleDrivers.Any(a => a.Person == p2.Id && a.Vehicle == v.Id))
                    {
                        var driver = new TblVehicleDriver()
                        {
                            Person = p2.Id,
                            Vehicle = v.Id
                        };
                        _db.TblVehicleDrivers.Add(driver);
                        _db.SaveChanges();
                    }
                }
            }
            return res;
        }
        
        public async Task<string> testAwait()
        {
            // All 100000 new entities stay tracked in _db until the single SaveChangesAsync below
            // writes them in one call.
            for (int i = 0; i < 100000; i++)
            {
                var item = new TblTest()
                {
                    Title = i.ToString()
                };
                _db.TblTests.Add(item);
            }

            await _db.SaveChangesAsync();
            return "tester";
        }

        public string convert()
        {
            var res = Statics.ToRemoveAt("204.1", ".");
            return "";
        }
        public ActionResult DataTable()
        {
            return View();
        }

        public ActionResult testdb()
        {
            // The same instance is passed to Add twice. Add on an entity already in the Added
            // state changes nothing, so one row is inserted.
            var item = new TblContractStatu()
            {
                Title = "تست",
                Des = "1"
            };
            _db.TblContractStatus.Add(item);


            _db.TblContractStatus.Add(item);


            _db.SaveChanges();
            // Returning a null ActionResult makes MVC send an empty response.
            return null;
        }

        public string test1()
        {
            var first = new int[] { 2, 3, 4, 5, 6 };
            var second = new int[] { 3, 4, 5, 7, 8, 9 };
            // Except and Intersect are deferred and never enumerated here. If enumerated they
            // would give {2,6}, {7,8,9}, {3,4,5} and {3,4,5}.
            var onlyInFirst = first.Except(second);
            var onlyInSecond = second.Except(first);
            var commonInFirst = first.Intersect(second);
            var commonInSecond = second.Intersect(first);



            return "";
        }
        public string test2()
        {
            var res = "";
            // Sends one Any query per Id from 10 to 24603 and lists the Ids with no person, e.g.
            // "11;15;".
            for (var i = 10; i < 24604; i++)
                if (!_db.TblPersons.Any(a => a.Id == i))
                    res += i + ";";
            return res;
        }

        public ActionResult report()
        {
            return View();
        }

        public ActionResult Room()
        {
            return View();
        }
        /// <summary>
        /// Has no await, so it runs synchronously and returns a completed task.
        /// </summary>
        public async Task<ActionResult> Insert()
        {
            int i = 1;
            foreach (var item in _db.TblPersons.ToList())
            {
                // Ids are assigned 1, 2, 3… in the order ToList returned the rows, and that order
                // is not fixed because the query has no OrderBy.
                item.Id = i++;
            }
            _db.SaveChanges();

            return null;
        }
        public ActionResult Index()
        {
            return View();

        }

        public ActionResult Video()
        {
            return View();
        }

        [System.Web.Mvc.Authorize()]
        public ActionResult vi()
        {
            // MapPath resolves the site-root path to a file on the server. File streams it as
            // video/mp4 to authenticated users only, because of Authorize.
            string fullName = Server.MapPath("/images/Instagram.mp4");

            return File(fullName, "video/mp4");
        }
    }
}
