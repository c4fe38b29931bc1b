/*
 * Checks the parsers of the fixed-width product records and of the tilde-separated movement lists.
 * The Debit and Credit helpers build records whose field widths add up to 106 and 141 characters.
 * The tests then read back every field from a two-record string. Account fields come back without
 * their padding, while amounts keep their leading zeros.
 */
using Telnotor.AppMovil.CoreWallet.Models.General;
using Xunit;

namespace BilleteraMovil.Tests.CoreWallet
{
    public class AccountRecordTests
    {
        // Debit record: type 1, account 28, account type 2, name 30, status code 3, status 30, balance 9, currency 3 = 106.
        static string Debit(string account, string name, string balance) =>
            "D" + account.PadRight(28) + "10" + name.PadRight(30) + "001" + "ACTIVA".PadRight(30) + balance.PadLeft(9, '0') + "170";

        // Credit record: ... status 30, limit 9, available 9, minimum 9, full 9, currency 3, next payment yyyyMMdd = 141.
        static string Credit(string account, string available, string date) =>
            "C" + account.PadRight(28) + "30" + "TARJETA".PadRight(30) + "001" + "ACTIVA".PadRight(30)
            + "000500000" + available.PadLeft(9, '0') + "000010000" + "000120000" + "170" + date;

        [Fact]
        public void DebitRecordsAre106CharactersEach()
        {
            string data = Debit("1234567890", "AHORROS", "15000") + Debit("999", "CORRIENTE", "7");
            Assert.Equal(212, data.Length);

            // Two 106-character records give two accounts. Text fields lose their right padding,
            // but the balance keeps its zeros: "15000" becomes "000015000".
            var accounts = new AppAdditionalDataAccountDebitResponse().DeserializeAdditionalDataProductAccountsDebit(data);

            Assert.Equal(2, accounts.Count);
            Assert.Equal(("D", "1234567890", "10", "AHORROS", "001", "ACTIVA", "000015000", "170"),
                (accounts[0].Type, accounts[0].AccountNumber, accounts[0].AccountType, accounts[0].AccountDescription,
                 accounts[0].StateCode, accounts[0].State, accounts[0].AvailableDalance, accounts[0].CurrencyCode));
            Assert.Equal(("999", "CORRIENTE", "000000007"), (accounts[1].AccountNumber, accounts[1].AccountDescription, accounts[1].AvailableDalance));
        }

        [Fact]
        public void CreditRecordsAre141CharactersEachWithOneAccountPerRecord()
        {
            string data = Credit("4111", "000250000", "20270115") + Credit("5222", "000000100", "20261231");
            Assert.Equal(282, data.Length);

            // The credit parser turns the yyyyMMdd date into dd/MM/yyyy.
            var accounts = new AppAdditionalDataAccountCreditResponse().DeserializeAdditionalDataProductAccountsCredit(data);

            Assert.Equal(2, accounts.Count);
            var first = accounts[0];
            Assert.Equal(("C", "4111", "30", "TARJETA", "001", "ACTIVA"), (first.Type, first.AccountNumber, first.AccountType, first.AccountDescription, first.StateCode, first.State));
            Assert.Equal(("000500000", "000250000", "000010000", "000120000", "170", "15/01/2027"),
                (first.TotalLimit, first.AvailableDalance, first.MinimumPayment, first.FullPayment, first.CurrencyCode, first.DateNextPayment));
            Assert.Equal(("5222", "000000100", "31/12/2026"), (accounts[1].AccountNumber, accounts[1].AvailableDalance, accounts[1].DateNextPayment));
        }

        [Fact]
        public void MovementsAreThePiecesBetweenTheFirstAndLastTilde()
        {
            string movement = "1|20261201|x|38|0011|0022|150000|x|ACC1|ACC2|AUTH9|x|TIENDA CENTRO|x|COMPRA";
            // The header before the first tilde and the trailer after the last one are dropped,
            // which leaves two movements.
            string data = "HEADER~" + movement + "~" + movement.Replace("150000", "990") + "~END";

            var movements = new AppLastMovement().DeserializeAdditionalDataAccountMovements(data);

            Assert.Equal(2, movements.Count);
            var m = movements[0];
            // The fields are read at positions 1, 3, 4, 5, 6, 8, 9, 10, 12 and 14 of the '|' list.
            // The amount loses its last two digits: 150000 becomes "1500".
            Assert.Equal(("20261201", "38", "0011", "0022", "1500", "ACC1", "ACC2", "AUTH9", "TIENDA CENTRO", "COMPRA"),
                (m.LocalDate, m.TransactionType, m.FromAccount, m.ToAccount, m.TransactionAmount, m.Account_ID1, m.Account_ID2,
                 m.Authorization_ID, m.NameLocation, m.NameTransactionType));
            // "990" becomes "9".
            Assert.Equal("9", movements[1].TransactionAmount);
        }
    }
}
