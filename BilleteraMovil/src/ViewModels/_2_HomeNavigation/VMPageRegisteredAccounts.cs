/*
 * Loads the user's registered accounts into a bindable list and deletes a selected one. The
 * constructor sets the title and flags, then posts GetRegisteredAccounts to the main thread, so
 * the list is filled after construction returns. GetRegisteredAccounts shows a loading popup,
 * fetches accounts through UtilitiesCoreWallet, closes the popup and maps each account to an
 * AppAccountType. ActionEvent_DeleteAccount deletes through UtilitiesCoreWallet, and on success
 * synchronizes the user tables and reloads the list through GetRegisteredAccounts. Errors in both
 * paths close the loading popup, trace an AppNotificationException and show a toast.
 */
namespace BilleteraMovil.ViewModels._2_HomeNavigation
{
    #region "Using NameSpace"

    using System;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using BilleteraMovil.Helpers.Extension;
    using BilleteraMovil.Helpers.Utilities.CoreWallet;
    using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
    using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
    using Telnotor.AppMovil.CoreWallet.Helpers.Inheritance;
    using Telnotor.AppMovil.CoreWallet.Models.General;
    using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
    using Telnotor.Net.Mobile.Wallet.Core.Entities.System;
    using Xamarin.Forms;

    #endregion

    public class VMPageRegisteredAccounts : NotifyChangeInProperty
    {
        #region Atributos privados

        /// <summary>
        /// Within this class, DataExist and AccountReady are set only in the constructor, both to
        /// true; they are exposed for binding.
        /// </summary>
        private bool _dataExist;
        private string _Title;
        private bool _accountReady;
        private ObservableCollection<AppAccountType> _listAccountRegister;

        #endregion

        #region Atributos públicos

        public bool DataExist
        {
            set
            {
                _dataExist = value;
                OnPropertyChanged(nameof(DataExist));
            }
            get
            {
                return _dataExist;
            }
        }

        public string Title
        {
            set
            {
                _Title = value;
                OnPropertyChanged(nameof(Title));
            }
            get
            {
                return _Title;
            }
        }

        public bool AccountReady
        {
            set
            {
                _accountReady = value;
                OnPropertyChanged(nameof(AccountReady));
            }
            get
            {
                return _accountReady;
            }
        }

        public ObservableCollection<AppAccountType> ListAccountRegister
        {
            set
            {
                _listAccountRegister = value;
                OnPropertyChanged(nameof(ListAccountRegister));
            }
            get
            {
                return _listAccountRegister;
            }
        }
        #endregion

        #region "02. Constructor"

        public VMPageRegisteredAccounts()
        {
            // Title is copied from App.AccountTransferTitle once, so later changes to that value
            // are not reflected here.
            Title = App.AccountTransferTitle;
            DataExist = true;
            AccountReady = true;

            // The load is posted rather than awaited because a constructor cannot be async;
            // ListAccountRegister stays null until the posted work runs.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await GetRegisteredAccounts();
            });
        }
        #endregion

        #region "Métodos"

        /// <summary>
        /// brief: Obtiene la informacion de cuentas registradas
        /// </summary>
        private async Task GetRegisteredAccounts()
        {
            try
            {
                await UtilitiesCoreWalletExtension.CallControlLoadingPopUp("Cargando...");

                // A new collection is assigned on each call, so the reload after a deletion
                // replaces the old list instead of appending duplicates to it.
                ListAccountRegister = new ObservableCollection<AppAccountType>();

                var registeredAccounts = await UtilitiesCoreWallet.GetRegisteredAccounts(0);

                // The popup is closed before the result is inspected, so it is gone in both the
                // filled and the empty case; the catch closes it when the fetch throws.
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();

                // The null-conditional makes a null result compare false, so both null and an
                // empty list lead to the warning toast.
                if (registeredAccounts?.Count > 0)
                {

                    foreach (RegisteredAccount registeredAccount in registeredAccounts)
                    {
                        // Each account maps to one entry: Name to Title, Id as a string,
                        // InternalAccountIdentification to CardNumber; ActionEvent_DeleteAccount
                        // later passes that string Id to DeleteRegisteredAccount.
                        var response = new AppAccountType
                        {
                            Title = registeredAccount.Name,
                            Id = registeredAccount.Id.ToString(),
                            CardNumber = registeredAccount.InternalAccountIdentification
                        };

                        ListAccountRegister.Add(response);
                    }
                }
                else
                {
                    _ = AdministratorPopUpNavegation.Instance
                            .CallControlToastMessagePopUp("Advertencia", "No se encontraron cuentas registradas.", TypesMessage.Advertencia);
                }
            }
            catch (Exception ex)
            {
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();

                AppNotificationException AppException = new AppNotificationException(ex.Message, ex)
                {
                    Source = $"VMPageRegisteredAccounts() => GetRegisteredAccounts();",
                    DatabaseMessage = $"¡Error! Han surgido fallas al intentar consultar las cuentas registradas",
                    Observations = $"Han surgido fallas al intentar consultar las cuentas registradas"
                };

                // Unlike the delete paths, tracing here is awaited directly, so the toast is
                // requested only after tracing finishes.
                await BaseViewModel.TraceException(AppException, true);

                _ = AdministratorPopUpNavegation.Instance
                            .CallControlToastMessagePopUp("Error", "Han surgido fallas al intentar consultar las cuentas registradas, por favor intenta nuevamente.", TypesMessage.Error);
            }
        }

        /// <summary>
        /// brief: Realizar la eliminación de la cuenta seleccionada
        /// </summary>
        public async Task ActionEvent_DeleteAccount(AppAccountType appAccountType)
        {
            try
            {
                // ContinueWith runs the lambda whatever the delete task's outcome. Because the
                // lambda is async, ContinueWith yields a task of a task, and Unwrap makes the
                // await wait for the lambda itself and rethrow anything it throws.
                await UtilitiesCoreWallet.DeleteRegisteredAccount(appAccountType.Id)
                            .ContinueWith(async deleteTask =>
                            {
                                // A faulted delete is reported through ShowErrorTaskResponse, and
                                // the continuation then ends normally, so neither catch runs. A
                                // canceled delete is not caught by this check: awaiting it below
                                // throws, and the general catch handles it.
                                if (deleteTask.Status == TaskStatus.Faulted && deleteTask.Exception != null)
                                {
                                    TaskErrorResponse.ShowErrorTaskResponse(deleteTask);
                                }
                                else if (await deleteTask)
                                {
                                    // Reached only when the delete returned true. The list is
                                    // reloaded only if table synchronization reports success, and
                                    // the reload runs on the main thread.
                                    if (await UtilitiesCoreWallet.ManageSynchronizationUserTables(true))
                                    {
                                        await Device.InvokeOnMainThreadAsync(async () => await GetRegisteredAccounts());
                                    }

                                    // The loading popup is closed whether or not synchronization
                                    // succeeded.
                                    await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                                }
                                else
                                {
                                    // A false result becomes an AppNotificationException, which
                                    // Unwrap carries out of the await into the first catch.
                                    throw new AppNotificationException("Transacción declinada. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.");
                                }
                            }).Unwrap();

            }
            catch (AppNotificationException ex)
            {
                // Handles the declined delete: the exception is traced as it is, without the
                // Source and observation fields that the general catch adds.
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await BaseViewModel.TraceException(ex, true);
                });

                _ = AdministratorPopUpNavegation.Instance
                            .CallControlToastMessagePopUp("Error", "Transacción declinada. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.", TypesMessage.Error);
            }
            catch (Exception ex)
            {
                // Any other failure, including an exception from synchronization or the reload
                // inside the continuation, is wrapped with the account id so the trace names the
                // account.
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();

                AppNotificationException AppException = new AppNotificationException(ex.Message, ex)
                {
                    Source = $"VMPageRegisteredAccounts() => ActionEvent_DeleteAccount();",
                    DatabaseMessage = $"¡Error! Han surgido fallas al intentar eliminar la cuenta {appAccountType.Id}",
                    Observations = $"Han surgido fallas al intentar eliminar la cuenta {appAccountType.Id}"
                };

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await BaseViewModel.TraceException(AppException, true);
                });

                _ = AdministratorPopUpNavegation.Instance
                            .CallControlToastMessagePopUp("Error", "Transacción declinada. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.", TypesMessage.Error);
            }
        }

        #endregion
    }
}
