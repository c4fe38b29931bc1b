using System;
using Telnotor.AppMovil.CoreWallet.Models.Services.Configuration;

namespace BilleteraMovil.Models.User
{
    /// <summary>
    /// Datos que el usuario da para validar su identidad y enrolar el dispositivo.
    /// </summary>
    public class UserDataCredito : IDataServices
    {
        public string ExpeditionDate { get; set; }
        public string PhoneNumber { get; set; }
        public string Email { get; set; }
        public string CodeOTP { get; set; }
        public string UserValidationCode { get; set; }
        public string OwnerUserOwnerDevice { get; set; }
        public bool AcceptTermsAndConditions { get; set; }
        public DateTime EnrolledDate { get; set; }
    }
}
