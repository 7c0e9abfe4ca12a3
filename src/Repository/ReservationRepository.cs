/*
 * Saves a batch of food reservations in one SaveChanges call on a fresh context, as an awaitable
 * and a blocking method, and reports failure as a message instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AlvoFen.Models;

namespace AlvoFen.Repository
{
    /// <summary>
    /// درج گروهی رزروهای غذا در یک ذخیره
    /// </summary>
    public class ReservationRepository
    {
        public async Task<(bool result, string error)> InsertRange(List<TblFoodReservation> reservations, int user)
        {
            using (var db = new dbEntities())
            {
                // AddRange sits outside the try, so a null list throws to the caller. A failed
                // save stores none of the batch, since SaveChanges runs in one transaction.
                db.TblFoodReservations.AddRange(reservations);
                try
                {
                    await db.SaveChangesAsync();
                    return (true, "");
                }
                catch (Exception e)
                {
                    // GetBaseException returns the innermost exception, usually the database error
                    // beneath EF's wrapper.
                    return (false, e.GetBaseException().Message);
                }
            }
        }

        public (bool result, string error) InsertRangeSync(List<TblFoodReservation> reservations, int user)
        {
            using (var db = new dbEntities())
            {
                db.TblFoodReservations.AddRange(reservations);
                try
                {
                    db.SaveChanges();
                    return (true, "");
                }
                catch (Exception e)
                {
                    return (false, e.GetBaseException().Message);
                }
            }
        }
    }
}
