using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Models.General;
using Telnotor.AppMovil.CoreWallet.Models.PopUp;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
using Telnotor.Net.Mobile.Wallet.Core.Entities.System;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using BilleteraMovil.Helpers.Utilities;
using BilleteraMovil.Helpers.Utilities.Cache;
using BilleteraMovil.Models.BindingObject;
using BilleteraMovil.Models.Core;
using Xamarin.Forms;

namespace BilleteraMovil.ViewModels
{
    /// <summary>
    /// Clase base para las operaciones relacionadas con el seleccionado de producto
    /// </summary>
    /// <seealso cref="BilleteraMovil.ViewModels.BaseViewModel"/>
    public class BaseProductViewModel : BaseViewModel
    {
        /// <summary>
        /// The parameters select product
        /// </summary>
        protected ParamsSelectProduct ParamsSelectProduct;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseProductViewModel"/> class.
        /// </summary>
        public BaseProductViewModel()
        {
            InitBaseProduct();
        }

        /// <summary>
        /// Initializes the base product.
        /// </summary>
        private void InitBaseProduct()
        {
            SelectedProduct = "Indica el producto";
            ImgSelectedProduct = ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_action_card.png", typeof(Resources.Img.ImageResources).GetTypeInfo().Assembly);

            SelectedAccount = "Indica la cuenta";
            ImgSelectedAccount = ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_action_card.png", typeof(Resources.Img.ImageResources).GetTypeInfo().Assembly);

            // Commands wrap the async handlers; exceptions thrown outside the handlers' own catch
            // are not observed by the caller.
            TapGestureRecognizer_SelectedProduct = new Command(async () => { await ActionEvent_SelectedProduct(); });
            TapGestureRecognizer_SelectedAccount = new Command(async () => { await ActionEvent_SelectedAccount(); });
        }

        /// <summary>
        /// Checks the accounts type by product selected.
        /// </summary>
        /// <param name="actionAfterCheckAccountsTypeByProductSelected">The action after check accounts type by product selected.</param>
        protected void CheckAccountsTypeByProductSelected(Action<AccountType> actionAfterCheckAccountsTypeByProductSelected)
        {
            // With a null list this and the next comparison are both false, so execution reaches
            // FirstOrDefault, which also gives null and returns silently.
            if (_accountsTypeByProductSelected?.Count <= 0)
            {
                ShowMessageInApp("No se encontraron cuentas relacionadas al producto, " + SelectedProduct);
                return;
            }

            // Two or more account types are left to the user to choose through the account popup.
            if (_accountsTypeByProductSelected?.Count > 1)
            {
                return;
            }

            var accountType = _accountsTypeByProductSelected?.FirstOrDefault();
            if (accountType == null) return;

            var iconImage = accountType.Icon;
            if (iconImage != null)
            {
                ImgSelectedAccount = TasksGeneral.ConvertByteArrayToImageSource(iconImage);
            }

            SelectedAccount = accountType.Label;
            if (SelectedAccount == null) return;

            // Looks the entry up again by label, so with duplicate labels the first matching entry
            // is the one passed on.
            var accountTypeSelected = _accountsTypeByProductSelected?.First(a => a.Label == SelectedAccount);
            if (accountTypeSelected == null) return;

            actionAfterCheckAccountsTypeByProductSelected(accountTypeSelected);
        }

        /// <summary>
        /// Gets or sets the selected account type.
        /// </summary>
        /// <value>
        /// The selected account type.
        /// </value>
        protected Item SelectedAccountType { get; set; }

        /// <summary>
        /// Gets or sets the accounts type by product selected.
        /// </summary>
        /// <value>
        /// The accounts type by product selected.
        /// </value>
        protected List<AccountType> _accountsTypeByProductSelected { get; set; }

        /// <summary>
        /// Gets or sets the accounts with balance.
        /// </summary>
        /// <value>
        /// The accounts with balance.
        /// </value>
        private List<SelectAccountTypeByProductWithBalance> AccountsWithBalance { get; set; }

        #region ---- Propiedades enlazadas a la vista o XAML ----

        private ImageSource _imgSelectedProduct;
        /// <summary>
        /// Gets or sets the image selected product.
        /// </summary>
        /// <value>
        /// The image selected product.
        /// </value>
        public ImageSource ImgSelectedProduct
        {
            get
            {
                return _imgSelectedProduct;
            }
            set
            {
                _imgSelectedProduct = value;
                OnPropertyChanged(nameof(ImgSelectedProduct));
            }
        }

        private ImageSource _imgSelectedAccount;
        /// <summary>
        /// Gets or sets the image selected account.
        /// </summary>
        /// <value>
        /// The image selected account.
        /// </value>
        public ImageSource ImgSelectedAccount
        {
            get
            {
                return _imgSelectedAccount;
            }
            set
            {
                _imgSelectedAccount = value;
                OnPropertyChanged(nameof(ImgSelectedAccount));
            }
        }

        private string _selectedProduct;
        /// <summary>
        /// Gets or sets the selected product.
        /// </summary>
        /// <value>
        /// The selected product.
        /// </value>
        public string SelectedProduct
        {
            get
            {
                return _selectedProduct;
            }
            set
            {
                _selectedProduct = value;
                OnPropertyChanged(nameof(SelectedProduct));
            }
        }

        private string _selectedAccount;
        /// <summary>
        /// Gets or sets the selected account.
        /// </summary>
        /// <value>
        /// The selected account.
        /// </value>
        public string SelectedAccount
        {
            get
            {
                return _selectedAccount;
            }
            set
            {
                _selectedAccount = value;
                OnPropertyChanged(nameof(SelectedAccount));
            }
        }

        /// <summary>
        /// Gets or sets the tap gesture recognizer selected product.
        /// </summary>
        /// <value>
        /// The tap gesture recognizer selected product.
        /// </value>
        public ICommand TapGestureRecognizer_SelectedProduct { get; set; }

        /// <summary>
        /// Gets or sets the tap gesture recognizer selected account.
        /// </summary>
        /// <value>
        /// The tap gesture recognizer selected account.
        /// </value>
        public ICommand TapGestureRecognizer_SelectedAccount { get; set; }

        #endregion

        #region ---- ** ACTIONS SELECTED PRODUCT ** ----
        /// <summary>
        /// Evento que presenta una lista de productos a los cuales el usuario tiene acceso, para facilitar al usuario
        /// la selección del producto.
        /// </summary>
        /// <returns></returns>
        protected async Task ActionEvent_SelectedProduct()
        {
            IEnumerable<Product> products;

            if (ParamsSelectProduct != null && ParamsSelectProduct.ActionGetProducts != null)
            {
                products = ParamsSelectProduct.ActionGetProducts();
            }
            else
            {
                // Without a provider in ParamsSelectProduct, all products of the owner from the
                // local database are offered.
                products = App.BDSQLite.SelectProductsFromAnOwner();
            }

            if (products != null && products.Count() > 0)
            {
                List<ItemIconDescription> listElementPopUp = new List<ItemIconDescription>();
                foreach (var product in products)
                {
                    byte[] iconImage = product.Icon;
                    ItemIconDescription elementPopUp = new ItemIconDescription()
                    {
                        ImgElement = TasksGeneral.ConvertByteArrayToImageSource(iconImage),
                        DescriptionElement = product.Label
                    };
                    listElementPopUp.Add(elementPopUp);
                }

                // The selection handler runs async work inside an EventHandler, so the popup
                // raising it does not wait for it to finish.
                await InvokePopUpListElement(listElementPopUp,
                    new EventHandler(async (s, e) => { await PagePopUpListElement_EventHandlerSelectedProduct(s); }),
                    "Selecciona producto origen");
            }
            else
            {
                ShowMessageInApp("No existen productos configurados");
            }
        }

        /// <summary>
        /// Handles the selection of a product in the popup list.
        /// </summary>
        /// <param name="sender">The sender.</param>
        private async Task PagePopUpListElement_EventHandlerSelectedProduct(object sender)
        {
            try
            {
                var popUpListElement = (PopUpListElementsIconDescription)sender;

                var productSelected = GetAccountsWithBalanceSelectAndProduct(popUpListElement);

                if (productSelected == null) return;

                // Rebuilt from scratch on each product choice so the account popup never shows
                // accounts or balances from a previously chosen product.
                AccountsWithBalance = new List<SelectAccountTypeByProductWithBalance>();

                foreach (var accountType in _accountsTypeByProductSelected)
                {
                    AccountsWithBalance.Add(new SelectAccountTypeByProductWithBalance(accountType));
                }

                // The product popup is popped before the balances are fetched, so the list is off
                // screen while the external account lookup runs.
                await PopupNavigation.Instance.PopAsync();

                await ManageAccountsProduct(productSelected);

                // Runs after ManageAccountsProduct, which only fills Balance and DateQuery on
                // matching entries; GetAccountsWithBalance then gets the list already enriched for
                // the product just chosen.
                AccountsWithBalance = GetAccountsWithBalance(AccountsWithBalance, SelectedProduct);

                #region ---- CheckAccountsTypeByProductSelected ----

                // With exactly one account the selection is made automatically and the account
                // popup is not needed; with two or more the user must pick from that popup.
                if (_accountsTypeByProductSelected.Count == 1)
                {
                    //Only one account related to product
                    var accountType = _accountsTypeByProductSelected[0];

                    if (accountType == null) return;

                    //Seteo the image to show in XAML
                    var iconImage = accountType.Icon;
                    ImgSelectedAccount = TasksGeneral.ConvertByteArrayToImageSource(iconImage);
                    // Name, NameShow and Id as in the manual pick in
                    // PagePopUpListElement_EventHandlerSelectedAccount.
                    SelectedAccountType = new Item { Name = accountType.Label, NameShow = SelectedProduct, Id = Convert.ToInt32(accountType.ProductAccountId) };
                    #region ---- CheckAccountsTypeByProductSelected ----

                    //Selected Lable to show in XAML
                    SelectedAccount = accountType.Label;

                    var accountTypeSelected = _accountsTypeByProductSelected?.First(a => a.Label == SelectedAccount);

                    if (accountTypeSelected == null) return;

                    // Only the callback passed through ParamsSelectProduct is invoked here;
                    // nothing happens when it or ParamsSelectProduct is null.
                    ParamsSelectProduct?.ActionAfterCheckAccountsTypeByProductSelected?.Invoke(accountTypeSelected);

                    #endregion ---- CheckAccountsTypeByProductSelected ----
                }

                #endregion CheckAccountsTypeByProductSelected

            }
            catch (Exception e)
            {
                // Closes any loading popup left open so the error message is not hidden behind it.
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                await TraceException(new AppNotificationException(e.Message, e)
                {
                    Source = "VMPageTokenInformation() =>  PagePopUpListElement_EventHandlerSelectedProduct()",
                    DatabaseMessage = "¡Error! Problema a seleccionar la cuenta relacionada."
                });
                ShowMessageInApp("Problema a seleccionar la cuenta relacionada.");
            }
        }

        private async Task ManageAccountsProduct(Product product)
        {
            if (product == null) return;

            List<AppAccountType> accountsAssociated;

            // Only product ids 3 and 4 have balances; any other product leaves Balance and
            // DateQuery unset on every account.
            switch (product.Id)
            {
                case 3:
                    var accountsAssociatedToUserProduct = UtilitiesCachedData.GetAccountsAssociatedToUserProduct();

                    // Cached accounts take precedence; the external lookup is awaited only when
                    // the cache returns null.
                    accountsAssociated = accountsAssociatedToUserProduct ?? await GetAccountAssociatedExternal(product.Label, product.Id);
                    break;
                case 4:
                    var accountsAssociatedToUserProductCredit = UtilitiesCachedData.GetAccountsAssociatedToUserProductCredit();

                    accountsAssociated = accountsAssociatedToUserProductCredit ?? await GetAccountAssociatedExternalCredit(product.Label, product.Id);
                    break;
                default:
                    accountsAssociated = null;
                    break;
            }

            if (accountsAssociated == null) return;

            foreach (var accountTypeWithBalance in AccountsWithBalance)
            {
                foreach (var accountAssociated in accountsAssociated)
                {
                    // Matches by account type id, so every associated account with the same id
                    // overwrites the balance of that entry and the last one wins.
                    if (accountTypeWithBalance.AccountType != accountAssociated.Id) continue;

                    // Parsed and formatted with a fixed en-US culture and "C0", so the shown
                    // balance is a dollar-sign currency string with no decimals whatever the
                    // device culture; for example 1234.56 becomes "$1,235". The null-conditional
                    // ToString yields null for a missing balance, and decimal.Parse then throws,
                    // which the caller's catch turns into the generic selection error message.
                    accountTypeWithBalance.Balance = string.Format(new CultureInfo("en-US"), "{0:C0}", decimal.Parse(accountAssociated.AvailableDalance?.ToString()));
                    // Every matched account receives the same timestamp, that of the last refresh
                    // of associated accounts, not one per account.
                    accountTypeWithBalance.DateQuery = CachedData.LastUpdateAccountsAssociatedWithProduct;
                }
            }
        }

        private Product GetAccountsWithBalanceSelectAndProduct(PopUpListElementsIconDescription popUpListElement)
        {
            var selectedProduct = popUpListElement.ElementoSeleccionado;

            // The product is looked up again by its label, so two products sharing a label resolve
            // to the first one returned.
            var product = App.BDSQLite.SelectProductsFromAnOwner()?.FirstOrDefault(p => p.Label == selectedProduct.DescriptionElement);

            if (product == null)
            {
                ShowMessageInApp("No se encontraron cuentas relacionadas al producto, " + selectedProduct.DescriptionElement);
                return null;
            }

            SelectedProduct = selectedProduct.DescriptionElement;
            ImgSelectedProduct = selectedProduct.ImgElement;
            // The product label and image are updated before the account types are loaded, so they
            // stay set even when no account types are found and null is returned.
            ParamsSelectProduct?.ActionActionalSelectProduct?.Invoke(product, selectedProduct);

            #region ---- Cleaning Account Data----

            // Resets the account placeholder and image so no account from the previous product
            // stays displayed.
            SelectedAccount = "Indica la cuenta";
            ImgSelectedAccount = ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_action_card.png", typeof(Resources.Img.ImageResources).GetTypeInfo().Assembly);

            #endregion Cleaning Account Data

            _accountsTypeByProductSelected = new List<AccountType>();

            // The accounts depend on both the product and CachedData.OptionSelected, so the same
            // product can yield different accounts under another option.
            _accountsTypeByProductSelected =
                App.BDSQLite.SelectAccountsTypesByProductAndService(Convert.ToInt32(product.Id),
                    CachedData.OptionSelected);

            if (_accountsTypeByProductSelected == null || _accountsTypeByProductSelected.Count <= 0)
            {
                ShowMessageInApp("No se encontraron cuentas relacionadas al producto, " + SelectedProduct);
                return null;
            }
            return product;
        }

        #endregion ---- ** ACTIONS SELECTED PRODUCT ** ----

        #region ---- ** ACTIONS SELECTED ACCOUNT ** ----
        /// <summary>
        /// Action Selector Account Type Doubt
        /// </summary>
        protected async Task ActionEvent_SelectedAccount()
        {
            // Relies on SelectedProduct still holding the exact placeholder text set in
            // InitBaseProduct; changing either string alone breaks this check.
            if (SelectedProduct.Equals("Indica el producto"))
            {
                ShowMessageInApp("Es necesario seleccionar el producto origen");
                return;
            }

            if (_accountsTypeByProductSelected == null || _accountsTypeByProductSelected.Count <= 0)
            {
                ShowMessageInApp("No se encontraron cuentas relacionadas al producto, " + SelectedProduct);
                return;
            }

            List<ItemIconDescriptionEnchanced> listElementPopUp = new List<ItemIconDescriptionEnchanced>();
            // AccountsWithBalance is only built in the product handler; the check above keeps this
            // loop from running before a product with account types has been chosen.
            foreach (var accountWithBalance in AccountsWithBalance)
            {
                byte[] iconImage = accountWithBalance.Icon;
                ItemIconDescriptionEnchanced elementPopUp = new ItemIconDescriptionEnchanced()
                {
                    UpperDescriptionElement = accountWithBalance.Label,
                    MiddleDescriptionElement = accountWithBalance.Balance,
                    BottomDescriptionElement = accountWithBalance.DateQuery,
                    ImgElement = TasksGeneral.ConvertByteArrayToImageSource(iconImage)
                };
                listElementPopUp.Add(elementPopUp);
            }

            await InvokePopUpListElement(listElementPopUp, PagePopUpListElement_EventHandlerSelectedAccount, "Selecciona cuenta origen");
        }

        /// <summary>
        /// Handles the selection of an account in the popup list.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void PagePopUpListElement_EventHandlerSelectedAccount(object sender, EventArgs e)
        {
            var popUpListElement = (PopUpListElementsIconDescriptionEnchanced)sender;

            var selectedAccountPopup = popUpListElement.ElementoSeleccionado;

            // First throws if no account type has the tapped label; labels are expected to be
            // unique per product.
            var accountSelected = _accountsTypeByProductSelected.First(a => a.Label == selectedAccountPopup.UpperDescriptionElement);

            SelectedAccountType = new Item
            {
                Name = accountSelected.Label,
                NameShow = SelectedProduct,
                Id = Convert.ToInt32(accountSelected.ProductAccountId)
            };

            SelectedAccount = accountSelected.Label;
            ImgSelectedAccount = selectedAccountPopup.ImgElement;

            //Avisar que el tipo de cuenta seleccionado ha sido cambiado.
            var accountType = _accountsTypeByProductSelected?.Find(a => a.Label == selectedAccountPopup?.UpperDescriptionElement);

            if (accountType == null) return;

            ParamsSelectProduct?.ActionActionalSelectAccount?.Invoke(accountType, selectedAccountPopup);
        }
        #endregion ---- ** ACTIONS SELECTED ACCOUNT ** ----

        #region ---- ** POPUP LIST ELEMENTS ** ----
        /// <summary>
        /// Muestra un popup con la lista de elementos con icono y descripción.
        /// </summary>
        /// <param name="listElementPopUp">The list of elements to show.</param>
        /// <param name="EventHandlerSelectedElement">The handler invoked when an element is selected.</param>
        /// <param name="title">The title of the popup.</param>
        protected async Task InvokePopUpListElement(List<ItemIconDescription> listElementPopUp, EventHandler EventHandlerSelectedElement, string title)
        {
            var pagePopUpListElement = new PopUpListElementsIconDescription(listElementPopUp, title);

            pagePopUpListElement.Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Bottom,
                PositionOut = MoveAnimationOptions.Center,
                EasingIn = Easing.BounceIn,
                EasingOut = Easing.CubicOut
            };
            // Tapping outside the popup closes it without raising the selection event, leaving the
            // previous selection unchanged.
            pagePopUpListElement.CloseWhenBackgroundIsClicked = true;
            // The handler is attached to a fresh popup page on every call, so handlers do not pile
            // up on one instance.
            pagePopUpListElement.EventHandlerElementoSeleccionado += EventHandlerSelectedElement;

            await PopupNavigation.Instance.PushAsync(pagePopUpListElement);
        }

        /// <summary>
        /// Muestra un popup con la lista de elementos con icono y descripción extendida.
        /// </summary>
        /// <param name="listElementPopUp">The list of elements to show.</param>
        /// <param name="EventHandlerSelectedElement">The handler invoked when an element is selected.</param>
        /// <param name="title">The title of the popup.</param>
        protected async Task InvokePopUpListElement(List<ItemIconDescriptionEnchanced> listElementPopUp, EventHandler EventHandlerSelectedElement, string title)
        {
            var pagePopUpListElement = new PopUpListElementsIconDescriptionEnchanced(listElementPopUp, title);

            pagePopUpListElement.Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Bottom,
                PositionOut = MoveAnimationOptions.Center,
                EasingIn = Easing.BounceIn,
                EasingOut = Easing.CubicOut
            };
            pagePopUpListElement.CloseWhenBackgroundIsClicked = true;
            pagePopUpListElement.EventHandlerElementoSeleccionado += EventHandlerSelectedElement;

            await PopupNavigation.Instance.PushAsync(pagePopUpListElement);
        }
        #endregion ---- ** POPUP LIST ELEMENTS ** ----
    }
}
