using BilleteraMovil.ViewModels;

namespace BilleteraMovil.Models.Core
{
    /// <summary>
    /// Claves de la tarjeta digitadas por el usuario; las entradas de la página las muestran al cambiar.
    /// </summary>
    public class ManageCardPin : ExtendedBindableObject
    {
        private string pin, pinConfirm, currentPin;

        public string Pin { get => pin; set => SetProperty(ref pin, value); }
        public string PinConfirm { get => pinConfirm; set => SetProperty(ref pinConfirm, value); }
        public string CurrentPin { get => currentPin; set => SetProperty(ref currentPin, value); }
    }
}
