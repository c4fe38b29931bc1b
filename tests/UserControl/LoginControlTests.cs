/*
 * Tests CustuomLoginAuthentication on the host platform. ShowLogin builds the control with two
 * document types and a LoginCommand that stores its argument in entered; Type and TapLogin act on
 * it like a user, and each test checks whether the command ran, with what data, and which input
 * layouts report errors.
 */
using System.Linq;
using System.Threading.Tasks;
using Host;
using Rg.Plugins.Popup.Services;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.TextInputLayout;
using Telnotor.Net.Mobile.Wallet.Core.Entities.EventArgs;
using Telnotor.Net.Mobile.Wallet.Core.Entities.System;
using Telnotor.Net.Mobile.Wallet.Core.UserControl.Controls;
using Telnotor.Net.Mobile.Wallet.Core.UserControl.PopUp;
using Xamarin.Forms;
using Xunit;
using static Telnotor.Net.Mobile.Wallet.Core.UserControl.Controls.CustuomLoginAuthentication;

namespace BilleteraMovil.Tests.UserControl
{
    public class LoginControlTests
    {
        /// <summary>
        /// Set only by LoginCommand; xUnit makes a new instance per test, so it starts null and
        /// stays null when input is refused.
        /// </summary>
        AuthenticationDataEventArgs entered;

        /// <summary>
        /// IsRememberPassword follows the remember mode; with no deviceFolder, Screen.Show picks a
        /// new random one, so nothing remembered carries over.
        /// </summary>
        CustuomLoginAuthentication ShowLogin(EnumRememberData remember = EnumRememberData.RememberAutenticationData, string deviceFolder = null)
        {
            var login = new CustuomLoginAuthentication
            {
                IsVisibleIdentification = true,
                IsVisibleEmail = true,
                TypeRememberData = remember,
                IsRememberPassword = remember == EnumRememberData.RememberPasswordData,
                RegularExpressionEmail = @"^[^@\s]+@[^@\s]+\.[a-z]+$",
                DocumentsTypes = new System.Collections.ObjectModel.ObservableCollection<DocumentType>
                {
                    new DocumentType { Id = 1, Acronym = "CC", Name = "Cedula" },
                    new DocumentType { Id = 2, Acronym = "PA", Name = "Pasaporte" }
                },
                LoginCommand = new Command<AuthenticationDataEventArgs>(data => entered = data)
            };
            Screen.Show(login, deviceFolder);
            return login;
        }

        static void Type(CustuomLoginAuthentication login, string name, string text) => login.FindByName<Entry>(name).Text = text;

        static void TapLogin(CustuomLoginAuthentication login) => Screen.Tap(Screen.Shown(login).OfType<SfButton>().Single());

        void FillValid(CustuomLoginAuthentication login)
        {
            // The document type is typed as its acronym; the control resolves it to the matching
            // DocumentType.
            Type(login, "txtDocumentType", "CC");
            Type(login, "txtDocumentNumber", "1234567");
            Type(login, "txtEmail", "ana@bank.test");
            Type(login, "txtPassword", "secret");
        }

        [Fact]
        public Task RaisesAuthenticationWithTheEnteredDataAfterAnEmptySubmit() => HostPlatform.RunAsync(async () =>
        {
            var login = ShowLogin();
            // An empty submit must not run the command.
            TapLogin(login);
            Assert.Null(entered);
            FillValid(login);

            TapLogin(login);

            Assert.Equal("CC", entered.DocumentType.Acronym);
            Assert.Equal("1234567", entered.DocumentNumber);
            Assert.Equal("ana@bank.test", entered.Email);
            Assert.Equal("secret", entered.Password);
            await Task.CompletedTask;
        });

        /// <summary>Remembered, the user signs in from the profile view, with the entries hidden; the next start still has the whole record.</summary>
        [Fact]
        public Task SigningInFromTheProfileViewKeepsTheRememberedIdentity() => HostPlatform.RunAsync(async () =>
        {
            var login = ShowLogin(EnumRememberData.RememberPasswordData);
            // Keeps the folder Screen.Show just chose, so the next two controls read what this one
            // remembers.
            string device = Xamarin.Essentials.FileSystem.DeviceFolder;
            FillValid(login);
            login.FindByName<SfSwitch>("switchRememberData").IsOn = true;
            TapLogin(login);

            var profile = ShowLogin(EnumRememberData.RememberPasswordData, device);
            // Identification starts hidden though ShowLogin sets it visible, so the remembered
            // record has taken over; the tap signs in without typing.
            Assert.False(profile.IsVisibleIdentification);
            TapLogin(profile);

            // Cleared so the check below sees only the third control's sign-in.
            entered = null;
            TapLogin(ShowLogin(EnumRememberData.RememberPasswordData, device));
            Assert.Equal(("CC", "1234567", "secret"), (entered.DocumentType?.Acronym, entered.DocumentNumber, entered.Password));
            await Task.CompletedTask;
        });

        /// <summary>
        /// Each row spoils one field of a valid fill and names the layout that must flag it;
        /// "ana.bank.test" has no @ for the email pattern.
        /// </summary>
        [Theory]
        [InlineData("txtPassword", "", "textPassword")]
        [InlineData("txtDocumentNumber", "", "textDocumentNumber")]
        [InlineData("txtEmail", "", "textEmail")]
        [InlineData("txtEmail", "ana.bank.test", "textEmail")]
        public Task RefusesAnEmptyOrMalformedField(string entry, string text, string layout) => HostPlatform.RunAsync(async () =>
        {
            var login = ShowLogin();
            FillValid(login);
            Type(login, entry, text);

            TapLogin(login);

            Assert.Null(entered);
            Assert.True(login.FindByName<SfTextInputLayout>(layout).HasError);
            await Task.CompletedTask;
        });

        [Fact]
        public Task DropListPutsThePickedDocumentTypeInItsField() => HostPlatform.RunAsync(async () =>
        {
            var login = ShowLogin();

            // Focusing the entry pushes a DropList popup listing each type as "acronym - name".
            HostPlatform.Focus(login.FindByName<Entry>("txtDocumentType"));
            var dropList = (DropList)PopupNavigation.Instance.PopupStack.Last();
            Assert.Equal(new[] { "CC - Cedula", "PA - Pasaporte" }, dropList.Items.Select(item => item.TextList));
            dropList.Items[1].SelectItemCommand.Execute(null);
            // Lets the work the selection starts finish before the field and the popup stack are
            // checked.
            await Task.Yield();

            Assert.Equal("PA", login.FindByName<Entry>("txtDocumentType").Text);
            Assert.DoesNotContain(dropList, PopupNavigation.Instance.PopupStack);
        });
    }
}
