/*
 * Turns a PIN typed on a four-digit masked popup into an encrypted PIN block for card management
 * screens. OpenMiniKeyboardCommand opens the popup for a given TypePin. The popup's validator
 * checks the entry against the other PIN already stored in CardPin, and on success SetPin writes
 * the text into the matching CardPin field. GetWorkingPin, available to derived classes, uses
 * values kept in Preferences to decide whether to fetch fresh keys, then builds the block with
 * App.CardNumber.
 */
using BilleteraMovil.Enumerators;
using BilleteraMovil.Helpers.Utilities.Cache;
using BilleteraMovil.Helpers.Utilities.CoreWallet;
using BilleteraMovil.Models.Core;
using Telnotor.AppMovil.CoreWallet.Controls.CustomControls.CustomPin;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using static BilleteraMovil.ViewModels.BaseViewModel;

namespace BilleteraMovil.ViewModels._2_HomeNavigation.Product.ManageCard
{
    public class BaseCardViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing store for CardPin, created in the constructor; SetPin and ValidateIsPin
        /// dereference it, so it must never be set to null.
        /// </summary>
        private ManageCardPin _cardPin { get; set; }

        public ManageCardPin CardPin
        {
            get => _cardPin;
            set
            {
                _cardPin = value;
                OnPropertyChanged("CardPin");
            }
        }

        public ICommand SendPinCommand { get; set; }
        public ICommand OpenMiniKeyboardCommand { get; set; }

        /// <summary>
        /// Picks a key source in priority order. With no stored KEK, both keys are fetched. With a
        /// missing KWP, or a use counter equal to exactly 50, KWP is refreshed with the stored KEK.
        /// With KWP_OF_KEK equal to exactly 10, both keys are refreshed. Only the first matching
        /// branch runs, and a counter of 51 does not match the second one.
        /// </summary>
        protected async Task<string> GetWorkingPin(string pin)
        {
            var keyKEK = new Dictionary<string, object>();
            var llavesDic = new Dictionary<string, object>();

            // Si no tiene llave maestra
            if (string.IsNullOrEmpty(Preferences.Get("KEK", "")))
            {
                llavesDic = await UtilitiesCoreWallet.GetOrRefreshBothKeys(keyKEK,false);
            }
            // validación para refrescar llaves
            else if (string.IsNullOrEmpty(Preferences.Get("KWP", "")) || 
                Preferences.Get("KWP_Uses", 0) == 50)
            {
                llavesDic = await UtilitiesCoreWallet.GetOrRefreshKWP(TasksDynamicKeys.GetKeyKEK(Preferences.Get("KEK", "")));
            }
            // si ya cumple los 10 días de la llave, actualiza los valores
            else if (Preferences.Get("KWP_OF_KEK", 0) == 10)
            {
                llavesDic = await UtilitiesCoreWallet.GetOrRefreshBothKeys(keyKEK,true);
            }

            // Actualizo fecha de kwp con kek nuevo. 
            TimeSpan ts = DateTime.Now - Preferences.Get("KWP_USED_DATE", DateTime.Now);
            // This check runs apart from the branches above, so it can fetch keys a second time in
            // the same call, and its dictionary replaces theirs. With no stored date the default
            // is now, giving 0 days; a date stored 30 hours ago gives 1 day and forces a refresh,
            // while 23 hours gives 0.
            if (ts.Days >= 1)
            {
                llavesDic = await UtilitiesCoreWallet.GetOrRefreshBothKeys(keyKEK,false);
            }

            // Keys returned by any refresh above are used directly; otherwise the stored KWP is
            // decoded with the stored KEK.
            byte[] kwp;
            // si se generaron nuevas llaves las tomo del dicionario
            if (llavesDic.ContainsKey("KWP"))
            {
                kwp = (byte[])llavesDic["KWP"];
            }
            // si no se genero la llave, traigo las llaves guardadas en el app
            // desencripto con el kek.
            else
            {
                keyKEK = TasksDynamicKeys.GetKeyKEK(Preferences.Get("KEK", ""));
                var llaveKWP = TasksDynamicKeys.GetJobKey(Preferences.Get("KWP", ""), (byte[])keyKEK["KEK"]);
                kwp = (byte[])llaveKWP["KWP"];
            }

            return TasksDynamicKeys.GetWorkingPINBLOCK(pin, App.CardNumber, kwp);
        }

        private async Task OpenPinPopup(TypePin typePin)
        {
            await PopupNavigation.Instance.PushAsync(new CustomPinPopup
                {
                    PinLength = 4,
                    SuccessCommand = new Command<IList<char>>(enteredPin => SetPin(typePin, enteredPin)),
                    ErrorCommand = GetCommandError(typePin),
                    Validator = pin => ValidateIsPin(pin, typePin),
                    IsMaskedPin = true,
                    BarPopupBackgroundColor = Color.FromHex("#FF6600"),
                    BarPopupTextColor = Color.White,
                    TitlePin = "Ingresar clave"
                });
        }

        private ICommand GetCommandError(TypePin typePin)
        {
            // Only Pin and PinConfirm get a mismatch message; CurrentPin gets a null error
            // command.
            if (typePin == TypePin.Pin || typePin == TypePin.PinConfirm)
            {
                return new Command(() => ShowMessageInApp("Las claves deben coincidir.", TypesMessage.Error, "Error"));
            }

            return null;
        }


        /// <summary>
        /// Stores the raw characters in EnteredPin, then copies EnteredPinText into the CardPin
        /// field named by typePin; any other TypePin value leaves CardPin unchanged.
        /// </summary>
        private void SetPin(TypePin typePin, IList<char> enteredPin)
        {
            EnteredPin = enteredPin;

            switch (typePin)
            {
                case TypePin.Pin:
                    CardPin.Pin = EnteredPinText;
                    break;
                case TypePin.CurrentPin:
                    CardPin.CurrentPin = EnteredPinText;
                    break;
                case TypePin.PinConfirm:
                    CardPin.PinConfirm = EnteredPinText;
                    break;
            }
        }

        /// <summary>
        /// Joins the characters into a string and compares it with the other field. A new PIN
        /// passes while no confirmation exists yet, or when it equals the confirmation; a
        /// confirmation must equal the stored PIN. With Pin "1234", a confirmation "1243" fails,
        /// and CurrentPin always passes.
        /// </summary>
        private bool ValidateIsPin(IList<char> pin, TypePin typePin)
        {
            var pinText = string.Empty;
            pin.ToList().ForEach(s => pinText += s.ToString());

            switch (typePin)
            {
                case TypePin.Pin:
                    return string.IsNullOrEmpty(CardPin.PinConfirm) || pinText == CardPin.PinConfirm;
                case TypePin.PinConfirm:
                    return  pinText == CardPin.Pin;
            }
            return true;
        }

        public BaseCardViewModel()
        {
            CardPin = new ManageCardPin();

            // The command parameter selects which CardPin field the popup fills.
            OpenMiniKeyboardCommand = new Command<TypePin>(async (typePin) => await OpenPinPopup(typePin));
        }
    }
}
