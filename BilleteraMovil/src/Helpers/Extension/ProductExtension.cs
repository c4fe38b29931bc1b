/*
 * Builds the product and account pick lists shown in bottom popups, and fills account balances
 * once a product is chosen. The selection methods read products from App.BDSQLite or take lists
 * from the caller, map them to icon items and push a popup whose selection event is wired to the
 * caller's handler. ExistsProductById then keeps a copy of the balance list in the static
 * AccountsWithBalance, which TarjetaNaranja and CupoRotativo fill with cached or freshly fetched
 * balances before it is returned. SetListAccountXProduct separately merges service accounts with
 * their database labels and icons.
 */
namespace BilleteraMovil.Helpers.Extension
{
    using BilleteraMovil.Models.Core;
    using BilleteraMovil.Resources.Img;
    using BilleteraMovil.ViewModels;
    using BilleteraMovil.ViewModels._2_HomeNavigation;
    using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
    using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
    using Telnotor.AppMovil.CoreWallet.Models.General;
    using Telnotor.AppMovil.CoreWallet.Models.PopUp;
    using Telnotor.Net.Mobile.Wallet.Core.DataAccess;
    using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
    using Telnotor.Net.Mobile.Wallet.Core.Entities.System;
    using Rg.Plugins.Popup.Animations;
    using Rg.Plugins.Popup.Enums;
    using Rg.Plugins.Popup.Services;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using SystemTask = System.Threading.Tasks;
    using Xamarin.Forms;
    using BilleteraMovil.Helpers.Utilities;
    using System.Collections.ObjectModel;
    using BilleteraMovil.Helpers.Utilities.Cache;

    /// <summary>
    /// Product extension.
    /// </summary>
    public static class ProductExtension
    {
        /// <summary>
        /// The sourceClass string picks which query feeds the list; with the default empty string,
        /// or any unmatched name, the owner's products are listed. Errors do not propagate to the
        /// caller: they are traced on the main thread instead.
        /// </summary>
        public static async SystemTask.Task ActionEvent_SelectedProduct(EventHandler EventHandlerSelectedElement, string sourceClass = "")
        {
            try
            {
                List<Product> productsFromAnOwnerFilter;
                switch (sourceClass)
                {
                    case "VMPageTransferBetweeEnrolledAccounts":
                        productsFromAnOwnerFilter = App.BDSQLite.SelectProductsRegisteredInOriginsDestinations();
                        break;
                    case "VMPageAccountRegistration":
                        productsFromAnOwnerFilter = App.BDSQLite.SelectProductsDestinations();
                        break;
                    default:
                        productsFromAnOwnerFilter = App.BDSQLite.SelectProductsFromAnOwner();
                        break;
                }

                // Null and empty results both fall through to the info message below, so an empty
                // popup is never pushed.
                if (productsFromAnOwnerFilter?.Count > 0)
                {
                    List<ItemIconDescription> elementosPopUp = new List<ItemIconDescription>();

                    foreach (Product product in productsFromAnOwnerFilter)
                    {
                        byte[] icon = product.Icon;
                        // Each product keeps its Id in IdElement so the chosen row can be
                        // identified, and its stored icon bytes become the row image.
                        ItemIconDescription itemIcon = new ItemIconDescription
                        {
                            IdElement = product.Id,
                            ImgElement = TasksGeneral.ConvertByteArrayToImageSource(icon),
                            DescriptionElement = product.Label
                        };

                        elementosPopUp.Add(itemIcon);
                    }

                    await InvokePopUpListElement(elementosPopUp, EventHandlerSelectedElement, "Selecciona producto origen");
                }
                else
                {
                    BaseViewModel.ShowMessageInApp("No existen productos configurados", TypesMessage.Info, "Error");
                }
            }
            catch (AppNotificationException ex)
            {
                // Exceptions that are already of the app type are traced as they are; any other
                // exception is wrapped below with Spanish user text before tracing.
                Device.BeginInvokeOnMainThread(async () => await BaseViewModel.TraceException(ex));
            }
            catch (Exception ex)
            {
                AppNotificationException appException = new AppNotificationException(ex.Message, ex, $"ProductExtension() => ActionEvent_SelectedProduct();", "Han surgido fallas al intentar consultar los productos configurados, por favor intenta nuevamente.", "Han surgido fallas al intentar consultar los productos configurados");
                Device.BeginInvokeOnMainThread(async () => await BaseViewModel.TraceException(appException));
            }
        }

        /// <summary>
        /// Variant for lists that show balances: validation checks the account types, but the popup
        /// rows come from accountsWithBalance, which is not checked itself; a null list throws
        /// inside the try and ends in the general catch. Unlike the product selector, errors here
        /// go through HandleException rather than tracing.
        /// </summary>
        public static async SystemTask.Task ActionEvent_SelectedAccount(string selectedProduct, List<AccountType> accountsTypeByProductSelected, List<SelectAccountTypeByProductWithBalance> accountsWithBalance, EventHandler EventHandlerSelectedElement)
        {
            try
            {
                // A false result has already shown the user a message, so the method just returns.
                if (!CheckMandatoryFieldSelectedAccount(selectedProduct, accountsTypeByProductSelected))
                {
                    return;
                }

                // Each row shows label, balance and query date over the icon; no identifier is set
                // on these items.
                List<ItemIconDescriptionEnchanced> modelAccounts = accountsWithBalance.Select(account => new ItemIconDescriptionEnchanced
                {
                    UpperDescriptionElement = account.Label,
                    MiddleDescriptionElement = account.Balance,
                    BottomDescriptionElement = account.DateQuery,
                    ImgElement = TasksGeneral.ConvertByteArrayToImageSource(account.Icon)
                }).ToList();

                await InvokePopUpListElement(modelAccounts, EventHandlerSelectedElement, "Selecciona cuenta origen");
            }
            catch (AppNotificationException exError)
            {
                exError.HandleException();
            }
            catch (Exception ex)
            {
                AppNotificationException appException = new AppNotificationException(ex.Message, ex, $"{nameof(ProductExtension)}() => ActionEvent_SelectedAccount();", "Han surgido fallas al intentar seleccionar la cuenta, por favor intenta nuevamente.", "Han surgido fallas al intentar seleccionar productos configurados");
                appException.HandleException();
            }
        }

        /// <summary>
        /// Variant without balances: one row per validated account type, showing only label and
        /// icon.
        /// </summary>
        public static async SystemTask.Task ActionEvent_SelectedAccount(string selectedProduct, List<AccountType> accountsTypeByProductSelected, EventHandler EventHandlerSelectedElement)
        {
            try
            {
                if (!CheckMandatoryFieldSelectedAccount(selectedProduct, accountsTypeByProductSelected))
                {
                    return;
                }

                List<ItemIconDescription> modelAccounts = accountsTypeByProductSelected.Select(account => new ItemIconDescription
                {
                    DescriptionElement = account.Label,
                    ImgElement = TasksGeneral.ConvertByteArrayToImageSource(account.Icon)
                }).ToList();

                await InvokePopUpListElement(modelAccounts, EventHandlerSelectedElement, "Selecciona cuenta origen");
            }
            catch (AppNotificationException exError)
            {
                exError.HandleException();
            }
            catch (Exception ex)
            {
                AppNotificationException appException = new AppNotificationException(ex.Message, ex, $"{nameof(ProductExtension)}() => ActionEvent_SelectedAccount();", "Han surgido fallas al intentar seleccionar la cuenta, por favor intenta nuevamente.", "Han surgido fallas al intentar seleccionar productos configurados");
                appException.HandleException();
            }
        }
        /// <summary>
        /// Shared between ExistsProductById and the two balance updaters; each call of
        /// ExistsProductById replaces it with a new list.
        /// </summary>
        private static List<SelectAccountTypeByProductWithBalance> AccountsWithBalance { get; set; }

        /// <summary>
        /// Method that checks and shows element selected by user
        /// </summary>
        /// <param name="productId">Product identifier.</param>
        /// <returns>The by identifier.</returns>
        public static async SystemTask.Task<List<SelectAccountTypeByProductWithBalance>> ExistsProductById(int productId, int optionSelected, List<SelectAccountTypeByProductWithBalance> accountsWithBalance)
        {
            // The copy is a new list holding the same item objects. Because the updaters set
            // Balance and DateQuery on a foreach variable, the items must be reference types, so
            // the caller's objects change too.
            AccountsWithBalance = new List<SelectAccountTypeByProductWithBalance>(accountsWithBalance);

            // Ids 3 and 4 go to their balance updaters, any other non-negative id returns the copy
            // unchanged, and a negative id throws below.
            if (productId >= 0)
            {
                CachedData.OptionSelected = optionSelected;
                // The popup pop is started but not awaited, so balance loading begins while the
                // popup is still closing.
                PopupNavigation.Instance.PopAsync();

                if (productId == 3)
                {
                    await TarjetaNaranja(productId);
                }
                else if (productId == 4)
                {
                    await CupoRotativo(productId);
                }
                return AccountsWithBalance;
            }

            throw new AppNotificationException("Error al seleccionar el producto");
        }

        /// <summary>
        /// Method that handle all procudtos of tarjeta naranja
        /// </summary>
        /// <param name="productId">Product identifier.</param>
        /// <returns>The by identifier.</returns>
        private static async SystemTask.Task TarjetaNaranja(int productId)
        {
            // The cache is read first; the external service is queried for this product only when
            // the cache returns null.
            List<AppAccountType> modelSummaryServicesPayOriginAccounts = UtilitiesCachedData.GetAccountsAssociatedToUserProduct();

            if (modelSummaryServicesPayOriginAccounts == null)
            {
                modelSummaryServicesPayOriginAccounts = await VMPageDebitAccountsByProduct.Instance().GetAccountAssociatedExternal("TarjetaNaranja", productId);
            }

            if (modelSummaryServicesPayOriginAccounts != null)
            {
                // Every balance row is compared with every returned account, so a row takes its
                // values from the last account with a matching Id.
                foreach (var item in AccountsWithBalance)
                {
                    foreach (var account in modelSummaryServicesPayOriginAccounts)
                    {
                        if (item.ProductAccountId == account.Id)
                        {
                            // The available balance is printed as en-US currency with no decimals,
                            // for example 1234.56 becomes $1,235; a null balance makes
                            // decimal.Parse throw, and that exception reaches the caller of
                            // ExistsProductById.
                            item.Balance = string.Format(new CultureInfo("en-US"), "{0:C0}", decimal.Parse(account.AvailableDalance?.ToString()));
                            item.DateQuery = CachedData.LastUpdateAccountsAssociatedWithProduct;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method that handle all procudts of obligaciones
        /// </summary>
        /// <param name="productId">Product identifier.</param>
        /// <returns>The by identifier.</returns>
        private static async SystemTask.Task CupoRotativo(int productId)
        {
            // Same flow as TarjetaNaranja, but it reads the credit cache and calls the credit
            // service.
            List<AppAccountType> modelSummaryServicesPayOriginAccounts = UtilitiesCachedData.GetAccountsAssociatedToUserProductCredit();

            if (modelSummaryServicesPayOriginAccounts == null)
            {
                modelSummaryServicesPayOriginAccounts = await VMPageDebitAccountsByProduct.Instance().GetAccountAssociatedExternalCredit("CupoRotativo", productId);
            }

            if (modelSummaryServicesPayOriginAccounts != null)
            {
                foreach (var item in AccountsWithBalance)
                {
                    foreach (var account in modelSummaryServicesPayOriginAccounts)
                    {
                        if (item.ProductAccountId == account.Id)
                        {
                            item.Balance = string.Format(new CultureInfo("en-US"), "{0:C0}", decimal.Parse(account.AvailableDalance?.ToString()));
                            item.DateQuery = CachedData.LastUpdateAccountsAssociatedWithProduct;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Valid that the data entered is correct
        /// </summary>
        /// <returns>True-False</returns>
        private static bool CheckMandatoryFieldSelectedAccount(string selectedProduct, List<AccountType> accountsTypeByProductSelected)
        {
            // The placeholder text means no product has been picked yet; a null selectedProduct
            // throws here and ends in the callers' general catch.
            if (selectedProduct.Equals("Indica el producto"))
            {
                BaseViewModel.ShowMessageInApp("Es necesario seleccionar el producto origen", TypesMessage.Info, "Error");
                return false;
            }

            if (accountsTypeByProductSelected == null || accountsTypeByProductSelected.Count <= 0)
            {
                // The message names the product so the user sees which one has no accounts.
                BaseViewModel.ShowMessageInApp($"No se encontraron cuentas relacionadas al producto, { selectedProduct }", TypesMessage.Info, "Error");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the popup and attaches the caller's handler before pushing it, so a selection
        /// made once the popup is shown reaches that handler; tapping the background closes it.
        /// </summary>
        public static async SystemTask.Task InvokePopUpListElement(List<ItemIconDescription> listElementPopUp, EventHandler EventHandlerSelectedElement, string title)
        {
            PopUpListElementsIconDescription popUp = new PopUpListElementsIconDescription(listElementPopUp, title)
            {
                Animation = new ScaleAnimation
                {
                    PositionIn = MoveAnimationOptions.Bottom,
                    PositionOut = MoveAnimationOptions.Center,

                    EasingIn = Easing.BounceIn,
                    EasingOut = Easing.CubicOut
                },
                CloseWhenBackgroundIsClicked = true,
            };

            popUp.EventHandlerElementoSeleccionado += EventHandlerSelectedElement;
            await PopupNavigation.Instance.PushAsync(popUp);
        }

        /// <summary>
        /// Same as the public overload but for rows with three text lines; it is private and is
        /// called only by the balance variant of ActionEvent_SelectedAccount.
        /// </summary>
        static async SystemTask.Task InvokePopUpListElement(List<ItemIconDescriptionEnchanced> listElementPopUp, EventHandler EventHandlerSelectedElement, string title)
        {
            PopUpListElementsIconDescriptionEnchanced popUp = new PopUpListElementsIconDescriptionEnchanced(listElementPopUp, title)
            {
                Animation = new ScaleAnimation
                {
                    PositionIn = MoveAnimationOptions.Bottom,
                    PositionOut = MoveAnimationOptions.Center,

                    EasingIn = Easing.BounceIn,
                    EasingOut = Easing.CubicOut
                },
                CloseWhenBackgroundIsClicked = true,
            };

            popUp.EventHandlerElementoSeleccionado += EventHandlerSelectedElement;
            await PopupNavigation.Instance.PushAsync(popUp);
        }

        /// <summary>
        /// Sets the list account x product.
        /// </summary>
        /// <returns>The list account x product.</returns>
        /// <param name="listAccountServices">List account services.</param>
        public static ObservableCollection<AppAccountType> SetListAccountXProduct(this List<AppAccountType> listAccountServices, List<AccountType> accountsTypesInBD)
        {
            // The result follows the order of accountsTypesInBD; service accounts with no matching
            // database entry are left out.
            ObservableCollection<AppAccountType> modelAccounts = new ObservableCollection<AppAccountType>();

            foreach (AccountType accountTypeInBD in accountsTypesInBD)
            {
                byte[] imageDb = accountTypeInBD.Icon;

                // Service ids are strings, so the numeric ProductAccountId is compared as text.
                // The found service object is renamed and given the database icon in place, so the
                // change also shows in listAccountServices.
                AppAccountType modelAppAccounts = listAccountServices.Find(at => at.Id == accountTypeInBD.ProductAccountId.ToString());
                if (modelAppAccounts != null)
                {
                    modelAppAccounts.Title = accountTypeInBD.Label;
                    modelAppAccounts.Icon = TasksGeneral.ConvertByteArrayToImageSource(imageDb);

                    // If two database entries share a ProductAccountId, the same object is found
                    // twice: it is added once, and the later entry's label and icon win.
                    if (!modelAccounts.Contains(modelAppAccounts))
                        modelAccounts.Add(modelAppAccounts);
                }

            }

            return modelAccounts;
        }
    }
}
