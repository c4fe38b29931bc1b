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
        AuthenticationDataEventArgs entered;

        CustuomLoginAuthentication ShowLogin()
        {
            var login = new CustuomLoginAuthentication
            {
                IsVisibleIdentification = true,
                IsVisibleEmail = true,
                TypeRememberData = EnumRememberData.RememberAutenticationData,
                RegularExpressionEmail = @"^[^@\s]+@[^@\s]+\.[a-z]+$",
                DocumentsTypes = new System.Collections.ObjectModel.ObservableCollection<DocumentType>
                {
                    new DocumentType { Id = 1, Acronym = "CC", Name = "Cedula" },
                    new DocumentType { Id = 2, Acronym = "PA", Name = "Pasaporte" }
                },
                LoginCommand = new Command<AuthenticationDataEventArgs>(data => entered = data)
            };
            Screen.Show(login);
            return login;
        }

        static void Type(CustuomLoginAuthentication login, string name, string text) => login.FindByName<Entry>(name).Text = text;

        static void TapLogin(CustuomLoginAuthentication login) => Screen.Tap(Screen.Shown(login).OfType<SfButton>().Single());

        void FillValid(CustuomLoginAuthentication login)
        {
            Type(login, "txtDocumentType", "CC");
            Type(login, "txtDocumentNumber", "1234567");
            Type(login, "txtEmail", "ana@bank.test");
            Type(login, "txtPassword", "secret");
        }

        [Fact]
        public Task RaisesAuthenticationWithTheEnteredDataAfterAnEmptySubmit() => HostPlatform.RunAsync(async () =>
        {
            var login = ShowLogin();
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

            HostPlatform.Focus(login.FindByName<Entry>("txtDocumentType"));
            var dropList = (DropList)PopupNavigation.Instance.PopupStack.Last();
            Assert.Equal(new[] { "CC - Cedula", "PA - Pasaporte" }, dropList.Items.Select(item => item.TextList));
            dropList.Items[1].SelectItemCommand.Execute(null);
            await Task.Yield();

            Assert.Equal("PA", login.FindByName<Entry>("txtDocumentType").Text);
            Assert.DoesNotContain(dropList, PopupNavigation.Instance.PopupStack);
        });
    }
}
