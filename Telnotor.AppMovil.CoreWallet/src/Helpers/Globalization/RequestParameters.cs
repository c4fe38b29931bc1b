/*
 * Chooses the authentication settings for a call to a given service and keeps the request body
 * with them. SetConfigurationParameters first stores the JSON text, then a switch on ServiceType
 * sets AuthenticationRequired and AuthenticationType together. The three properties stay public
 * and settable, so they can also be set directly without this method.
 */
using Newtonsoft.Json;
namespace Telnotor.AppMovil.CoreWallet.Helpers.Globalization
{
    public class RequestParameters
    {
        public bool AuthenticationRequired { get; set; }

        public AuthType AuthenticationType { get; set; }

        public string JsonData { get; set; }


        /// <summary>
        /// The settings depend only on serviceType, and jsonData only fills JsonData. Example:
        /// (ServiceType.PurchaseWithToken, "{...}") gives JsonData "{...}", AuthenticationRequired
        /// true and AuthenticationType TokenJWTFinancial.
        /// </summary>
        public void SetConfigurationParameters(ServiceType serviceType, string jsonData = null)
        {
            // Null and empty both become "", so JsonData is never null after this call.
            JsonData = string.IsNullOrEmpty(jsonData) ? "" : jsonData;
            switch (serviceType)
            {
                case ServiceType.Auth:
                    AuthenticationRequired = true;
                    AuthenticationType = AuthType.JWT;
                    break;

                case ServiceType.AuthIssuer:
                    AuthenticationRequired = true;
                    AuthenticationType = AuthType.TokenJWT;
                    break;

                case ServiceType.UserProfile:
                    AuthenticationRequired = true;
                    AuthenticationType = AuthType.TokenJWT;
                    break;

                case ServiceType.Terms:
                    AuthenticationRequired = true;
                    AuthenticationType = AuthType.TokenJWT;
                    break;

                case ServiceType.DefaultObject:
                    AuthenticationRequired = true;
                    AuthenticationType = AuthType.TokenJWT;
                    break;

                case ServiceType.PurchaseWithToken:
                    AuthenticationRequired = true;
                    AuthenticationType = AuthType.TokenJWTFinancial;
                    break;

                // Purchase, Withdrawal, TransactionsDaily and Refund change neither flag, and
                // neither does any ServiceType without a case. A new instance keeps false and the
                // default AuthType, and a reused one keeps whatever the last call set.
                case ServiceType.Purchase:
                    break;

                case ServiceType.Withdrawal:
                    break;

                case ServiceType.TransactionsDaily:
                    break;

                case ServiceType.Refund:
                    break;

                // These cases turn authentication off yet still set the type to JWT, so
                // AuthenticationType alone does not show whether a token is needed; check
                // AuthenticationRequired as well.
                case ServiceType.GenerateToken:
                    AuthenticationRequired = false;
                    AuthenticationType = AuthType.JWT;
                    break;

                case ServiceType.PostProfile:
                    AuthenticationRequired = false;
                    AuthenticationType = AuthType.JWT;
                    break;

                case ServiceType.GetProfile:
                    AuthenticationRequired = false;
                    AuthenticationType = AuthType.JWT;
                    break;

                case ServiceType.GetAutheticationUser:
                    AuthenticationRequired = true;
                    AuthenticationType = AuthType.JWTAuthenticationUser;
                    break;
                case ServiceType.AddAccount:
                    AuthenticationRequired = false;
                    AuthenticationType = AuthType.JWT;
                    break;

                // Stacked labels share one body, so adding a ServiceType to a group gives it
                // exactly that pair of settings.
                case ServiceType.AutenticarUsuario:
                case ServiceType.UsuarioVerifyV2:
                    AuthenticationRequired = true;
                    AuthenticationType = AuthType.JWTAuthenticationUser;
                    break;

                case ServiceType.GenerarToken:
                case ServiceType.CoreWallet:
                case ServiceType.BlockCard:
                    AuthenticationRequired = true;
                    AuthenticationType = AuthType.TokenJWTFinancial;
                    break;

                case ServiceType.ValidateResponseService:
                case ServiceType.PostRegisterTermsAndConditions:
                    AuthenticationRequired = false;
                    AuthenticationType = AuthType.JWT;
                    break;
            }
        }
    }
}
