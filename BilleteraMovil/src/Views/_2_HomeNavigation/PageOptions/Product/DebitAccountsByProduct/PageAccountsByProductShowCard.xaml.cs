/*
 * Code-behind for a page that lists a product's accounts and lets the user show or hide a card
 * number and lock or unlock the card with a switch. It reads its view-model from the binding
 * context and changes it directly, while messages and the view-model's UnlockCard callback ask the
 * page to refresh. Every path that changes the lock state ends in ResetSwitch, which copies
 * IsBlocked back into the switch without re-entering the toggle handler.
 */
using Acr.UserDialogs;
using BilleteraMovil.Helpers.Extension;
using BilleteraMovil.Helpers.Utilities;
using BilleteraMovil.Helpers.Utilities.Cache;
using BilleteraMovil.Helpers.Utilities.CoreWallet;
using BilleteraMovil.ViewModels;
using BilleteraMovil.ViewModels._2_HomeNavigation;
using BilleteraMovil.Views.Home;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BilleteraMovil.Helpers.Extension.UtilitiesCoreWalletExtension;
using static BilleteraMovil.ViewModels.BaseViewModel;


namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.Product.DebitAccountsByProduct
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageAccountsByProductShowCard : ContentPage
    {
        /// <summary>
        /// Taken from the binding context once in the constructor, so a later change of
        /// BindingContext is not seen here.
        /// </summary>
        private VMPageDebitAccountsByProduct vm;


        public PageAccountsByProductShowCard()
        {
            InitializeComponent();
            AccountCollectionView.ItemTemplate = new DataTemplate(LoadAccountCardTemplate);
            vm = (VMPageDebitAccountsByProduct)BindingContext;
            // Any sender may post this message to clear the list selection.
            MessagingCenter.Subscribe<object>(this, "Clear_Selected_ItemAccount", (add) =>
            {
                AccountCollectionView.SelectedItem = null;
            });
            // Removing first means a handler registered earlier under the same view-model is
            // dropped before the new one is added, so repeated construction does not stack
            // handlers.
            MessagingCenter.Unsubscribe<VMPageDebitAccountsByProduct, string>(this.vm, "GotCardStatus");
            MessagingCenter.Subscribe<VMPageDebitAccountsByProduct, string>(this.vm, "GotCardStatus", (VMPageDebitAccountsByProduct sender, string arg) =>
            {
                // The message may arrive off the UI thread, so the switch is touched only on the
                // main thread.
                Device.InvokeOnMainThreadAsync(() =>
                {
                    ResetSwitch();
                });
            });
            vm.UnlockCard = new Action<bool>(obj =>
            {
                // The refresh is not awaited, so the switch is reset from the current IsBlocked
                // before the list update finishes.
                vm.ActionEvent_UpdateListAccountXProduct(false);
                ResetSwitch();
            });
        }

        private void AccountCollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the selection leaves no item highlighted and lets the same item be picked
            // again.
            AccountCollectionView.SelectedItem = null;
        }

        protected override bool OnBackButtonPressed()
        {
            // A back press first closes any open popup. It navigates back only when none was open,
            // and returning true stops the default back handling.
            if (!TasksGeneral.CloseOpenPopUps(null))
            {
                Application.Current.MainPage.Navigation.PopAsync();
            }
            return true;
        }

        protected override void OnAppearing()
        {
            // The cached flag is consumed once: the page refreshes, then clears it so later
            // appearances skip the refresh.
            if (CachedData.ActivateCard)
            {
                vm.ActionEvent_UpdateListAccountXProduct(false);
                ResetSwitch();
                CachedData.ActivateCard = false;
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Replacing MainPage discards the current navigation stack.
            Application.Current.MainPage = new PageShell();
        }

        private void TapGestureRecognizer_HideCardNumber(object sender, EventArgs e)
        {
            // Swaps between the two card-number strings held by the view-model, with
            // IsCardNumberVisible recording which one is shown.
            if (vm.IsCardNumberVisible)
            {
                vm.CardNumber = vm.OriginalCardNumber;
                vm.IsCardNumberVisible = false;
            }
            else
            {
                vm.CardNumber = vm.OfuscatedCardNumber;
                vm.IsCardNumberVisible = true;
            }
        }

        /// <summary>
        /// Runs on each Toggled event. The new switch position is ignored, and the branch is chosen
        /// from vm.IsBlocked.
        /// </summary>
        private async void SwitchBlock_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (!vm.IsButtonBlockCardVisible)
                {
                    ShowMessageInApp("Esta opción esta deshabilitada.", TypesMessage.Error, "Error");
                    await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                    ResetSwitch();
                    return;
                }
                if (vm.IsBlocked)
                {
                    var CardUnlock = await Telnotor.Net.Mobile.Wallet.Core.Utilities.Task.TaskDialogAlerts.AlertConfirm("Confirmación", "¿Está seguro de desbloquear su tarjeta?", "Si", "No");

                    if (CardUnlock)
                    {
                        vm.CardStatusAction = "Bloquear";
                        // Unlocking goes through the view-model, while locking below calls the
                        // wallet service from the page itself.
                        await vm.Action_UnblockCard();
                    }
                    await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                    ResetSwitch();
                }
                else
                {
                    var CardLock = await Telnotor.Net.Mobile.Wallet.Core.Utilities.Task.TaskDialogAlerts.AlertConfirm("Confirmación", "¿Está seguro de bloquear su tarjeta?", "Si", "No");


                    if (!CardLock)
                    {
                        await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                        ResetSwitch();
                        return;
                    }

                    await CallControlLoadingPopUp("Cargando...");
                    var transactionResultBlock = await UtilitiesCoreWallet.BlockCard(vm.OriginalCardNumber, vm.CardExpiryDate);
                    // Only a response code of "00" counts as a successful lock. Any other code
                    // leaves the card marked unlocked.
                    if (transactionResultBlock.ResponseCode == "00")
                    {
                        vm.CardStatus = "BLOQUEO TRANSACCIONAL";
                        ShowMessageInApp("Transacción exitosa. Tarjeta bloqueada.", TypesMessage.Confirmation, "confirmation");
                        vm.IsBlocked = true;
                        vm.CardStatusAction = "Desbloquear";
                    }
                    else
                    {
                        vm.IsBlocked = false;
                        vm.CardStatusAction = "Bloquear";
                    }
                    await vm.ActionEvent_UpdateListAccountXProduct(false);
                    await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                }
            }
            catch (Exception ex)
            {
                // On any exception the loading popup is closed and the exception text is shown to
                // the user.
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                ShowMessageInApp(ex.Message, TypesMessage.Error, "Error");
            }
            finally
            {
                // Runs on every path, including early returns, so the switch always ends up
                // matching IsBlocked.
                ResetSwitch();
            }

        }

        public void ResetSwitch()
        {
            // Detaching the handler stops the IsToggled assignment from firing SwitchBlock_Tapped
            // again and reopening the confirmation.
            this.SwitchBlock.Toggled -= this.SwitchBlock_Tapped;
            this.SwitchBlock.IsToggled = vm.IsBlocked;
            this.SwitchBlock.Toggled += this.SwitchBlock_Tapped;
        }
    }
}
