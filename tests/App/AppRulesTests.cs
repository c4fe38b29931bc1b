/*
 * Checks three of the app's rules directly, with no server or screen: the amount converter in both
 * directions, the converter that reads stored flags as booleans, and two UtilitiesCoreWallet
 * mappings that turn server records (debit accounts, last movements) into display items. Each test
 * builds its inputs in memory and compares the returned values.
 */
using System.Globalization;
using BilleteraMovil.Helpers.Converters;
using BilleteraMovil.Helpers.Utilities.CoreWallet;
using Telnotor.AppMovil.CoreWallet.Models.General;
using Xunit;

namespace BilleteraMovil.Tests.App
{
    /// <summary>The app's own rules that the account screens and the amount fields rest on.</summary>
    public class AppRulesTests
    {
        [Fact]
        public void AmountsInCentsShowAsDollarsAndTypedAmountsGoBackToCents()
        {
            var converter = new CurrencyWithCentsConverter();

            // The value is in cents, so 123456 becomes 1234.56 and is shown with a dollar sign and
            // a thousands separator; ConvertBack strips that formatting and gives the same 123456
            // back as a long.
            Assert.Equal("$1,234.56", converter.Convert("123456", typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal(123456L, converter.ConvertBack("$1,234.56", typeof(long), null, CultureInfo.InvariantCulture));
            // Both "$0.00" and an empty field go back as zero; these two cases are compared
            // against a decimal zero, not a long.
            Assert.Equal(decimal.Zero, converter.ConvertBack("$0.00", typeof(long), null, CultureInfo.InvariantCulture));
            Assert.Equal(decimal.Zero, converter.ConvertBack("", typeof(long), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void StoredFlagsReadAsTrueOnlyForOneOrTrue()
        {
            var converter = new StringToBoolConverter();

            Assert.Equal(true, converter.Convert("1", typeof(bool), null, CultureInfo.InvariantCulture));
            // Upper-case "TRUE" also reads as true, so the text check ignores case.
            Assert.Equal(true, converter.Convert("TRUE", typeof(bool), null, CultureInfo.InvariantCulture));
            Assert.Equal(false, converter.Convert("0", typeof(bool), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void DebitAccountsGetTheIconOfTheirDescription()
        {
            // The three records differ in AccountType as well as description, but the test name
            // and the expected icons tie each icon to its description.
            var accounts = UtilitiesCoreWallet.DeserializeProductDebitAccounts(new[]
            {
                new AppAdditionalDataAccountDebitResponse { AccountType = "11", AccountDescription = "Bolsillo Familiar", AccountNumber = "001", AvailableDalance = "1000" },
                new AppAdditionalDataAccountDebitResponse { AccountType = "12", AccountDescription = "Ahorro escolar", AccountNumber = "002", AvailableDalance = "2000" },
                new AppAdditionalDataAccountDebitResponse { AccountType = "13", AccountDescription = "Disponible", AccountNumber = "003", AvailableDalance = "3000" }
            });

            // "Bolsillo Familiar" gives the family icon, "Ahorro escolar" the education icon and
            // "Disponible" the wallet icon; the list keeps the input order.
            Assert.Equal(new[] { "ic_action_family", "ic_action_education", "ic_action_wallet" }, accounts.ConvertAll(a => a.Url));
            // AccountType becomes Id and AccountNumber becomes CardNumber, while the balance text
            // passes through unchanged.
            Assert.Equal("12", accounts[1].Id);
            Assert.Equal("002", accounts[1].CardNumber);
            Assert.Equal("2000", accounts[1].AvailableDalance);
        }

        [Fact]
        public void MovementsAreRedOnlyForTransfersAndTheLastMatchingIconWins()
        {
            var movements = UtilitiesCoreWallet.DeserializeAccountMovements(new[]
            {
                new AppLastMovement { TransactionType = "40", NameTransactionType = "Transferencia familiar", TransactionAmount = "5000" },
                new AppLastMovement { TransactionType = "01", NameTransactionType = "Credito educativo", TransactionAmount = null }
            });

            // The transfer (type "40") is red and gets the white family icon; the type "01"
            // movement below is green.
            Assert.Equal("#DC3131", movements[0].ColorCategory);
            Assert.Equal("familyWhite", movements[0].Url);
            Assert.Equal("#0B6623", movements[1].ColorCategory);
            Assert.Equal("wallet", movements[1].Url);
            // A null amount is shown as an empty string, not as null.
            Assert.Equal("", movements[1].ValueTransaction);
        }
    }
}
