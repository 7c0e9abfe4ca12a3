/*
 * Finds a user's role values through the user's group and keeps only roles whose role record is
 * enabled. It returns them as strings.
 */
using System.Linq;
using AlvoFen.Models;

namespace AlvoFen.Classes.Filters
{
    public static class RoleFilter
    {
        /// <summary>
        /// شناسه نقش های فعال گروه کاربر
        /// </summary>
        public static string[] UserRoles(int user)
        {
            using (var db = new dbEntities())
            {
                // ToList runs the database query first, so the string conversion happens in
                // memory; an unknown user id gives an empty array.
                return db.TblUsers.Where(a => a.Id == user)
                    .SelectMany(a => a.TblUserGroup.TblUserGroupRoles)
                    .Where(a => a.TblRole.Enable)
                    .Select(a => a.Role)
                    .ToList()
                    .Select(a => a.ToString())
                    .ToArray();
            }
        }
    }
}
