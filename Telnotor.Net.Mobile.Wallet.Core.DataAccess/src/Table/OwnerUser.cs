using SQLite;
using System;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table
{
    /// <summary>
    /// OwnerUser.
    /// </summary>
    [global::SQLite.Table("OwnersUsers")]
    public class OwnerUser: Table
    {
        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        public string UserName { get; set; }

        /// <summary>
        /// TermsDate.
        /// </summary>
        /// <value>
        /// The date to have accepted the terms and conditions.
        /// </value>
        public DateTime? TermsDate { get; set; }

        /// <summary>
        /// LastLoginDate date.
        /// </summary>
        /// <value>
        /// date of last connection.
        /// </value>
        public DateTime LastLoginDate { get; set; }

        /// <summary>
        /// Locked out end.
        /// </summary>
        /// <value>
        /// Validate if the user is blocked.
        /// </value>
        public bool? LockedOutEnd { get; set; }

        /// <summary>
        /// Owner document type foreing key.
        /// </summary>
        /// <value>
        /// The owner document type.
        /// </value>
        public int OwnerDocumentType { get; set; }

        /// <summary>
        /// DocumentNumber number.
        /// </summary>
        /// <value>
        /// DocumentNumber number. 
        /// </value>
        public string DocumentNumber { get; set; }

        /// <summary>
        /// CreatedDate.
        /// </summary>
        /// <value>
        /// The created date.
        /// </value>
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// Gets or sets the require confirmation email.
        /// </summary>
        /// <value>
        /// The require confirmation email.
        /// </value>
        public bool EMailConfirmed { get; set; }

        /// <summary>
        /// Gets or sets the require confirmation mobile.
        /// </summary>
        /// <value>
        /// The require confirmation mobile.
        /// </value>
        public bool MobileConfirmed { get; set; }

        /// <summary>
        /// Gets or sets the require two factor.
        /// </summary>
        /// <value>
        /// The require two factor.
        /// </value>
        public bool TwoFactor { get; set; }

        /// <summary>
        /// Gets or sets the access failed.
        /// </summary>
        /// <value>
        /// The access failed.
        /// </value>
        public int AccessFailed { get; set; }
    }
}
