/*
 * Checks CustomBanner on the host platform: its two items are shown one at a time in a rotator, a
 * left swipe moves to the next item, and tapping the visible button hands that item to
 * OnClickButtonBannerCommand.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Host;
using Syncfusion.SfRotator.XForms;
using Syncfusion.XForms.Buttons;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators;
using Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls;
using Telnotor.Net.Mobile.Wallet.Core.UserControl.Controls;
using Xamarin.Forms;
using Xunit;

namespace BilleteraMovil.Tests.UserControl
{
    public class BannerTests
    {
        [Fact]
        public Task ShowsItsItemsAndRaisesTheButtonCommand() => HostPlatform.RunAsync(async () =>
        {
            Banner clicked = null;
            var banner = new CustomBanner
            {
                OnClickButtonBannerCommand = new Command<Banner>(item => clicked = item),
                BannerItems = new ObservableCollection<Banner>
                {
                    new Banner { Id = 1, Title = "Save", Description = "Open a pocket", DescriptionButton = "Open", TypeItemBanner = EnumTypeItemBanner.ButtonImageDescription },
                    new Banner { Id = 2, Title = "Pay", Description = "Pay your bills", DescriptionButton = "Pay now", TypeItemBanner = EnumTypeItemBanner.ButtonImageDescription }
                }
            };
            Screen.Show(banner);
            // Reads visible label texts only; Screen.Shown skips anything under a hidden element,
            // so just the current item's title, description and button text appear.
            string[] ShownTexts() => Screen.Shown(banner).OfType<Label>().Select(label => label.Text).Where(text => text != null).ToArray();

            Assert.Equal(new[] { "Save", "Open a pocket", "Open" }, ShownTexts());
            // A left swipe on the rotator moves from item 1 to item 2.
            Screen.Swipe(Screen.Shown(banner).OfType<SfRotator>().Single(), SwipeDirection.Left);
            Assert.Equal(new[] { "Pay", "Pay your bills", "Pay now" }, ShownTexts());

            // Only the current item's button is visible, so Single finds one, and the command
            // receives item 2.
            Screen.Tap(Screen.Shown(banner).OfType<SfButton>().Single());

            Assert.Equal(2, clicked.Id);
            await Task.CompletedTask;
        });
    }
}
