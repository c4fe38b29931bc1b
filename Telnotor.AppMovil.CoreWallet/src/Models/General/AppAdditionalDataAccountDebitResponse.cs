/*
 * Parses fixed-width debit account records into a list of account objects, one per 106-character
 * chunk. Each chunk is cut out by its index, and its eight fields are read in order, with the
 * offset advanced by each field's width after the read. Every value is trimmed. A null string
 * returns null rather than an empty list, while an empty string returns an empty list.
 */
using System;
using System.Collections.Generic;

namespace Telnotor.AppMovil.CoreWallet.Models.General
{
    public class AppAdditionalDataAccountDebitResponse
    {
        public string Type { get; set; }
        public string AccountNumber { get; set; }
        public string AccountType { get; set; }
        public string AccountDescription { get; set; }
        public string StateCode { get; set; }
        public string State { get; set; }
        public string AvailableDalance { get; set; }
        public string CurrencyCode { get; set; }

        public List<AppAdditionalDataAccountDebitResponse> DeserializeAdditionalDataProductAccountsDebit(string additionalDataToString)
        {
            List<AppAdditionalDataAccountDebitResponse> listAccounts = null;

            if (additionalDataToString != null)
            {
                var type = 1;
                var CuentaDestino=28;
                var TipoCuenta=2;
                var NombreCuenta=30;
                var CodeStatus=3;
                var status=30;
                var Saldo=9;
                var TipoMoneda=3;
                
                listAccounts = new List<AppAdditionalDataAccountDebitResponse>();

                // 106 is the sum of the widths above: 1+28+2+30+3+30+9+3. Characters past the last
                // whole chunk are ignored, so a 220-character string yields two records.
                int chunkSize = 106;
                int range = additionalDataToString.Length / chunkSize;

                for (int step = 0; step < range; step++)
                {
                    var text = additionalDataToString.Substring(chunkSize * step, chunkSize);

                    var element = new AppAdditionalDataAccountDebitResponse();
                    // Offsets restart at zero for each chunk because text holds that record alone.
                    // AvailableDalance therefore starts at 94 and CurrencyCode at 103.
                    var positionCount = 0;

                    element.Type = text.Substring(positionCount, type).Trim();

                    positionCount += type;
                    element.AccountNumber = text.Substring(positionCount, CuentaDestino).Trim();

                    positionCount += CuentaDestino;
                    element.AccountType = text.Substring(positionCount, TipoCuenta).Trim();

                    positionCount += TipoCuenta;
                    element.AccountDescription = text.Substring(positionCount, NombreCuenta).Trim();

                    positionCount += NombreCuenta;
                    element.StateCode = text.Substring(positionCount, CodeStatus).Trim();

                    positionCount += CodeStatus;
                    element.State = text.Substring(positionCount, status).Trim();

                    positionCount += status;
                    element.AvailableDalance = text.Substring(positionCount, Saldo).Trim();

                    positionCount += Saldo;
                    element.CurrencyCode = text.Substring(positionCount, TipoMoneda).Trim();

                    listAccounts.Add(element);
                }

            }

            return listAccounts;
        }
    }
}
