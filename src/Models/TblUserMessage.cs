/*
 * A user message row with title, body, creation date, a status flag, a target user id, a creating
 * user id and an optional user group byte. It has two user navigations and one group navigation.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;

    public partial class TblUserMessage
    {
        public int Id { get; set; }
        public int User { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public System.DateTime CreateDate { get; set; }
        public bool Status { get; set; }
        public int CreateUser { get; set; }
        /// <summary>
        /// UserGroup is a nullable byte; when it is null, the message has no group.
        /// </summary>
        public Nullable<byte> UserGroup { get; set; }

        public virtual TblUser TblUser { get; set; }
        public virtual TblUser TblUser1 { get; set; }
        public virtual TblUserGroup TblUserGroup { get; set; }
    }
}
