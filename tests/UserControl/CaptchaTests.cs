/*
 * Shows CustomCaptcha, reads the code it displays, types an answer and taps its button, then
 * checks the validity the control reports through Event_ValidateCode.
 */
using System.Linq;
using System.Threading.Tasks;
using Host;
using Syncfusion.XForms.Buttons;
using Telnotor.Net.Mobile.Wallet.Core.UserControl.Controls;
using Xamarin.Forms;
using Xunit;

namespace BilleteraMovil.Tests.UserControl
{
    public class CaptchaTests
    {
        /// <summary>Reads the code off the five labels, enters the given text and taps the button.</summary>
        static (bool? valid, string shownCode) Validate(System.Func<string, string> answer)
        {
            var captcha = new CustomCaptcha();
            Screen.Show(captcha);
            bool? valid = null;
            // Subscribed before the tap; valid stays null if the event is never raised.
            captcha.Event_ValidateCode += (sender, e) => valid = ((CustomCaptcha)sender).IsValidCode;
            // The code is the texts of the grid's labels joined in child order.
            var shownCode = string.Concat(((Grid)captcha.FindByName("gridCaptcha")).Children.Cast<Label>().Select(label => label.Text));

            captcha.FindByName<Entry>("textCaptchaCodeEntered").Text = answer(shownCode);
            Screen.Tap(Screen.Shown(captcha).OfType<SfButton>().Single());
            return (valid, shownCode);
        }

        [Fact]
        public Task AcceptsTheCodeItShows() => HostPlatform.RunAsync(async () =>
        {
            var (valid, shownCode) = Validate(code => code);

            // A valid code is exactly five capital letters or digits.
            Assert.Matches("^[A-Z0-9]{5}$", shownCode);
            Assert.True(valid);
            await Task.CompletedTask;
        });

        [Fact]
        public Task RefusesAnotherCode() => HostPlatform.RunAsync(async () =>
        {
            // The answer always differs from the shown code: "BBBBB" if the code is "AAAAA",
            // otherwise "AAAAA".
            var (valid, _) = Validate(code => code == "AAAAA" ? "BBBBB" : "AAAAA");

            Assert.False(valid);
            await Task.CompletedTask;
        });
    }
}
