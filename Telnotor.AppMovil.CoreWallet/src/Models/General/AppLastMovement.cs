/*
 * Parses a delimited list of account movements into objects. The input is split on '~', and only
 * the pieces between the first and the last are read. Each piece is split on '|', and fixed
 * positions fill the properties, every value trimmed. A null string throws when Split is called on
 * it.
 */
using System;
using System.Collections.Generic;

namespace Telnotor.AppMovil.CoreWallet.Models.General
{
    public class AppLastMovement
    {
        public string TransactionType { get; set; }
        public string NameTransactionType { get; set; }
        public string FromAccount { get; set; }
        public string ToAccount { get; set; }
        public string TransactionAmount { get; set; }
        public string Account_ID1 { get; set; }
        public string Account_ID2 { get; set; }
        public string Authorization_ID { get; set; }
        public string CardAcceptorId { get; set; }
        public string CardAcceptorName { get; set; }
        public string TransactionTypeExtension { get; set; }
        public string LocalDate { get; set; }
        public string LocalTime { get; set; }
        public string NameLocation { get; set; }
        public List<AppLastMovement> DeserializeAdditionalDataAccountMovements(string additionalDataToString)
        {
            List<AppLastMovement> listMovements = new List<AppLastMovement>();

            var splits = additionalDataToString.Split('~');
            var lenghtSplits = splits.Length;

            // The loop skips index 0 and the final piece, so "h~a~b~t" gives two movements, and a
            // string with fewer than three pieces gives none.
            for (int i = 1; i < lenghtSplits-1; i++)
            {
                // Each piece needs at least 15 '|'-separated parts, since index 14 is read; fewer
                // throws IndexOutOfRangeException. Parts 0, 2, 7, 11 and 13 are not read.
                var movementsSplits = splits[i].Split('|');

                var element = new AppLastMovement();
                element.LocalDate = movementsSplits[1].Trim();
                element.TransactionType = movementsSplits[3].Trim();
                element.FromAccount = movementsSplits[4].Trim();
                element.ToAccount = movementsSplits[5].Trim();
                element.TransactionAmount = movementsSplits[6].Trim();
                element.Account_ID1 = movementsSplits[8].Trim();
                element.Account_ID2 = movementsSplits[9].Trim();
                element.Authorization_ID = movementsSplits[10].Trim();
                element.NameLocation = movementsSplits[12].Trim();
                element.NameTransactionType = movementsSplits[14].Trim();               
                // Drops the last two characters of the trimmed amount, so "150000" becomes "1500".
                // An amount shorter than two characters makes Remove throw
                // ArgumentOutOfRangeException.
                element.TransactionAmount = element.TransactionAmount.Remove(element.TransactionAmount.Length - 2);
                listMovements.Add(element);
            }

            return listMovements;
        }
    }
}
