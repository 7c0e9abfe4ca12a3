/*
 * Token row keyed by a Guid, with the owning user id, save time and expiry, each nullable.
 */
using System;

namespace AlvoFen.Models
{
    public partial class UserToken
    {
        public Guid UserTokenId { get; set; }
        public Nullable<int> UserId { get; set; }
        public Nullable<DateTime> SaveDateTime { get; set; }
        public Nullable<DateTime> UserTokenExpire { get; set; }
    }
}
