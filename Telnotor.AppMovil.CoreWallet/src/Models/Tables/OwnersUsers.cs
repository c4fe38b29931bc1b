using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
using SQLite;
using System;

namespace Telnotor.AppMovil.CoreWallet.Models.Tables
{
    /// <summary>
    /// Owner users table
    /// </summary>
    [Table("OwnersUsers")]
    public class OwnersUsers : Table
    {
        /// <summary>
        /// the owner identification 
        /// </summary>
        public int Owner { get; set; }
        /// <summary>
        /// the user name for login
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// the acceptance date of terms and conditions
        /// </summary>
        public DateTime? TermsDate { get; set; }
        /// <summary>
        /// the last login date 
        /// </summary>
        public DateTime? LastLoginDate { get; set; }
        /// <summary>
        /// locked out flag on the wallet app
        /// </summary>
        public bool LockedOut { get; set; }
        /// <summary>
        /// the owner document type identification
        /// </summary>
        public int OwnerDocumentType { get; set; }
        /// <summary>
        /// the document number 
        /// </summary>
        public string DocumentNumber { get; set; }
    }
}
