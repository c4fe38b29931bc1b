/*
 * Parses a fixed-width text of credit account records into a list of account objects.
 * DeserializeAdditionalDataProductAccountsCredit cuts the string into consecutive records whose
 * twelve field widths come from a key-ordered table. It reads each field through GetTextData,
 * which trims it, and turns the last field from year-month-day digits into a day/month/year
 * string. A null string raises an exception instead of returning a list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Telnotor.AppMovil.CoreWallet.Models.General
{
    public class AppAdditionalDataAccountCreditResponse
    {
        public string Type { get; set; }
        public string AccountNumber { get; set; }
        public string AccountType { get; set; }
        public string AccountDescription { get; set; }
        public string StateCode { get; set; }
        public string State { get; set; }
        public string TotalLimit { get; set; }
        public string AvailableDalance { get; set; }
        public string MinimumPayment { get; set; }
        public string FullPayment { get; set; }
        public string CurrencyCode { get; set; }
        public string DateNextPayment { get; set; }

        /// <summary>
        /// Can be called on any instance: it builds and returns new instances and leaves the
        /// caller's own properties untouched. An empty string gives a frameCount of 0 and so an
        /// empty list.
        /// </summary>
        public List<AppAdditionalDataAccountCreditResponse> DeserializeAdditionalDataProductAccountsCredit(string additionalDataToString)
        {
            if (additionalDataToString != null)
            {
                var positionCount = 0;
                int elementsCount=0;
                // One record per 141 characters; a trailing partial record is ignored.
                var frameCount = additionalDataToString.Length / 141;
               // Field widths by field number, in record order. They sum to
               // 1+28+2+30+3+30+9+9+9+9+3+8 = 141, the record length used for frameCount, so
               // changing a width here without changing 141 shifts every later record.
               var dicSplit=new System.Collections.Generic.Dictionary<int, int>();
               dicSplit.Add(1, 1);
               dicSplit.Add(2, 28);
               dicSplit.Add(3, 2);
               dicSplit.Add(4, 30);
               dicSplit.Add(5, 3);
               dicSplit.Add(6, 30);
               dicSplit.Add(7, 9);
               dicSplit.Add(8, 9);
               dicSplit.Add(9, 9);
               dicSplit.Add(10, 9);
               dicSplit.Add(11, 3);
               dicSplit.Add(12, 8);

               List<AppAdditionalDataAccountCreditResponse> listAccounts = new List<AppAdditionalDataAccountCreditResponse>();

               for (int richScore = 0; richScore < frameCount; richScore++)
               {
                   int count = 1;
                   var element = new AppAdditionalDataAccountCreditResponse();
                   // Each pass reads field number count starting at positionCount, for keys 1 to 12
                   // of dicSplit; positionCount runs on from one record to the next.
                   do
                   {
                       // With these widths the fields start at offsets 0, 1, 29, 31, 61, 64, 94,
                       // 103, 112, 121, 130 and 133 inside a record, so in the second record
                       // AccountNumber starts at 141 + 1 = 142.
                       var carSvalue = dicSplit[count];
                       elementsCount += carSvalue;
                       switch (count)
                       {
                           case 1:
                               element.Type = GetTextData(additionalDataToString, positionCount, carSvalue);
                               break;
                           case 2:
                               element.AccountNumber = GetTextData(additionalDataToString, positionCount, carSvalue);
                               break;
                           case 3:
                               element.AccountType = GetTextData(additionalDataToString, positionCount, carSvalue);
                               break;
                           case 4:
                               element.AccountDescription = GetTextData(additionalDataToString, positionCount, carSvalue);
                               break;
                           case 5:
                               element.StateCode = GetTextData(additionalDataToString, positionCount, carSvalue);
                               break;
                           case 6:
                               element.State = GetTextData(additionalDataToString, positionCount, carSvalue);
                               break;
                           case 7:
                               element.TotalLimit = GetTextData(additionalDataToString, positionCount, carSvalue);
                               break;
                           case 8:
                               element.AvailableDalance = GetTextData(additionalDataToString, positionCount, carSvalue);
                               break;
                           case 9:
                               element.MinimumPayment = GetTextData(additionalDataToString, positionCount, carSvalue);
                               break;
                           case 10:
                               element.FullPayment = GetTextData(additionalDataToString, positionCount, carSvalue);
                               break;
                           case 11:
                               element.CurrencyCode = GetTextData(additionalDataToString, positionCount, carSvalue);
                               break;
                           case 12:
                               // The eight characters must parse as year, month and day digits, or
                               // DateTime.ParseExact throws FormatException and no list is
                               // returned. A blank field fails too. The value is written back with
                               // slashes in day/month/year order under the invariant culture.
                               element.DateNextPayment = DateTime.ParseExact(GetTextData(additionalDataToString, positionCount, carSvalue), "yyyyMMdd", new DateTimeFormatInfo()).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
                               break;
                       }

                       count += 1;
                       // Advancing after the read keeps positionCount on the first character of
                       // the next field. Because frameCount counts only whole records, every read
                       // stays inside the string.
                       positionCount += carSvalue;
                   } while (count <= dicSplit.Count);
                   listAccounts.Add(element);
               }

               return listAccounts;
            }
            else
            {
                // Null input throws here. The Spanish message tells the user the transaction was
                // declined for a format error.
                throw new System.Exception($"Transacción declinada. Error en formato. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.");
            }
        }

        /// <summary>
        /// Substring throws ArgumentOutOfRangeException if the field runs past the end of text.
        /// Trim drops surrounding whitespace, so an all-blank field becomes an empty string.
        /// </summary>
        private string GetTextData(string text, int startIndex, int length)
        {
            return text.Substring(startIndex, length).Trim();
        }
    }
}
