/*
 * Drives the app through the token option in the home's extra options and checks what the token
 * popup shows: the six-digit token, its masking, its QR payload and its countdown. OpenTokenPage
 * and PickDebitCard move the app to a state where a product is chosen, and each test builds on
 * them before asking for a token. ReadQr reaches into the live popup stack for the QR image and
 * decodes it, so it only works while that popup is open. Countdown and Field turn screen text and
 * token data into strings the tests compare exactly.
 */
using System.Linq;
using System.Text.RegularExpressions;
using BilleteraMovil.Helpers.Utilities;
using BilleteraMovil.Views._2_HomeNavigation.PageOptions.Token;
using CarouselView.FormsPlugin.Abstractions;
using Host;
using Rg.Plugins.Popup.Services;
using StbImageSharp;
using Xamarin.Forms;
using Xunit;
using ZXing;
using ZXing.Common;
using ZXing.Net.Mobile.Forms;
using ZXing.QrCode;

namespace BilleteraMovil.Tests.App
{
    /// <summary>A withdrawal or purchase token with its QR code, from the home's "Más" option "Token".</summary>
    public class TokenTests
    {
        /// <summary>Signs the user in and opens the token page from the home's other options.</summary>
        static void OpenTokenPage(AppRun run)
        {
            run.StartLoggedIn();
            run.Screen.Tap("Más");
            // The token option sits in a popup list, so the tap on it waits until that popup holds
            // the entry.
            run.Screen.WaitFor(text => text.Contains("-- popup") && text.Contains("Token"), 10);
            run.Screen.Tap("Token");
            // Waiting for the popup to close as well keeps the next tap from landing on a list
            // that is still closing.
            run.Screen.WaitFor(text => text.Contains("Genera tu token") && !text.Contains("-- popup"), 30);
        }

        /// <summary>Picks the debit card in the product popup and waits until its balances are in.</summary>
        static void PickDebitCard(AppRun run)
        {
            run.Screen.Tap("Indica el producto");
            run.Screen.WaitFor(text => text.Contains("Selecciona producto origen"), 10);
            run.Screen.Pick(1);
            // The cached account list must be filled too; otherwise the account selector could
            // open before the balances have loaded.
            run.Screen.WaitFor(text => text.Contains("Tarjeta Naranja") && !text.Contains("-- popup") && UtilitiesCachedData.GetAccountsAssociatedToUserProduct() != null, 30);
        }

        /// <summary>
        /// A screen with no countdown yields an empty string, which the waits use as "not shown
        /// yet". The fixed width hh:mm:ss lets two readings be compared as plain strings.
        /// </summary>
        static string Countdown(string screen) => Regex.Match(screen, @"Vence en:\s+(\d\d:\d\d:\d\d)").Groups[1].Value;

        /// <summary>The text of the QR code the popup shows, read back from its PNG.</summary>
        static string ReadQr()
        {
            byte[] png = null;
            // The popup's views are read inside HostPlatform.Run, and the PNG bytes leave it
            // through the captured local.
            HostPlatform.Run(() =>
            {
                // Single throws unless exactly one token popup is open, and the same holds for the
                // barcode view below.
                var popup = PopupNavigation.Instance.PopupStack.OfType<PopUpGeneratedToken>().Single();
                var carousel = popup.FindByName<CarouselViewControl>("QR");
                png = ((Grid)carousel.Content).Children.OfType<ZXingBarcodeImageView>().Single().Png;
            });
            // Loading the PNG as one grey byte per pixel matches the Gray8 format given to the
            // luminance source.
            var image = ImageResult.FromMemory(png, ColorComponents.Grey);
            var pixels = new RGBLuminanceSource(image.Data, image.Width, image.Height, RGBLuminanceSource.BitmapFormat.Gray8);
            return new QRCodeReader().decode(new BinaryBitmap(new HybridBinarizer(pixels))).Text;
        }

        /// <summary>
        /// Writes a tag, the value's length as two digits, then the value: Field("09", "CC") gives
        /// "0902CC". A value of 100 characters or more would give a three-digit length.
        /// </summary>
        static string Field(string tag, string value) => tag + value.Length.ToString("00") + value;

        [Fact]
        public void TheTokenOfTheChosenAccountShowsWithItsQrAndCountsDown()
        {
            using var run = new AppRun();
            OpenTokenPage(run);
            PickDebitCard(run);
            run.Screen.Tap("Indica la cuenta");
            // The account popup lists the debit card's accounts with their balances, here
            // $350,000.
            run.Screen.WaitFor(text => text.Contains("Selecciona cuenta origen") && text.Contains("$350,000"), 10);
            run.Screen.Pick(1);

            run.Screen.Tap("Generar token");
            run.Screen.WaitFor(text => text.Contains("Hemos enviado el token a los datos de contacto registrados."), 30);
            // Back closes the notice that the token was sent; only then does the token popup count
            // down.
            run.Screen.Back();
            string popup = run.Screen.WaitFor(text => Countdown(text) != "", 10);

            // The popup opens with the token whole; the eye masks it and shows it again.
            Match shown = Regex.Match(popup, @"-- popup\s+(\d{6})\s+\[image 1\][\s\S]*Cuenta origen\s+Subsidio familiar\s+Tarjeta Naranja");
            Assert.True(shown.Success, popup);
            string token = shown.Groups[1].Value;
            Assert.Matches(@"-- popup\s+\*{6}\s+\[image 1\]", run.Screen.Tap("image 1"));
            Assert.Matches(@"-- popup\s+" + token + @"\s+\[image 1\]", run.Screen.Tap("image 1"));

            // The second-level fields are nested inside tag 58, so their encoded length counts the
            // inner tags and lengths too.
            string payload = "000201" + "010211" + Field("59", "SOLVITOR") + Field("58", Field("01", token) + Field("04", "1020304050") + Field("09", "CC"));
            Assert.Equal(payload, ReadQr());

            string first = Countdown(popup);
            Assert.StartsWith("00:29:", first);
            // Seconds only fall while the popup is open, so a later reading must sort before the
            // first one.
            string later = Countdown(run.Screen.Wait(2));
            Assert.True(string.CompareOrdinal(later, first) < 0, $"{first} then {later}");
        }

        /// <summary>The credit product has one account type: it is chosen for the user, with its balance from the credit records.</summary>
        [Fact]
        public void TheTokenOfTheCreditProductIsForItsOnlyAccount()
        {
            using var run = new AppRun();
            OpenTokenPage(run);
            run.Screen.Tap("Indica el producto");
            run.Screen.WaitFor(text => text.Contains("Selecciona producto origen"), 10);
            run.Screen.Pick(2);
            // With a single account type the app fills the account itself, and the page shows it
            // without any popup.
            run.Screen.WaitFor(text => Regex.IsMatch(text, @"Cuenta origen\s+\[image 3\]\s+Cupo rotativo") && !text.Contains("-- popup"), 30);

            run.Screen.Tap("Generar token");
            run.Screen.WaitFor(text => text.Contains("Hemos enviado el token a los datos de contacto registrados."), 30);
            run.Screen.Back();

            string popup = run.Screen.WaitFor(text => Countdown(text) != "", 10);
            Assert.True(Regex.IsMatch(popup, @"-- popup\s+\d{6}\s+\[image 1\][\s\S]*Cuenta origen\s+Cupo rotativo\s+Cupo Rotativo"), popup);
        }

        [Fact]
        public void NoTokenIsAskedWithoutAProductAndAnAccount()
        {
            using var run = new AppRun();
            OpenTokenPage(run);

            run.Screen.Tap("Generar token");
            // The product is checked before the account, so with neither chosen only the product
            // message shows.
            run.Screen.WaitFor(text => text.Contains("Es necesario seleccionar el producto origen"), 10);
            run.Screen.Back();
            PickDebitCard(run);
            run.Screen.Tap("Generar token");
            run.Screen.WaitFor(text => text.Contains("Es necesario seleccionar la cuenta origen"), 10);
            run.Screen.Back();

            // Neither refusal opened the token popup.
            Assert.DoesNotContain("-- popup", run.Screen.Wait(1));
        }
    }
}
