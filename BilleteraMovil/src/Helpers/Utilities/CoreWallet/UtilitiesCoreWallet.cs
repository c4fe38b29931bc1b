/*
 * Builds and sends the wallet app's requests to its back-end web services and turns the answers
 * into app objects or AppNotificationException errors. Private builder methods fill a Transaction
 * with the codes and configuration values of one operation, most of them starting from the common
 * fields of GetGeneralDataTransaction. Public async methods check the network, set Resource and
 * TransactionName on a DataServiceSettings, serialize the builder's output, call HttpResponse with
 * NumberOfRetries, and read ResponseCode, AdditionalData or AdditionalRspData. Input comes from
 * App.ConfigurationParameters, the cached authenticated profile and local SQLite tables. The sync
 * and dynamic-key flows also keep dates, counters and key text in Xamarin.Essentials preferences
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using BilleteraMovil.Enumerators;
using BilleteraMovil.Helpers.Extension;
using BilleteraMovil.Helpers.Utilities.Cache;
using BilleteraMovil.Models.BindingObject;
using BilleteraMovil.Models.Core;
using BilleteraMovil.Models.Core.User;
using BilleteraMovil.Models.Services;
using BilleteraMovil.Models.User;
using BilleteraMovil.Resources;
using BilleteraMovil.ViewModels;
using Telnotor.AppMovil.CoreWallet.Controls.PopUp;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Models.DataServices;
using Telnotor.AppMovil.CoreWallet.Models.General;
using Telnotor.AppMovil.CoreWallet.Models.Services.Configuration;
using Telnotor.AppMovil.CoreWallet.Services.WebServices;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.DeviceInfo;
using static BilleteraMovil.Enumerators.MessageCodeSolvitor;
using static BilleteraMovil.Resources.AppGlobalConst;
using static Telnotor.AppMovil.CoreWallet.Helpers.Globalization.TaskNewtonsoft;
using static Telnotor.AppMovil.CoreWallet.Helpers.Globalization.TasksGeneral;
using static Telnotor.AppMovil.CoreWallet.Services.WebServices.TelnotorHttpClient;
namespace BilleteraMovil.Helpers.Utilities.CoreWallet
{
    /// <summary>
    /// Holds no instance state; its only fields are the fixed environment value and the retry
    /// count. Most public methods follow one sequence: await App.ValidateAccesNetworkState, wrap
    /// App.ConfigurationParameters in a new DataServiceSettings, write Resource and
    /// TransactionName, attach the request object to DataServices, and call HttpResponse. Resource
    /// and TransactionName are written again by every request method, so each method must set its
    /// own values before it sends and cannot count on what an earlier call left on the
    /// configuration object.
    /// </summary>
    public static class UtilitiesCoreWallet
    {
        #region Config entorno

        /// <summary>
        /// Fixed environment value that can be handed to GetConfigurationParameters. As a static
        /// readonly field it is set once by its initializer and cannot be reassigned at run time,
        /// so switching environment means changing this line.
        /// </summary>
        internal static readonly TypeEnvironment environment = TypeEnvironment.Production;

        /// <summary>
        /// Environments that GetConfigurationParameters knows how to build. Each member maps to one
        /// private GetSettings method; any value outside these four members makes that switch throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public enum TypeEnvironment
        {
            Developing,
            QA,
            Production,
            QAExclusive
        }

        #endregion

        /// <summary>
        /// Retry count passed to every direct HttpResponse and HttpResponseSync call in this class.
        /// How retries are spaced, and which failures are retried, is decided inside those helpers,
        /// not here.
        /// </summary>
        public const int NumberOfRetries = 2;

        #region LLenado de datos generales para cada transacción

        /// <summary>
        /// Creates a Transaction with the fields shared by most requests; the builders below call
        /// it first and then overwrite or add their own codes. SettlementDate is local month and
        /// day as four digits (MMdd), and TransmissionDateTime adds hours, minutes and seconds in
        /// 24-hour form (MMddHHmmss). TransactionId is a new GUID in "N" format, 32 hex digits
        /// without hyphens, so no two calls share it.
        /// </summary>
        private static Transaction GetGeneralDataTransaction()
        {
            // First row of the local Device table, or null when the table read returns null or
            // holds no rows; only its Id is used, to fill TerminalId.
            Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table.Device objDevice = App.BDSQLite.GetTableInfo<Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table.Device>()?.FirstOrDefault();
            
            // Profile-based fields fall back when the cached profile or the value is missing:
            // DocumentNum becomes "00000000" (a single "0" left-padded to eight) and
            // AcronymDocumentType becomes "N/A". TerminalId left-pads the device Id to eight
            // characters, so "1234" becomes "00001234"; an Id of eight or more characters is kept
            // as it is. The profile getter is called again for each test instead of being stored
            // once.
            return new Transaction
            {
                SequenceNum = GetUnixEpoch(),
                SettlementDate = DateTime.Now.ToString("MMdd"),
                TransactionId = Guid.NewGuid().ToString("N"),
                TransmissionDateTime = DateTime.Now.ToString("MMddHHmmss"),
                DocumentNum = UtilitiesCachedData.GetAuthenticatedUserProfile() != null ?
                    !string.IsNullOrEmpty(UtilitiesCachedData.GetAuthenticatedUserProfile().DocumentNumber) ? UtilitiesCachedData.GetAuthenticatedUserProfile().DocumentNumber : "0".PadLeft(8, '0') : "0".PadLeft(8, '0'),
                AcronymDocumentType = UtilitiesCachedData.GetAuthenticatedUserProfile() != null ? !string.IsNullOrEmpty(UtilitiesCachedData.GetAuthenticatedUserProfile().AcronymDocumentType) ? UtilitiesCachedData.GetAuthenticatedUserProfile().AcronymDocumentType : "N/A" : "N/A",
                TerminalId = objDevice != null && !string.IsNullOrEmpty(objDevice.Id) ? objDevice.Id.PadLeft(8, '0') : "0".PadLeft(8, '0')
            };
        }

        #endregion

        #region Transaction specific data filling

        /// <summary>
        /// Llenado de parámetros - Valida 
        /// </summary>
        /// <param name="configurationParameters"></param>
        private static Transaction GetParametersTransactionIdentityValidation(ConfigurationParameters configurationParameters)
        {
            // Identity-validation request with extended type 5022; besides the routing fields it
            // carries a name reference in GeneralRef1 and the document issue date in GeneralRef2.
            var dataTransaction = GetGeneralDataTransaction();
            // The profile is null-checked only for the name fields; DocumentType and GeneralRef2
            // further down read the cached profile directly, so a cached authenticated profile is
            // a precondition of this builder and its absence throws NullReferenceException.
            UserProfile UserProfileAuthentication = UtilitiesCachedData.GetAuthenticatedUserProfile();
            if (UserProfileAuthentication != null)
            {
                // Split on single spaces keeps empty entries, so "A  B" with two spaces yields
                // "A", "", "B". Only the first two parts are used; any further given names are
                // dropped.
                string[] FirstNames = UserProfileAuthentication.FirstName?.Split(' ');
                string priorFirstName = string.Empty;
                if (FirstNames != null && FirstNames.Any())
                {
                    // Two or more parts join the first two with a comma, "A B C" giving "A,B"; a
                    // single part gets a trailing comma and space, "A" giving "A, ". An empty
                    // first name splits into one empty part and gives ", ".
                    priorFirstName = FirstNames.Count() > 1 ? FirstNames[0] + "," + FirstNames[1] : FirstNames[0] + ", ";
                }
                string[] LastNames = UserProfileAuthentication.LastName?.Split(' ');
                var priorLastName = string.Empty;
                if (LastNames != null && LastNames.Any())
                {
                    // Same rule for last names: "C D" gives "C,D", "C D E" also gives "C,D", and a
                    // single "C" gives "C, ".
                    priorLastName = LastNames.Count() > 1 ? LastNames[0] + "," + LastNames[1] : LastNames[0] + ", ";
                }
                // The two halves are joined with one more comma, so first names "A B" and last
                // name "C" produce "A,B,C, ". Without a cached profile this assignment is skipped
                // and GeneralRef1 keeps the Transaction default.
                dataTransaction.GeneralRef1 = priorFirstName + "," + priorLastName;
            }
            // InstitutionId is the literal "4" here and in the other identity and OTP builders,
            // whereas the product and payment builders receive it from a local lookup done by
            // their callers.
            dataTransaction.InstitutionId = "4";
            dataTransaction.MessageType = "0600";
            dataTransaction.TransactionType = "91";
            dataTransaction.ExtendedTranType = "5022";
            // The routing fields (owner, acquirer, card acceptor id and location, POS condition
            // code) are copied from the configuration passed in; most builders in this class copy
            // the same set, so a change to one of them usually needs to be made in all of them.
            dataTransaction.OwnerId = configurationParameters.OwnerId;
            dataTransaction.AcquirerId = configurationParameters.AcquirerId;
            dataTransaction.CardAcceptorId = configurationParameters.CardAcceptorId;
            dataTransaction.PosConditionCode = configurationParameters.PosConditionCode;
            dataTransaction.CardAcceptorLocation = configurationParameters.CardAcceptorLocation;
            dataTransaction.DocumentType = UtilitiesCachedData.GetAuthenticatedUserProfile().DocumentType;
            // The document issue date travels in GeneralRef2; a null date is sent as an empty
            // string rather than null.
            dataTransaction.GeneralRef2 = UtilitiesCachedData.GetAuthenticatedUserProfile().DocumentIssueDate ?? "";
            return dataTransaction;
        }

        /// <summary>
        /// Llenado de parámetros - Valida los reintentos por usuario enrolado
        /// </summary>
        /// <param name="configurationParameters"></param>
        private static Transaction GetParametersTransactionIdentityValidationAttempts(ConfigurationParameters configurationParameters)
        {
            // Builds a bare Transaction without the common fields: only the owner id and the
            // profile's document type and number, with no null check on the profile.
            // IdentityValidationAttempts stores it in DataServices but serializes a separate
            // anonymous body, and TraceabilityBanners reuses it the same way.
            var dataTransaction = new Transaction
            {
                OwnerId = configurationParameters.OwnerId,
                DocumentType = UtilitiesCachedData.GetAuthenticatedUserProfile().DocumentType,
                DocumentNumber = UtilitiesCachedData.GetAuthenticatedUserProfile().DocumentNumber
            };
            return dataTransaction;
        }

        /// <summary>
        /// Llenado de parámetros - Valida si el pir empieza por 30
        /// </summary>
        /// <param name="configurationParameters"></param>
        private static Transaction GetParametersTransactionIdentityValidation_OTPTransactionStart(ConfigurationParameters configurationParameters, string userValidationCode)
        {
            // Extended type 5023. The userValidationCode goes into ReceiptNum, the same field
            // whose value IdentityValidation returns; the questionnaire, OTP generation and OTP
            // validation builders use the same placement.
            var dataTransaction = GetGeneralDataTransaction();
            dataTransaction.InstitutionId = "4";
            dataTransaction.MessageType = "0600";
            dataTransaction.TransactionType = "91";
            dataTransaction.ExtendedTranType = "5023";
            dataTransaction.ReceiptNum = userValidationCode;
            dataTransaction.OwnerId = configurationParameters.OwnerId;
            dataTransaction.AcquirerId = configurationParameters.AcquirerId;
            dataTransaction.CardAcceptorId = configurationParameters.CardAcceptorId;
            dataTransaction.PosConditionCode = configurationParameters.PosConditionCode;
            dataTransaction.CardAcceptorLocation = configurationParameters.CardAcceptorLocation;
            dataTransaction.DocumentType = UtilitiesCachedData.GetAuthenticatedUserProfile().DocumentType;
            return dataTransaction;
        }

        /// <summary>
        /// Llenado de parámetros - Trae el questionario de bandido
        /// </summary>
        /// <param name="configurationParameters"></param>
        private static Transaction GetParametersTransactionQuestionnaireRequest(ConfigurationParameters configurationParameters,
            string userValidationCode)
        {
            // Differs from the 5023 builder only in its extended type, 5024; both place
            // userValidationCode in ReceiptNum and read DocumentType from the cached profile.
            var dataTransaction = GetGeneralDataTransaction();
            dataTransaction.InstitutionId = "4";
            dataTransaction.MessageType = "0600";
            dataTransaction.TransactionType = "91";
            dataTransaction.ExtendedTranType = "5024";
            dataTransaction.ReceiptNum = userValidationCode;
            dataTransaction.OwnerId = configurationParameters.OwnerId;
            dataTransaction.AcquirerId = configurationParameters.AcquirerId;
            dataTransaction.CardAcceptorId = configurationParameters.CardAcceptorId;
            dataTransaction.PosConditionCode = configurationParameters.PosConditionCode;
            dataTransaction.CardAcceptorLocation = configurationParameters.CardAcceptorLocation;
            dataTransaction.DocumentType = UtilitiesCachedData.GetAuthenticatedUserProfile().DocumentType;
            return dataTransaction;
        }

        /// <summary>
        /// Llenado de parámetros - Valida el questionario de bandido
        /// </summary>
        /// <param name="configurationParameters"></param>
        private static Transaction GetParametersTransactionQuestionnaireValidation(ConfigurationParameters configurationParameters,
            string userValidationCode, string formData, string ownerUserOwnerDevice, string eMail, string phoneNumber)
        {
            // Extended type 5025. Besides the common routing fields it carries the answered form
            // in FormData, the owner-user-device value, the phone number in GeneralRef1 and the
            // e-mail in GeneralRef2.
            var dataTransaction = GetGeneralDataTransaction();
            dataTransaction.FormData = formData;
            dataTransaction.InstitutionId = "4";
            dataTransaction.MessageType = "0600";
            dataTransaction.TransactionType = "91";
            dataTransaction.ExtendedTranType = "5025";
            dataTransaction.ReceiptNum = userValidationCode;
            dataTransaction.OwnerId = configurationParameters.OwnerId;
            dataTransaction.AcquirerId = configurationParameters.AcquirerId;
            dataTransaction.CardAcceptorId = configurationParameters.CardAcceptorId;
            dataTransaction.PosConditionCode = configurationParameters.PosConditionCode;
            dataTransaction.CardAcceptorLocation = configurationParameters.CardAcceptorLocation;
            dataTransaction.DocumentType = UtilitiesCachedData.GetAuthenticatedUserProfile().DocumentType;
            dataTransaction.OwnerUserOwnerDevice = ownerUserOwnerDevice;
            // The phone is prefixed with "57-", so a number P is sent as "57-P"; a null phone
            // gives just "57-", because string concatenation treats null as empty.
            dataTransaction.GeneralRef1 = "57-" + phoneNumber;
            dataTransaction.GeneralRef2 = eMail;
            return dataTransaction;
        }

        /// <summary>
        /// Llenado de parámetros - Valida la validación de los tokens OTP
        /// </summary>
        /// <param name="configurationParameters"></param>
        /// <param name="otp"></param>
        /// <param name="eMail"></param>
        /// <param name="phoneNumber"></param>
        private static Transaction GetParametersTransactionOTPValidation(ConfigurationParameters configurationParameters,
            string otp, string ownerUserOwnerDevice, string eMail, string phoneNumber, string userValidationCode = null)
        {
            // Extended type 5019: the OTP typed by the user goes in the OTP field, and contact
            // data and the "57-" prefix follow the 5025 builder. userValidationCode defaults to
            // null, in which case ReceiptNum is sent null.
            var dataTransaction = GetGeneralDataTransaction();
            dataTransaction.OTP = otp;
            dataTransaction.InstitutionId = "4";
            dataTransaction.MessageType = "0600";
            dataTransaction.TransactionType = "91";
            dataTransaction.ExtendedTranType = "5019";
            dataTransaction.ReceiptNum = userValidationCode;
            dataTransaction.OwnerId = configurationParameters.OwnerId;
            dataTransaction.AcquirerId = configurationParameters.AcquirerId;
            dataTransaction.CardAcceptorId = configurationParameters.CardAcceptorId;
            dataTransaction.PosConditionCode = configurationParameters.PosConditionCode;
            dataTransaction.CardAcceptorLocation = configurationParameters.CardAcceptorLocation;
            dataTransaction.DocumentType = UtilitiesCachedData.GetAuthenticatedUserProfile().DocumentType;
            dataTransaction.OwnerUserOwnerDevice = ownerUserOwnerDevice;
            dataTransaction.GeneralRef1 = "57-" + phoneNumber;
            dataTransaction.GeneralRef2 = eMail;
            return dataTransaction;
        }

        /// <summary>
        /// Llenado de parámetros - Genera el token en navegación de productos
        /// </summary>
        /// <param name="configurationParameters"></param>
        /// <param name="productAccountId"></param>
        private static Transaction GetParametersTransactionGenerateToken(ConfigurationParameters configurationParameters, string productAccountId)
        {
            // Extended type 2250 for one product account id. Unlike most builders it sets neither
            // InstitutionId nor DocumentType, so both stay at the Transaction defaults, since
            // GetGeneralDataTransaction fills neither.
            var dataTransaction = GetGeneralDataTransaction();
            dataTransaction.MessageType = "0600";
            dataTransaction.TransactionType = "91";
            dataTransaction.ExtendedTranType = "2250";
            dataTransaction.ProductAcctId = productAccountId;
            dataTransaction.OwnerId = configurationParameters.OwnerId;
            dataTransaction.AcquirerId = configurationParameters.AcquirerId;
            dataTransaction.CardAcceptorId = configurationParameters.CardAcceptorId;
            dataTransaction.PosConditionCode = configurationParameters.PosConditionCode;
            dataTransaction.CardAcceptorLocation = configurationParameters.CardAcceptorLocation;

            return dataTransaction;
        }

        /// <summary>
        /// Llenado de parámetros - Genera el token OTP
        /// </summary>
        /// <param name="configurationParameters"></param>
        private static Transaction GetParametersTransactionGenerateTokenOTP(
            ConfigurationParameters configurationParameters, string destinationPhoneNumber = null, string userValidationCode = null)
        {
            // Extended type 5018. InstitutionId, ReceiptNum and NotificationDestiny are set only
            // when a destination phone is given; with a null or empty phone the request carries
            // only the common fields, the routing fields and DocumentType, and userValidationCode
            // is ignored even if passed.
            var dataTransaction = GetGeneralDataTransaction();
            if (!string.IsNullOrEmpty(destinationPhoneNumber))
            {
                dataTransaction.InstitutionId = "4";
                dataTransaction.ReceiptNum = userValidationCode;
                dataTransaction.NotificationDestiny = destinationPhoneNumber;
            }
            dataTransaction.MessageType = "0600";
            dataTransaction.TransactionType = "91";
            dataTransaction.ExtendedTranType = "5018";
            dataTransaction.OwnerId = configurationParameters.OwnerId;
            dataTransaction.AcquirerId = configurationParameters.AcquirerId;
            dataTransaction.CardAcceptorId = configurationParameters.CardAcceptorId;
            dataTransaction.PosConditionCode = configurationParameters.PosConditionCode;
            dataTransaction.CardAcceptorLocation = configurationParameters.CardAcceptorLocation;
            dataTransaction.DocumentType = UtilitiesCachedData.GetAuthenticatedUserProfile().DocumentType;
            return dataTransaction;
        }

        /// <summary>
        /// Datos para consulta de producto asociado al usuario
        /// </summary>
        /// <param name="configurationParameters"></param>
        /// <param name="institutionId"></param>
        /// <returns></returns>
        private static Transaction GetParametersTransactionQueryUserProduct(ConfigurationParameters configurationParameters, string institutionId)
        {
            // Extended type 5021 for a product query; the institution id is not looked up here but
            // passed in by GetUserProductInfo, which resolves it from the product's authorizer.
            var dataTransaction = GetGeneralDataTransaction();
            dataTransaction.MessageType = "0600";
            dataTransaction.TransactionType = "91";
            dataTransaction.ExtendedTranType = "5021";
            dataTransaction.InstitutionId = institutionId;
            // OwnerId is fixed to "SOLVITOR" here and in the next two builders, instead of being
            // read from the configuration.
            dataTransaction.OwnerId = "SOLVITOR";
            dataTransaction.AcquirerId = configurationParameters.AcquirerId;
            dataTransaction.CardAcceptorId = configurationParameters.CardAcceptorId;
            dataTransaction.PosConditionCode = configurationParameters.PosConditionCode;
            dataTransaction.CardAcceptorLocation = configurationParameters.CardAcceptorLocation;
            return dataTransaction;
        }

        /// <summary>
        /// Datos para consulta de productos reasociados al usuario a partir del mismo producto
        /// </summary>
        /// <param name="configurationParameters"></param>
        /// <param name="institutionId"></param>
        /// <returns></returns>
        private static Transaction GetParametersTransactionAccountsAssociatedToUserProduct(
            ConfigurationParameters configurationParameters, string institutionId)
        {
            // Sets no ExtendedTranType; the request is told apart by message type 0200 and
            // transaction type 39, with FromAcctType fixed to "00" and the institution passed in
            // by the caller.
            var dataTransaction = GetGeneralDataTransaction();
            dataTransaction.FromAcctType = "00";
            dataTransaction.MessageType = "0200";
            dataTransaction.TransactionType = "39";
            dataTransaction.InstitutionId = institutionId;
            dataTransaction.OwnerId = "SOLVITOR";
            dataTransaction.AcquirerId = configurationParameters.AcquirerId;
            dataTransaction.CardAcceptorId = configurationParameters.CardAcceptorId;
            dataTransaction.PosConditionCode = configurationParameters.PosConditionCode;
            dataTransaction.CardAcceptorLocation = configurationParameters.CardAcceptorLocation;
            return dataTransaction;
        }

        /// <summary>
        /// Datos para consulta de movimientos asociados a la cuenta de usuario
        /// </summary>
        /// <param name="configurationParameters"></param>
        /// <param name="institutionId"></param>
        /// <returns></returns>
        private static Transaction GetParametersTransactionMovementsAssociatedToUserAccount(ConfigurationParameters configurationParameters,
            string institutionId, string IdAccount)
        {
            // Transaction type 38, with the caller's account id sent in FromAcctType rather than
            // in an account-id field.
            var dataTransaction = GetGeneralDataTransaction();
            dataTransaction.MessageType = "200";
            dataTransaction.TransactionType = "38";
            dataTransaction.FromAcctType = IdAccount;
            dataTransaction.InstitutionId = institutionId;
            dataTransaction.OwnerId = "SOLVITOR";
            dataTransaction.AcquirerId = configurationParameters.AcquirerId;
            dataTransaction.CardAcceptorId = configurationParameters.CardAcceptorId;
            dataTransaction.PosConditionCode = configurationParameters.PosConditionCode;
            dataTransaction.CardAcceptorLocation = configurationParameters.CardAcceptorLocation;
            // GeneralRef1 holds a fixed, pipe-separated list of fifteen column names sent with
            // every movements request; the response's AdditionalData is what
            // GetMovementsAssociatedToUserAccount hands to the movement parser.
            dataTransaction.GeneralRef1 = "SEQ_NR|DATE_TIME|NAME_LOCATION|TRAN_TYPE|TERM_ID|EXT_TRAN_TYPE|TRAN_DESC|FROM_ACC|TO_ACC|TRAN_AMOUNT|ACC_ID1|ACC_ID2|AUTH_ID|CURR_CODE|SURCHARGE";
            return dataTransaction;
        }

        /// <summary>
        /// Llenado de parámetros - Recarga telefónica con token
        /// </summary>
        /// <param name="configurationParameters"></param>
        /// <param name="transactionalRequestPhoneRecharge"></param>
        /// <param name="institutionId"></param>
        private static Transaction GetParametersTransactionPhoneRechargeWithToken(
            ConfigurationParameters configurationParameters, PhoneRecharge transactionalRequestPhoneRecharge, string institutionId)
        {
            // The recharge request uses a fixed CardAcceptorId literal instead of the configured
            // value; the invoice builders do the same with a different literal.
            var dataTransaction = GetGeneralDataTransaction();
            dataTransaction.CardAcceptorId = "000000021020016";
            dataTransaction.MessageType = "0200";
            dataTransaction.TransactionType = "00";
            dataTransaction.ExtendedTranType = "9570";
            dataTransaction.InstitutionId = institutionId;
            dataTransaction.OwnerId = configurationParameters.OwnerId;
            dataTransaction.AcquirerId = configurationParameters.AcquirerId;
            // The OTP token from the recharge request is sent in Token, not in the OTP field used
            // by the identity and card builders; the phone number being recharged goes in
            // GeneralRef1.
            dataTransaction.Token = transactionalRequestPhoneRecharge.TokenOTP;
            dataTransaction.CurrencyCode = configurationParameters.CurrencyCode;
            dataTransaction.GeneralRef1 = transactionalRequestPhoneRecharge.PhoneNumber;
            dataTransaction.PosConditionCode = configurationParameters.PosConditionCode;
            dataTransaction.CardAcceptorLocation = configurationParameters.CardAcceptorLocation;
            // Payee is right-padded with spaces to 25 characters, so a 10-character name gets 15
            // trailing spaces; a longer name is kept whole, and a null ServiceProvider throws
            // NullReferenceException.
            dataTransaction.Payee = transactionalRequestPhoneRecharge.ServiceProvider.PadRight(25, ' ');
            // The amount text is left-padded to 10 characters and then two zeros are appended:
            // 5000 becomes "0000005000" and then "000000500000". Text already 10 or more
            // characters long is not left-padded, and the right pad then only fills up to 12
            // characters in total.
            dataTransaction.AmountTran = transactionalRequestPhoneRecharge.AmountRecharge.ToString().PadLeft(10, '0').PadRight(12, '0');
            return dataTransaction;
        }

        /// <summary>
        /// Llenado de parámetros - Registrar celular o cuenta con token
        /// </summary>
        /// <param name="configurationParameters"></param>
        /// <param name="accountRegistration"></param>
        private static Transaction GetParametersTransactionAccountRegistrationWithToken(
            ConfigurationParameters configurationParameters, AccountRegistration accountRegistration)
        {
            var dataTransaction = GetGeneralDataTransaction();
            dataTransaction.MessageType = "0600";
            dataTransaction.TransactionType = "91";
            dataTransaction.ExtendedTranType = "5012";
            // Extended type 5012. The new account's number goes in FromAcctId and its nickname in
            // GeneralRef3; the owner's document number and acronym go in GeneralRef2 and
            // GeneralRef1, so IdentificationDocument must not be null.
            dataTransaction.Token = accountRegistration.TokenOTP;
            dataTransaction.OwnerId = configurationParameters.OwnerId;
            dataTransaction.GeneralRef3 = accountRegistration.Nickname;
            dataTransaction.FromAcctId = accountRegistration.AccountNumber;
            dataTransaction.AcquirerId = configurationParameters.AcquirerId;
            dataTransaction.CardAcceptorId = configurationParameters.CardAcceptorId;
            dataTransaction.PosConditionCode = configurationParameters.PosConditionCode;
            dataTransaction.CardAcceptorLocation = configurationParameters.CardAcceptorLocation;
            dataTransaction.GeneralRef2 = accountRegistration.IdentificationDocument.DocumentNumber;
            dataTransaction.GeneralRef1 = accountRegistration.IdentificationDocument.AcronymDocumentType;
            return dataTransaction;
        }

        /// <summary>
        /// Llenado de parámetros - Transferencia entre cuentas registradas con token
        /// </summary>
        /// <param name="configurationParameters"></param>
        /// <param name="transferBetweenAccounts"></param>
        private static Transaction GetParametersTransactionTransfersBetweenRegisteredAccountWithToken(
            ConfigurationParameters configurationParameters, TransferBetweenAccounts transferBetweenAccounts)
        {
            var dataTransaction = GetGeneralDataTransaction();
            dataTransaction.MessageType = "0200";
            dataTransaction.TransactionType = "40";
            dataTransaction.ExtendedTranType = "9568";
            dataTransaction.Token = transferBetweenAccounts.TokenOTP;
            dataTransaction.OwnerId = configurationParameters.OwnerId;
            dataTransaction.AcquirerId = configurationParameters.AcquirerId;
            dataTransaction.CurrencyCode = configurationParameters.CurrencyCode;
            dataTransaction.CardAcceptorId = configurationParameters.CardAcceptorId;
            dataTransaction.PosConditionCode = configurationParameters.PosConditionCode;
            dataTransaction.CardAcceptorLocation = configurationParameters.CardAcceptorLocation;
            // The destination account id is turned into text with ToString, while the
            // destination's product account id is copied as given.
            dataTransaction.ToAcctId = transferBetweenAccounts.IdSelectedAccountDestinations.ToString();
            dataTransaction.ToProductAcctId = transferBetweenAccounts.ToProductAcctIdSelectedAccountDestinations;
            // Same two-step padding as recharges: 123 gives "0000000123" and then "000000012300".
            dataTransaction.AmountTran = transferBetweenAccounts.AmountTransfer.ToString().PadLeft(10, '0').PadRight(12, '0');
            return dataTransaction;
        }

        /// <summary>
        /// Llenado de parámetros - Consultar factura por referencia
        /// </summary>
        /// <param name="configurationParameters"></param>
        /// <param name="institutionId"></param>
        /// <param name="invoice"></param>
        private static Transaction GetParametersTransactionPaymentReference(
            ConfigurationParameters configurationParameters, string institutionId, Invoice invoice)
        {
            // Invoice lookup: transaction type 32 with extended type 9002, the invoice reference
            // in GeneralRef1, the provider name padded to 25 characters, and a fixed
            // CardAcceptorId literal shared with the payment and receipt builders.
            var dataTransaction = GetGeneralDataTransaction();
            dataTransaction.MessageType = "0200";
            dataTransaction.TransactionType = "32";
            dataTransaction.ExtendedTranType = "9002";
            dataTransaction.InstitutionId = institutionId;
            dataTransaction.GeneralRef1 = invoice.ReferenceNumber;
            dataTransaction.OwnerId = configurationParameters.OwnerId;
            dataTransaction.AcquirerId = configurationParameters.AcquirerId;
            dataTransaction.Payee = invoice.ServiceProvider.PadRight(25, ' ');
            dataTransaction.CardAcceptorId = "000000021020017";
            dataTransaction.PosConditionCode = configurationParameters.PosConditionCode;
            dataTransaction.CardAcceptorLocation = configurationParameters.CardAcceptorLocation;
            return dataTransaction;
        }

        /// <summary>
        /// Llenado de parámetros - Pagar factura con token
        /// </summary>
        /// <param name="configurationParameters"></param>
        /// <param name="institutionId"></param>
        /// <param name="invoice"></param>
        private static Transaction GetParametersTransactionInvoicePaymentWithToken(
            ConfigurationParameters configurationParameters, string institutionId, Invoice invoice)
        {
            // Payment form of the lookup: transaction type 50 and extended type 9569, with the
            // same reference, payee and CardAcceptorId, plus Token, currency code and amount.
            var dataTransaction = GetGeneralDataTransaction();
            dataTransaction.MessageType = "0200";
            dataTransaction.TransactionType = "50";
            dataTransaction.Token = invoice.TokenOTP;
            dataTransaction.ExtendedTranType = "9569";
            dataTransaction.InstitutionId = institutionId;
            dataTransaction.GeneralRef1 = invoice.ReferenceNumber;
            dataTransaction.OwnerId = configurationParameters.OwnerId;
            dataTransaction.AcquirerId = configurationParameters.AcquirerId;
            dataTransaction.CurrencyCode = configurationParameters.CurrencyCode;
            dataTransaction.Payee = invoice.ServiceProvider.PadRight(25, ' ');
            dataTransaction.CardAcceptorId = "000000021020017";
            dataTransaction.PosConditionCode = configurationParameters.PosConditionCode;
            dataTransaction.CardAcceptorLocation = configurationParameters.CardAcceptorLocation;
            // The amount is only left-padded to 12 digits, with no zeros appended: 5000 becomes
            // "000000005000". The recharge and transfer builders instead pad to 10 and then append
            // two zeros, so the same number gives different strings there.
            dataTransaction.AmountTran = invoice.AmountPayable.ToString().PadLeft(12, '0');
            return dataTransaction;
        }

        /// <summary>
        /// Parámetros de configuración para la sincronización de las tablas de OwnerData
        /// </summary>
        /// <returns></returns>
        private static DataServiceSettings DefineSettingsServiceSynchronizationOwnerTables()
        {
            // First OwnerDevice row, which holds the time of the last owner-table sync when one
            // has been stored; null when the read returns null or the table is empty.
            Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table.OwnerDevice LastSynchronizationOwnerData = App.BDSQLite.GetTableInfo<Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table.OwnerDevice>()?.FirstOrDefault();
            // Picks the reference date in this order: the OwnerDevice row's LastDateUpdated; else,
            // when the "OwnerTablesSynchronized" preference is true, the stored
            // "OwnerTablesSynchronized_lastDateUpdated" preference (defaulting to
            // App.OwnerStore.Published); else App.OwnerStore.Published.
            // ManageSynchronizationOwnerTables writes both preferences after a successful sync,
            // which is what feeds the middle case.
            DateTime LastDateUpdated = LastSynchronizationOwnerData?.LastDateUpdated != null ? LastSynchronizationOwnerData.LastDateUpdated.Value : Xamarin.Essentials.Preferences.Get("OwnerTablesSynchronized", false) == true ? Xamarin.Essentials.Preferences.Get("OwnerTablesSynchronized_lastDateUpdated", App.OwnerStore.Published) : App.OwnerStore.Published;
            DataServiceSettings dataServiceSettings = new DataServiceSettings
            {
                ConfigurationParameters = App.ConfigurationParameters,
                DataServices = new SyncInformation
                {
                    DeviceId = App.UserDevice.DeviceId,
                    LastDateUpdated = LastDateUpdated
                }
            };
            // The request URL is built as Resource, the wallet app key, "?&Device=" and the device
            // id; a LastUpdateDate part may follow, and the Store and DataBaseMajorVersion parts
            // are always appended last.
            dataServiceSettings.ConfigurationParameters.Resource = "tables/owner/";
            dataServiceSettings.ConfigurationParameters.RequestURL = $"{dataServiceSettings.ConfigurationParameters.Resource}{dataServiceSettings.ConfigurationParameters.TelnotorWalletAppKey}?&Device={(dataServiceSettings.DataServices as SyncInformation).DeviceId}";
            // A pending App.FullSynchronizationData value decides full or incremental once and is
            // then reset to null, so it affects only the next owner sync built here. In this
            // branch no LastUpdateDate is appended, even when the forced value is false.
            if (App.FullSynchronizationData != null)
            {
                (dataServiceSettings.DataServices as SyncInformation).FullSynchronizationData = (bool)App.FullSynchronizationData;
                App.FullSynchronizationData = null;
            }
            else if ((dataServiceSettings.DataServices as SyncInformation).LastDateUpdated != null)
            {
                (dataServiceSettings.DataServices as SyncInformation).FullSynchronizationData = (DateTime.Now.Subtract((DateTime)(dataServiceSettings.DataServices as SyncInformation).LastDateUpdated)).Days >= 30;
                if (!(dataServiceSettings.DataServices as SyncInformation).FullSynchronizationData)
                {
                    // Incremental requests add the reference date formatted yyyy/MM/dd HH:mm, so
                    // seconds are dropped; full requests leave the parameter out.
                    dataServiceSettings.ConfigurationParameters.RequestURL += $"&LastUpdateDate={(dataServiceSettings.DataServices as SyncInformation).LastDateUpdated?.ToString("yyyy/MM/dd HH:mm")}";
                }
            }
            else
            {
                (dataServiceSettings.DataServices as SyncInformation).FullSynchronizationData = true;
            }
            // Appends the two fixed query parts, for example "&Store=S&DataBaseMajorVersion=3" for
            // store S and major version 3; App.OwnerStore must not be null here.
            dataServiceSettings.ConfigurationParameters.RequestURL += $"{string.Format("&Store={0}",App.OwnerStore.Store)}{string.Format("&DataBaseMajorVersion={0}", App.OwnerStore.DataBaseMajorVersion)}";
            return dataServiceSettings;
        }

        /// <summary>
        /// Parámetros de configuración para validar si la versión de la aplicación es valida
        /// </summary>
        /// <param name="MajorVersion"></param>
        /// <param name="MinorVersion"></param>
        /// <param name="Release"></param>
        /// <returns></returns>
        private static DataServiceSettings DefineSettingsServiceCheckAppVersion(string MajorVersion, string MinorVersion, string Release)
        {
            DataServiceSettings dataServiceSettings = new DataServiceSettings
            {
                ConfigurationParameters = App.ConfigurationParameters
            };
            // The version check goes to "app/version/" followed by the wallet app key, with the
            // three version parts and the store as query parameters, e.g.
            // "?MajorVersion=2&MinorVersion=5&Release=1&Store=S".
            dataServiceSettings.ConfigurationParameters.Resource = "app/version/";
            dataServiceSettings.ConfigurationParameters.RequestURL = dataServiceSettings.ConfigurationParameters.Resource +
                dataServiceSettings.ConfigurationParameters.TelnotorWalletAppKey +
                    "?MajorVersion=" + MajorVersion +
                    "&MinorVersion=" + MinorVersion +
                    "&Release=" + Release + string.Format("&Store={0}", App.OwnerStore.Store);
            return dataServiceSettings;
        }

        /// <summary>
        /// Data for consult online
        /// </summary>
        /// <param name="idRegisteredAccount"></param>
        /// <returns></returns>
        private static DataServiceSettings DefineSettingsServiceDeleteRegisteredAccount(string idRegisteredAccount)
        {
            DataServiceSettings dataServiceSettings = new DataServiceSettings
            {
                ConfigurationParameters = App.ConfigurationParameters
            };
            // The request URL is "registeredaccount/" plus the id exactly as given; nothing is
            // escaped, so the id must already be safe to place in a path.
            dataServiceSettings.ConfigurationParameters.Resource = "registeredaccount";
            dataServiceSettings.ConfigurationParameters.RequestURL =
                dataServiceSettings.ConfigurationParameters.Resource + "/" +
                    idRegisteredAccount;
            return dataServiceSettings;
        }

        #endregion

        #region Transaction specific data filling

        /// <summary>
        /// Deserialización de las cuentas débito asociadas a un producto
        /// </summary>
        /// <param name="responseProductAccounts"></param>
        public static List<AppAccountType> DeserializeProductDebitAccounts(
            IList<AppAdditionalDataAccountDebitResponse> responseProductAccounts)
        {
            // Maps each debit entry to a display item with a fixed orange color and an icon chosen
            // from the description. The result keeps the input order, is empty for an empty list,
            // and a null list throws on the foreach.
            List<AppAccountType> lAppAccountType = new List<AppAccountType>();

            foreach (AppAdditionalDataAccountDebitResponse item in responseProductAccounts)
            {
                AppAccountType appAccountType = new AppAccountType
                {
                    Id = item.AccountType,
                    Title = item.AccountDescription,
                    AvailableDalance = item.AvailableDalance,
                    CardNumber = item.AccountNumber,
                    BackgroundColor = "#FF6600",
                    ColorCategory = "#FF6600"
                };
                // Matching uses the upper-cased Title, so a description such as "Cuenta familiar"
                // matches "FAMILI". The family test runs first, so a description holding both a
                // family and an education word gets the family icon. A null AccountDescription
                // throws NullReferenceException here.
                if (appAccountType.Title.ToUpper().Contains("FAMILI"))
                {
                    appAccountType.Icon = "ic_action_family";
                    appAccountType.Url = "ic_action_family";
                }
                else if (appAccountType.Title.ToUpper().Contains("EDUC") || appAccountType.Title.ToUpper().Contains("ESCOLAR"))
                {
                    // Either "EDUC" or "ESCOLAR" selects the education icon; in every branch Icon
                    // and Url receive the same name.
                    appAccountType.Icon = "ic_action_education";
                    appAccountType.Url = "ic_action_education";
                }
                else
                {
                    // Any description that matches neither group falls back to the wallet icon.
                    appAccountType.Icon = "ic_action_wallet";
                    appAccountType.Url = "ic_action_wallet";
                }
                lAppAccountType.Add(appAccountType);
            }
            return lAppAccountType;
        }

        /// <summary>
        /// Deserialización de las cuentas crédito asociadas a un producto
        /// </summary>
        /// <param name="responseProductAccounts"></param>
        public static List<AppAccountType> DeserializeProductCreditAccounts(
            IList<AppAdditionalDataAccountCreditResponse> responseProductAccounts)
        {
            List<AppAccountType> lAppAccountType = new List<AppAccountType>();

            foreach (AppAdditionalDataAccountCreditResponse item in responseProductAccounts)
            {
                // Credit entries all get the same icon and color. Besides the balance they carry
                // total limit, minimum payment and full payment, and the entry's State is placed
                // in ShortName.
                AppAccountType appAccountType = new AppAccountType
                {
                    Id = item.AccountType,
                    Title = item.AccountDescription,
                    AvailableDalance = item.AvailableDalance,
                    TotalLimit = item.TotalLimit,
                    MinimumPayment = item.MinimumPayment,
                    FullPayment = item.FullPayment,
                    CardNumber = item.AccountNumber,
                    BackgroundColor = "#FF6600",
                    ColorCategory = "#FF6600",
                    Icon = "ic_action_monetization_on",
                    Url = "ic_action_monetization_on",
                    ShortName = item.State
                };

                lAppAccountType.Add(appAccountType);
            }
            return lAppAccountType;
        }

        /// <summary>
        /// Llenado de parámetros - Consultar factura por referencia para tirilla
        /// </summary>
        /// <param name="configurationParameters"></param>
        /// <param name="institutionId"></param>
        /// <param name="invoice"></param>
        private static Transaction GetParametersTransactionInvoiceTirilla(
            ConfigurationParameters configurationParameters, string institutionId, Invoice invoice)
        {
            // Receipt request with extended type 9003. DocumentNum and DocumentType are copied
            // straight from the profile, so the profile must be cached, and a null document number
            // is sent as null instead of the "00000000" fallback of the common fields.
            var dataTransaction = GetGeneralDataTransaction();
            var userProfile = UtilitiesCachedData.GetAuthenticatedUserProfile();
            dataTransaction.AcquirerId = configurationParameters.AcquirerId;
            dataTransaction.CardAcceptorId = "000000021020017";
            dataTransaction.CardAcceptorLocation = configurationParameters.CardAcceptorLocation;
            dataTransaction.DocumentNum = userProfile.DocumentNumber;
            dataTransaction.DocumentType = userProfile.DocumentType;
            dataTransaction.ExtendedTranType = "9003";
            // The invoice's ReceiptNum goes in GeneralRef1 and its NotificationDestiny is passed
            // through unchanged.
            dataTransaction.GeneralRef1 = invoice.ReceiptNum;
            dataTransaction.InstitutionId = institutionId;
            dataTransaction.MessageType = "0200";
            dataTransaction.OwnerId = configurationParameters.OwnerId;
            dataTransaction.PosConditionCode = configurationParameters.PosConditionCode;
            dataTransaction.TransactionType = "32";
            dataTransaction.NotificationDestiny = invoice.NotificationDestiny;
            return dataTransaction;
        }

        /// <summary>
        /// Llenado de parámetros - Bloqueo de tarjeta
        /// </summary>
        /// <param name="configurationParameters"></param>
        /// <returns></returns>
        private static Transaction GetParametersForBlockCard(ConfigurationParameters configurationParameters,
            string pan, string CardExpiryDate, string institutionId)
        {
            // Block request: message type 0600, transaction type 90 with reason code 3004, the
            // card's PAN and expiry date, and POS entry mode 820; no ExtendedTranType is set.
            var DataBlockCard = GetGeneralDataTransaction();
            DataBlockCard.MessageType = "0600";
            DataBlockCard.Pan = pan;
            DataBlockCard.TransactionType = "90";
            DataBlockCard.CardExpiryDate = CardExpiryDate;
            DataBlockCard.PosEntryMode = "820";
            DataBlockCard.PosConditionCode = configurationParameters.PosConditionCode;
            DataBlockCard.AcquirerId = configurationParameters.AcquirerId;
            DataBlockCard.MessageReasonCode = "3004";
            DataBlockCard.CardAcceptorId = configurationParameters.CardAcceptorId;
            DataBlockCard.CardAcceptorLocation = configurationParameters.CardAcceptorLocation;
            DataBlockCard.InstitutionId = institutionId;
            DataBlockCard.OwnerId = configurationParameters.OwnerId.ToString();
            return DataBlockCard;
        }

        /// <summary>
        /// Llenado de parámetros - Desbloqueo de tarjeta
        /// </summary>
        /// <param name="configurationParameters"></param>
        /// <returns></returns>
        private static Transaction GetParametersForUnblockCard(ConfigurationParameters configurationParameters,
            string Token, string institutionId)
        {
            // Unblock uses extended type 5016; the token passed in by the caller travels in the
            // OTP field, and the institution comes from the caller's lookup.
            var DataUnblockCard = GetGeneralDataTransaction();
            DataUnblockCard.MessageType = "0600";
            DataUnblockCard.TransactionType = "91";
            DataUnblockCard.PosConditionCode = configurationParameters.PosConditionCode;
            DataUnblockCard.AcquirerId = configurationParameters.AcquirerId;
            DataUnblockCard.CardAcceptorId = configurationParameters.CardAcceptorId;
            DataUnblockCard.CardAcceptorLocation = configurationParameters.CardAcceptorLocation;
            DataUnblockCard.ExtendedTranType = "5016";
            DataUnblockCard.OwnerId = configurationParameters.OwnerId;
            DataUnblockCard.OTP = Token;
            DataUnblockCard.InstitutionId = institutionId;
            return DataUnblockCard;
        }

        /// <summary>
        /// Llenado de parámetros - Cambiar PIN
        /// </summary>
        /// <param name="configurationParameters"></param>
        /// <param name="pin"></param>
        /// <returns></returns>
        private static Transaction GetParametersTransactionCardPINChange(ConfigurationParameters configurationParameters,
            string cardNumber, string cardExpiryDate, string pin, string pinBlockData, string newPinBlockData)
        {
            // PIN change with transaction type 92 sends both the current and the new PIN block.
            // The clear pin is used only for its length, as two digits: "1234" gives "04". A null
            // pin throws NullReferenceException.
            var dataTransaction = GetGeneralDataTransaction();

            dataTransaction.Pan = cardNumber;
            dataTransaction.PosEntryMode = "821";
            dataTransaction.MessageType = "0600";
            dataTransaction.PinLength = pin.Length.ToString().PadLeft(2, '0');
            dataTransaction.TransactionType = "92";
            dataTransaction.PinBlockData = pinBlockData;
            dataTransaction.CardExpiryDate = cardExpiryDate;
            dataTransaction.NewPinBlockData = newPinBlockData;
            dataTransaction.AcquirerId = configurationParameters.AcquirerId;
            dataTransaction.CardAcceptorId = configurationParameters.CardAcceptorId;
            dataTransaction.PosConditionCode = configurationParameters.PosConditionCode;
            dataTransaction.CardAcceptorLocation = configurationParameters.CardAcceptorLocation;
            return dataTransaction;
        }

        /// <summary>
        /// Llenado de parámetros - Cambiar PIN a través de OTP
        /// </summary>
        /// <param name="configurationParameters"></param>
        /// <returns></returns>
        private static Transaction GetParametersTransactionCardPINAssignmentWithSpecificReasonAndOTPValidation(
            ConfigurationParameters configurationParameters, string cardNumber,
            string cardExpiryDate, string pin, string newPinBlockData, string otp)
        {
            // Extended type 5020 with reason code 3700. Only the new PIN block is sent, in
            // PinBlockData, together with the OTP; the PIN length follows the same two-digit rule
            // as CardPINChange.
            var dataTransaction = GetGeneralDataTransaction();

            dataTransaction.OTP = otp;
            dataTransaction.Pan = cardNumber;
            dataTransaction.PosEntryMode = "821";
            dataTransaction.MessageType = "0600";
            dataTransaction.TransactionType = "91";
            dataTransaction.PinLength = pin.Length.ToString().PadLeft(2, '0');
            dataTransaction.ExtendedTranType = "5020";
            dataTransaction.MessageReasonCode = "3700";
            dataTransaction.CardExpiryDate = cardExpiryDate;
            dataTransaction.PinBlockData = newPinBlockData;
            dataTransaction.OwnerId = configurationParameters.OwnerId;
            dataTransaction.AcquirerId = configurationParameters.AcquirerId;
            dataTransaction.CardAcceptorId = configurationParameters.CardAcceptorId;
            dataTransaction.PosConditionCode = configurationParameters.PosConditionCode;
            dataTransaction.CardAcceptorLocation = configurationParameters.CardAcceptorLocation;
            return dataTransaction;
        }

        /// <summary>
        /// Llenado de parámetros - Cambiar PIN con OTP
        /// </summary>
        /// <param name="configurationParameters"></param>
        /// <returns></returns>
        private static Transaction GetParametersTransactionCardActivationWithPINAssignmentAndOTPValidation(
            ConfigurationParameters configurationParameters, string cardNumber,
            string cardExpiryDate, string pin, string newPinBlockData, string otp)
        {
            // Extended type 5011; the same fields as the 5020 builder except that no
            // MessageReasonCode is set.
            var dataTransaction = GetGeneralDataTransaction();

            dataTransaction.OTP = otp;
            dataTransaction.Pan = cardNumber;
            dataTransaction.PosEntryMode = "821";
            dataTransaction.MessageType = "0600";
            dataTransaction.TransactionType = "91";
            dataTransaction.PinLength = pin.Length.ToString().PadLeft(2, '0');
            dataTransaction.ExtendedTranType = "5011";
            dataTransaction.CardExpiryDate = cardExpiryDate;
            dataTransaction.PinBlockData = newPinBlockData;
            dataTransaction.OwnerId = configurationParameters.OwnerId;
            dataTransaction.AcquirerId = configurationParameters.AcquirerId;
            dataTransaction.CardAcceptorId = configurationParameters.CardAcceptorId;
            dataTransaction.PosConditionCode = configurationParameters.PosConditionCode;
            dataTransaction.CardAcceptorLocation = configurationParameters.CardAcceptorLocation;
            return dataTransaction;
        }

        /// <summary>
        /// Llenado de parámetros - Obtener llaves dinamicas
        /// </summary>
        /// <param name="configurationParameters"></param>
        /// <returns></returns>
        private static Transaction GetParametersTransactionDynamicSecurityKey(ConfigurationParameters configurationParameters, TypeKeySecurity typeKey, TypeSecurityKeyAddress TypeKeyAddress)
        {
            // Key request: message type 0800 with network management code 101. KeyInformation
            // joins the two enum member names, so WRK and PINBlockFormat give "WRKPINBlockFormat".
            var dataTransaction = GetGeneralDataTransaction();
            dataTransaction.MessageType = "0800";
            dataTransaction.AcquirerId = configurationParameters.AcquirerId;
            dataTransaction.KeyInformation = $"{typeKey}{TypeKeyAddress}";
            dataTransaction.NetworkMgmtCode = "101";
            // DocumentNumber and DocumentType are cleared, while DocumentNum and
            // AcronymDocumentType are overwritten straight from the profile, replacing the
            // "00000000" and "N/A" fallbacks; a cached profile is therefore required.
            dataTransaction.DocumentNumber = null;
            dataTransaction.DocumentType = null;
            dataTransaction.DocumentNum = UtilitiesCachedData.GetAuthenticatedUserProfile().DocumentNumber;
            dataTransaction.AcronymDocumentType = UtilitiesCachedData.GetAuthenticatedUserProfile().AcronymDocumentType;
            return dataTransaction;
        }

        /// <summary>
        /// Llenado de parámetros - Confirmar Llaves dinamicas
        /// </summary>
        /// <param name="configurationParameters"></param>
        /// <param name="typeKey"></param>
        /// <param name="TypeKeyAddress"></param>
        /// <param name="KeyData"></param>
        /// <returns></returns>
        private static Transaction GetParametersTransactionSendConfirmDynamicSecurityKey(ConfigurationParameters configurationParameters, TypeKeySecurity typeKey, TypeSecurityKeyAddress TypeKeyAddress, string KeyData)
        {
            // The confirmation answers with message type 0810 and response code "00", echoing the
            // received KeyData and the same KeyInformation text as the request.
            var dataTransaction = GetGeneralDataTransaction();
            dataTransaction.MessageType = "0810";
            dataTransaction.ResponseCode = "00";
            dataTransaction.KeyData = KeyData;
            dataTransaction.AcquirerId = configurationParameters.AcquirerId;
            dataTransaction.KeyInformation = $"{typeKey}{TypeKeyAddress}";
            dataTransaction.NetworkMgmtCode = "101";
            return dataTransaction;
        }

        /// <summary>
        /// Deserialize account movements
        /// </summary>
        /// <param name="responseAccountMovements"></param>
        public static List<AppMovement> DeserializeAccountMovements(
                    IList<AppLastMovement> responseAccountMovements)
        {
            // Each movement starts red with the transfer icon; the next test turns it green
            // whenever the transaction type is not "40". A null TransactionAmount becomes an empty
            // string.
            List<AppMovement> lAppAccountType = new List<AppMovement>();

            foreach (AppLastMovement item in responseAccountMovements)
            {
                AppMovement appMovement = new AppMovement
                {
                    Title = item.NameTransactionType,
                    Subtitle = item.FromAccount,
                    PlaceTransaction = item.NameLocation,
                    ValueTransaction = item.TransactionAmount ?? "",
                    DateTimeTransaction = item.LocalDate,
                    ColorCategory = "#DC3131",
                    Icon = "transferWhite",
                    Url = "transferWhite"
                };
                if (item.TransactionType != "40")
                {
                    appMovement.ColorCategory = "#0B6623";
                }
                // The three icon tests are separate ifs, not an else chain, so the last match
                // wins: a title holding both "FAMILI" and "CREDITO" ends with the wallet icon. A
                // null NameTransactionType throws NullReferenceException here.
                if (appMovement.Title.ToUpper().Contains("FAMILI"))
                {
                    appMovement.Icon = "familyWhite";
                    appMovement.Url = "familyWhite";
                }
                if (appMovement.Title.ToUpper().Contains("EDUC") || appMovement.Title.ToUpper().Contains("ESCOLAR"))
                {
                    appMovement.Icon = "schoolWhite";
                    appMovement.Url = "schoolWhite";
                }
                // "MONED", "DESCUENTO" or "CREDITO" anywhere in the upper-cased title select the
                // wallet icon, overriding an earlier family or education choice.
                if (appMovement.Title.ToUpper().Contains("MONED") ||
                    appMovement.Title.ToUpper().Contains("DESCUENTO") ||
                    appMovement.Title.ToUpper().Contains("CREDITO"))
                {
                    appMovement.Icon = "wallet";
                    appMovement.Url = "wallet";
                }
                lAppAccountType.Add(appMovement);
            }
            return lAppAccountType;
        }

        #endregion

        #region Conexión con Datacredito

        /// <summary>
        /// Se obtiene la configuración a aplicar
        /// Nota: contiene la sección para los ambientes en una refactorización a venir dependiendo del tipo de app
        /// </summary>
        /// <param name="typeEnvironment"></param>
        /// <returns></returns>
        public static ConfigurationParameters GetConfigurationParameters(TypeEnvironment typeEnvironment)
        {
            ConfigurationParameters result;

            // Each known environment builds a fresh ConfigurationParameters through its own
            // method, so every call returns a new object and changes made to one result do not
            // reach the result of a later call.
            switch (typeEnvironment)
            {
                case TypeEnvironment.Developing:
                    result = GetSettingsDevelopment();
                    break;

                case TypeEnvironment.QA:
                    result = GetSettingsCertification();
                    break;

                case TypeEnvironment.Production:
                    result = GetSettingsProduction();
                    break;
                case TypeEnvironment.QAExclusive:
                    result = GetSettingsQAExclusive();
                    break;

                default:
                    // Any value outside the four named members, for example a cast integer such as
                    // (TypeEnvironment)9, throws here instead of returning null.
                    throw new ArgumentOutOfRangeException(nameof(typeEnvironment));
            }

            return result;
        }

        /// <summary>
        /// Se define configuración del servicio en ambiente de desarrollo
        /// </summary>
        private static ConfigurationParameters GetSettingsDevelopment()
        {
            // Development settings. The four environment builders share currency code, owner id,
            // POS condition code, acquirer, card acceptor id and location; they differ in app keys
            // and base URL. InitializationVector comes from SetupParameters in all four.
            var settings = new ConfigurationParameters
            {
                CurrencyCode = "170",
                OwnerId = "SOLVITOR",
                PosConditionCode = "15",
                AcquirerId = "21000000074",
                IntegrateDataEncryption = true,
                CardAcceptorId = "000000021020015",
                AppKey = "APP_KEY_DEVELOPMENT",
                UrlWebServices = AppGlobalConst.UrlWebServicesDev,
                TimeoutSeconds = App.TransactionTimeInMilliseconds,
                InitializationVector = SetupParameters.InitializationVector,
                TelnotorWalletAppKey = "APP_KEY_DEVELOPMENT",
                CardAcceptorLocation = "SOLVITOR WALLET                      CO",
                AppSecretKey = "APP_SECRET_KEY_DEVELOPMENT",
                AppCenterKeyAndroid = "APPCENTER_KEY_ANDROID",
                AppCenterKeyIOS = "APPCENTER_KEY_IOS"

            };
            return settings;
        }

        /// <summary>
        /// Se define configuración del servicio en ambiente de Certificación (QA)
        /// </summary>
        private static ConfigurationParameters GetSettingsCertification()
        {
            // QA settings: the same shared values as development, with the QA app keys and
            // AppGlobalConst.UrlWebServicesQa as base URL.
            var settings = new ConfigurationParameters
            {
                CurrencyCode = "170",
                OwnerId = "SOLVITOR",
                PosConditionCode = "15",
                AcquirerId = "21000000074",
                IntegrateDataEncryption = true,
                CardAcceptorId = "000000021020015",
                AppKey = "APP_KEY_QA",
                TimeoutSeconds = App.TransactionTimeInMilliseconds,
                UrlWebServices = AppGlobalConst.UrlWebServicesQa,
                InitializationVector = SetupParameters.InitializationVector,
                TelnotorWalletAppKey = "APP_KEY_QA",
                CardAcceptorLocation = "SOLVITOR WALLET                      CO",
                AppSecretKey = "APP_SECRET_KEY_QA",
                AppCenterKeyAndroid = "APPCENTER_KEY_ANDROID",
                AppCenterKeyIOS = "APPCENTER_KEY_IOS"
            };

            return settings;
        }

        /// <summary>
        /// Se define configuración del servicio en un ambiente de QA exclusivo compartido
        /// </summary>
        private static ConfigurationParameters GetSettingsQAExclusive()
        {
            // Identical to the QA settings apart from its app keys and
            // AppGlobalConst.UrlWebServicesQaExclusive as base URL.
            var settings = new ConfigurationParameters
            {
                CurrencyCode = "170",
                OwnerId = "SOLVITOR",
                PosConditionCode = "15",
                AcquirerId = "21000000074",
                IntegrateDataEncryption = true,
                CardAcceptorId = "000000021020015",
                AppKey = "APP_KEY_QA_EXCLUSIVE",
                TimeoutSeconds = App.TransactionTimeInMilliseconds,
                UrlWebServices = AppGlobalConst.UrlWebServicesQaExclusive,
                InitializationVector = SetupParameters.InitializationVector,
                TelnotorWalletAppKey = "APP_KEY_QA_EXCLUSIVE",
                CardAcceptorLocation = "SOLVITOR WALLET                      CO",
                AppSecretKey = "APP_SECRET_KEY_QA_EXCLUSIVE",
                AppCenterKeyAndroid = "APPCENTER_KEY_ANDROID",
                AppCenterKeyIOS = "APPCENTER_KEY_IOS"
            };

            return settings;
        }

        /// <summary>
        /// Se define configuración del servicio en ambiente de Producción ***Validar antes de activar***
        /// </summary>
        private static ConfigurationParameters GetSettingsProduction()
        {
            // Production differs from the other three in its app keys, its production base URL and
            // its platform keys for Android and iOS.
            var settings = new ConfigurationParameters
            {
                CurrencyCode = "170",
                OwnerId = "SOLVITOR",
                PosConditionCode = "15",
                AcquirerId = "21000000074",
                IntegrateDataEncryption = true,
                CardAcceptorId = "000000021020015",
                AppKey = "APP_KEY_PRODUCTION",
                TimeoutSeconds = App.TransactionTimeInMilliseconds,
                UrlWebServices = AppGlobalConst.UrlWebServicesProduction,
                InitializationVector = SetupParameters.InitializationVector,
                TelnotorWalletAppKey = "APP_KEY_PRODUCTION",
                CardAcceptorLocation = "SOLVITOR WALLET                      CO",
                AppSecretKey = "APP_SECRET_KEY_PRODUCTION",
                AppCenterKeyAndroid = "APPCENTER_KEY_ANDROID_PRODUCTION",
                AppCenterKeyIOS = "APPCENTER_KEY_IOS_PRODUCTION"
            };

            return settings;
        }

        /// <summary>
        /// First identity step: sends the 5022 request and returns the ReceiptNum of a "00" answer.
        /// A null response, a response of another type and any other code all throw the exception
        /// from the class's response-code builder, whose observations carry the response texts and
        /// the serialized request.
        /// </summary>
        public static async Task<string> IdentityValidation()
        {
            //VALIDAR CONEXION A INTERNET ANTES DE INICIAR TRANSACCION
            await App.ValidateAccesNetworkState();

            DataServiceSettings dataServiceSettings = new DataServiceSettings
            {
                ConfigurationParameters = App.ConfigurationParameters
            };
            dataServiceSettings.ConfigurationParameters.Resource = "v2/financial";
            dataServiceSettings.ConfigurationParameters.TransactionName = "IdentityValidation";
            // The builder sets DocumentType, but it is cleared right after, before serialization,
            // so this request carries no DocumentType value; the same clearing follows the
            // builders of the other identity and OTP steps.
            dataServiceSettings.DataServices = GetParametersTransactionIdentityValidation(dataServiceSettings.ConfigurationParameters);
            (dataServiceSettings.DataServices as Transaction).DocumentType = null;
            string requestData = SerializarObjetoAJSON(dataServiceSettings.DataServices as Transaction);
            // ServiceType.GenerarToken is the service type used for most v2/financial requests in
            // this class (BlockCard uses its own); the result is a plain object whose runtime type
            // the caller must test.
            var httpResponseService = await HttpResponse(ServiceType.GenerarToken, dataServiceSettings, requestData, NumberOfRetries);

            Transaction transaction = httpResponseService as Transaction;

            // A null response and a Transaction with a code other than "00" take the same throw;
            // the code, when present, picks the message: "01" and "25" get their own, anything
            // else the generic service message.
            if (transaction != null && transaction.ResponseCode == "00")
            {
                return (httpResponseService as Transaction).ReceiptNum;
            }
            throw BadReponseInterfaceServiceDataCredito(transaction?.ResponseCode, "IdentityValidation();",
                $"{transaction?.AdditionalRspData}|{transaction?.AdditionalData} - Peticion: {requestData}");

        }

        /// <summary>
        /// Asks the enrolled-users attempts resource whether the user still has identity-validation
        /// attempts. The answer's text must parse as a boolean, case-insensitively ("True" or
        /// "false"); otherwise an AppNotificationException with OurServiceHaveIssue and the request
        /// text is thrown.
        /// </summary>
        public static async Task<bool> IdentityValidationAttempts()
        {
            //VALIDAR CONEXION A INTERNET ANTES DE INICIAR TRANSACCION
            await App.ValidateAccesNetworkState();

            DataServiceSettings dataServiceSettings = new DataServiceSettings
            {
                ConfigurationParameters = App.ConfigurationParameters
            };
            dataServiceSettings.ConfigurationParameters.Resource = "enrolledusers/attempts";
            dataServiceSettings.ConfigurationParameters.TransactionName = "IdentityValidationAttempts";
            dataServiceSettings.DataServices = GetParametersTransactionIdentityValidationAttempts(dataServiceSettings.ConfigurationParameters);

            //Request body
            string requestData = SerializarObjetoAJSON(new
            {
                dataServiceSettings.ConfigurationParameters.OwnerId,
                DocumentType = UtilitiesCachedData.GetAuthenticatedUserProfile().AcronymDocumentType,
                DocumentNumber = UtilitiesCachedData.GetAuthenticatedUserProfile().DocumentNumber
            });

            var httpResponseService = await HttpResponse(ServiceType.ValidateResponseService, dataServiceSettings, requestData, NumberOfRetries);
            if (httpResponseService != null && bool.TryParse(httpResponseService.ToString(), out bool hasAttempts))
            {
                return hasAttempts;
            }
            throw new AppNotificationException
            {
                Source = "() => IdentityValidationAttempts()",
                ErrorCode = OurServiceHaveIssue,
                Observations = $"Peticion: {requestData}",
                ErrorType = ErrorTypeAppNotification.Exception
            };
        }

        /// <summary>
        /// Second identity step: "00" means the user continues with an OTP and "32" with a
        /// questionnaire. Any other code, or a response that is not a Transaction, throws through
        /// the response-code builder.
        /// </summary>
        public static async Task<UserVerificationType> IdentityValidation_OTPTransactionStart(string userValidationCode)
        {
            //VALIDAR CONEXION A INTERNET ANTES DE INICIAR TRANSACCION
            await App.ValidateAccesNetworkState();

            DataServiceSettings dataServiceSettings = new DataServiceSettings
            {
                ConfigurationParameters = App.ConfigurationParameters
            };
            dataServiceSettings.ConfigurationParameters.Resource = "v2/financial";
            dataServiceSettings.ConfigurationParameters.TransactionName = "IdentityValidation_OTPTransactionStart";
            dataServiceSettings.DataServices = GetParametersTransactionIdentityValidation_OTPTransactionStart(dataServiceSettings.ConfigurationParameters, userValidationCode);
            (dataServiceSettings.DataServices as Transaction).DocumentType = null;
            string requestData = SerializarObjetoAJSON(dataServiceSettings.DataServices as Transaction);
            Transaction transaction = await HttpResponse(ServiceType.GenerarToken, dataServiceSettings, requestData, NumberOfRetries) as Transaction;

            if (transaction != null && transaction.ResponseCode == "00")
            {
                return UserVerificationType.OTP;
            }

            // Code "32" is a valid outcome here, not an error, and is checked before the throw so
            // it is never turned into an exception.
            if (transaction != null && transaction.ResponseCode == "32")
            {
                return UserVerificationType.Questionnaire;
            }
            throw BadReponseInterfaceServiceDataCredito(transaction?.ResponseCode, "IdentityValidation_OTPTransactionStart();",
                $"{transaction?.AdditionalRspData}|{transaction?.AdditionalData} - Peticion: {requestData}");
        }

        /// <summary>
        /// Fetches the questionnaire for the given validation code and returns its FormData when
        /// the answer is "00".
        /// </summary>
        public static async Task<string> QuestionnaireRequest(string userValidationCode)
        {
            //VALIDAR CONEXION A INTERNET ANTES DE INICIAR TRANSACCION
            await App.ValidateAccesNetworkState();

            DataServiceSettings dataServiceSettings = new DataServiceSettings
            {
                ConfigurationParameters = App.ConfigurationParameters
            };
            dataServiceSettings.ConfigurationParameters.Resource = "v2/financial";
            dataServiceSettings.ConfigurationParameters.TransactionName = "QuestionnaireRequest";
            dataServiceSettings.DataServices = GetParametersTransactionQuestionnaireRequest(dataServiceSettings.ConfigurationParameters, userValidationCode);
            (dataServiceSettings.DataServices as Transaction).DocumentType = null;
            string requestData = SerializarObjetoAJSON(dataServiceSettings.DataServices as Transaction);
            var httpResponseService = await HttpResponse(ServiceType.GenerarToken, dataServiceSettings, requestData, NumberOfRetries);
            Transaction transaction = httpResponseService as Transaction;
            // The service may answer with a single Transaction or with a list; for a list the
            // first element is used, and an empty list leaves transaction null and leads to the
            // throw.
            if (transaction == null)
            {
                transaction = (httpResponseService as List<Transaction>)?.FirstOrDefault();
            }
            if (transaction != null && transaction.ResponseCode == "00")
            {
                return transaction.FormData;
            }
            throw BadReponseInterfaceServiceDataCredito(transaction?.ResponseCode, "QuestionnaireRequest();",
                $"{transaction?.AdditionalRspData}|{transaction?.AdditionalData} - Peticion: {requestData}");
        }

        /// <summary>
        /// Sends the user's answers (extended type 5025) and returns true on "00". Unlike the
        /// surrounding steps it does not call ValidateAccesNetworkState before sending.
        /// </summary>
        public static async Task<bool> QuestionnaireValidation(string userValidationCode,
            string formData, string ownerUserOwnerDevice, string eMail, string phoneNumber)
        {
            DataServiceSettings dataServiceSettings = new DataServiceSettings
            {
                ConfigurationParameters = App.ConfigurationParameters
            };
            dataServiceSettings.ConfigurationParameters.Resource = "v2/financial";
            dataServiceSettings.ConfigurationParameters.TransactionName = "QuestionnaireValidation";
            dataServiceSettings.DataServices = GetParametersTransactionQuestionnaireValidation(dataServiceSettings.ConfigurationParameters,
                userValidationCode, formData, ownerUserOwnerDevice, eMail, phoneNumber);
            (dataServiceSettings.DataServices as Transaction).DocumentType = null;
            string requestData = SerializarObjetoAJSON(dataServiceSettings.DataServices as Transaction);
            var httpResponseService = await HttpResponse(ServiceType.GenerarToken, dataServiceSettings, requestData, NumberOfRetries);
            Transaction transaction = httpResponseService as Transaction;
            MessageCodeSolvitor? info = null;

            if (transaction != null && transaction.ResponseCode.Equals("00"))
            {
                return true;
            }
            // Code "01" is reported with IncorrectAnswers; without this explicit code, the
            // response-code builder would map "01" to MessageErrorValidationIdentity instead.
            if (transaction != null && transaction.ResponseCode == "01")
            {
                info = IncorrectAnswers;
            }

            // A null code and null observations become empty strings; the observations here hold
            // only AdditionalRspData, without the request text.
            throw BadReponseInterfaceServiceDataCredito(transaction?.ResponseCode ?? string.Empty, "QuestionnaireValidation();",
                transaction?.AdditionalRspData ?? string.Empty, info);
        }

        /// <summary>
        /// Registers the user and device on "user/Login" and returns the boolean Data of the
        /// response. Every failure, whether from the network check, the call or the cast, is
        /// rethrown as AppNotificationException.
        /// </summary>
        public static async Task<bool> RegisterUser(UserDevice userDevice)
        {
            try
            {
                //VALIDAR CONEXION A INTERNET ANTES DE INICIAR TRANSACCION
                await App.ValidateAccesNetworkState();
                DataServiceSettings dataServiceSettings = new DataServiceSettings
                {
                    ConfigurationParameters = App.ConfigurationParameters
                };

                dataServiceSettings.ConfigurationParameters.Resource = "user/Login";
                dataServiceSettings.ConfigurationParameters.TransactionName = "RegisterUser";
                userDevice.ApplicationKey = dataServiceSettings.ConfigurationParameters.TelnotorWalletAppKey;
                dataServiceSettings.DataServices = userDevice;
                string requestData = SerializarObjetoAJSON(userDevice);
                // The application key sent is TelnotorWalletAppKey, while AuthenticateUser uses
                // AppKey. In the configurations shown, both hold the same value.
                var httpResponseService = (ResponseAutentication<bool>)await HttpResponse<bool>(ServiceType.ValidateResponseService, dataServiceSettings, requestData, NumberOfRetries);
                // The cast assumes HttpResponse<bool> returns a ResponseAutentication<bool>;
                // another type throws InvalidCastException and a null result throws on .Data, and
                // the catch below wraps both.
                return httpResponseService.Data;

            }
            catch (Exception ex)
            {
                // A numeric message, taken first from the inner exception and then from the
                // exception itself, is treated as a message id: a message of "1025" looks up id
                // "1025" in the local notification table in the app language.
                if ((int.TryParse(ex.InnerException?.Message, out int idMessage) || int.TryParse(ex.Message, out idMessage)))
                {
                    var notification = App.BDSQLite.SelectNotificationMessage(idMessage.ToString(), SolvitorLanguage);
                    // The stored text is used only when a row exists with non-empty text;
                    // otherwise the generic registration message below applies, the same one used
                    // for non-numeric errors.
                    if (notification != null && !string.IsNullOrEmpty(notification.Text))
                    {
                        throw new AppNotificationException(ex.Message, ex)
                        {
                            Source = "UtilitiesCoreWallet() => RegisterUser();",
                            DatabaseMessage = notification.Text,
                            Observations = $"Autenticación fallida, restrincción de usuario o dispositivo."
                        };
                    }

                    // The generic messages include the user's document number; the original
                    // exception is kept as the inner exception in every branch.
                    throw new AppNotificationException(ex.Message, ex)
                    {
                        Source = "UtilitiesCoreWallet() => RegisterUser();",
                        DatabaseMessage = $"¡Error! Se ha identificado una falla al intentar registrar el usuario {userDevice.DocumentNumber}",
                        Observations = $"Han surgido fallas al intentar registrar al usuario y su dispositivo con la BD de Telnotor"
                    };
                }
                else
                {
                    throw new AppNotificationException(ex.Message, ex)
                    {
                        Source = "UtilitiesCoreWallet() => RegisterUser();",
                        DatabaseMessage = $"¡Error! Se ha identificado una falla al intentar registrar el usuario {userDevice.DocumentNumber}",
                        Observations = $"Han surgido fallas al intentar registrar al usuario y su dispositivo con la BD de Telnotor"
                    };
                }
            }
        }

        /// <summary>
        /// Registers acceptance of terms and conditions on "user/Terms" with the wallet app key set
        /// on the given UserInfo, and returns the response's Data.
        /// </summary>
        public static async Task<bool> RegisterTermsAndConditions(UserInfo userInfo)
        {
            //VALIDAR CONEXION A INTERNET ANTES DE INICIAR TRANSACCION
            await App.ValidateAccesNetworkState();

            DataServiceSettings dataServiceSettings = new DataServiceSettings
            {
                ConfigurationParameters = App.ConfigurationParameters
            };
            dataServiceSettings.ConfigurationParameters.Resource = "user/Terms";
            dataServiceSettings.ConfigurationParameters.TransactionName = "RegisterTermsAndConditions";

            userInfo.ApplicationKey = dataServiceSettings.ConfigurationParameters.TelnotorWalletAppKey;
            dataServiceSettings.DataServices = userInfo;
            string requestData = SerializarObjetoAJSON(userInfo);

            // Unlike RegisterUser, failures are not wrapped here; whatever HttpResponse or the
            // cast throws reaches the caller unchanged.
            var httpResponseService = (ResponseAutentication<bool>)await HttpResponse<bool>(ServiceType.PostRegisterTermsAndConditions, dataServiceSettings, requestData, NumberOfRetries);
            return httpResponseService.Data;
        }

        /// <summary>
        /// Authenticates with the credentials carried in DataServices, passing null as the JSON
        /// body, and returns a UserProfile built by getUserProfile.
        /// </summary>
        public static async Task<UserProfile> AuthenticateUser(UserAuthenticationCredentials userAuthenticationCredentials)
        {
            string descriptionMessageError = string.Empty;
            try
            {
                //VALIDAR CONEXION A INTERNET ANTES DE INICIAR TRANSACCION
                await App.ValidateAccesNetworkState();

                // Null credentials throw inside the try, so this exception also passes through
                // ControlExceptionWithIdMessageValidation in the catch.
                if (userAuthenticationCredentials == null)
                {
                    descriptionMessageError = "userAuthenticationCredentials: credenciales de autenticación nulas";
                    throw new AppNotificationException("Transacción declinada",
                        new Exception(descriptionMessageError),
                        "UtilitiesCoreWallet() => AuthenticateUser();",
                        descriptionMessageError, "");
                }

                DataServiceSettings dataServiceSettings = new DataServiceSettings
                {
                    ConfigurationParameters = App.ConfigurationParameters
                };
                dataServiceSettings.ConfigurationParameters.TransactionName = "AuthenticateUser";
                // Device must not be null; the application key set here is AppKey, written into
                // the caller's credentials before the call.
                userAuthenticationCredentials.Device.ApplicationKey = dataServiceSettings.ConfigurationParameters.AppKey;
                dataServiceSettings.ConfigurationParameters.Resource = "v2/auth/users";
                dataServiceSettings.DataServices = userAuthenticationCredentials;
                ResponseAutentication<UserAutenticationSolvitor> httpResponseService =
                    (ResponseAutentication<UserAutenticationSolvitor>)await HttpResponse<UserAutenticationSolvitor>(ServiceType.AutenticarUsuario, dataServiceSettings, null, NumberOfRetries);

                // App.TransactionAppKey is later appended to the EnrolledUsers resource paths in
                // TaskEnrolledUser and TaskTypeEnrolledUser, so those calls depend on a prior
                // successful authentication.
                App.TransactionAppKey = httpResponseService.Data.Ouod; //Guarda el valor de la Ouod del usuario logueado para posteriormente enrolarlo

                return getUserProfile(httpResponseService);
            }
            catch (Exception ex)
            {
                // Every failure, including the null-credentials one, goes through
                // ControlExceptionWithIdMessageValidation with the authentication message as its
                // fallback text.
                throw ex.ControlExceptionWithIdMessageValidation("UtilitiesCoreWallet() => AuthenticateUser()",
                                                    "¡Error! Se ha identificado una falla al intentar autenticar el usuario");
            }
        }

        /// <summary>
        /// Variant that authenticates with an external token: the JSON body carries a single token
        /// field, while the credentials still travel in DataServices. TransactionName stays
        /// "AuthenticateUser", the same as in the first version.
        /// </summary>
        public static async Task<UserProfile> AuthenticateUserV2(UserAuthenticationCredentials userAuthenticationCredentials,
                                                                 string tokenCiamAuthentication)
        {
            //VALIDAR CONEXION A INTERNET ANTES DE INICIAR TRANSACCION
            try
            {
                await App.ValidateAccesNetworkState();

                if (userAuthenticationCredentials == null)
                {
                    // The null test is on the credentials object; the token itself is not checked
                    // here and is serialized as null when missing.
                    throw new AppNotificationException("tokenSolvitor: token de credenciales de autenticación nulas");
                }

                DataServiceSettings dataServiceSettings = new DataServiceSettings
                {
                    ConfigurationParameters = App.ConfigurationParameters
                };
                dataServiceSettings.ConfigurationParameters.TransactionName = "AuthenticateUser";
                userAuthenticationCredentials.Device.ApplicationKey = dataServiceSettings.ConfigurationParameters.AppKey;
                dataServiceSettings.ConfigurationParameters.Resource = "v2/authv2/users";
                dataServiceSettings.DataServices = userAuthenticationCredentials;                
                var jsonBodyRequest = SerializarObjetoAJSON(new
                {
                    TokenSolvitor = tokenCiamAuthentication
                });
                ResponseAutentication<UserAutenticationSolvitor> httpResponseService =
                    (ResponseAutentication<UserAutenticationSolvitor>) await HttpResponse<UserAutenticationSolvitor>(ServiceType.UsuarioVerifyV2, dataServiceSettings, jsonBodyRequest, NumberOfRetries);

                // As in AuthenticateUser, the returned value becomes App.TransactionAppKey, which
                // the enrollment queries append to their resource paths.
                App.TransactionAppKey = httpResponseService.Data.Ouod; //Guarda el valor de la Ouod del usuario logueado para posteriormente enrolarlo

                return getUserProfile(httpResponseService);
            }
            catch (Exception ex)
            {
                throw ex.ControlExceptionWithIdMessageValidation("UtilitiesCoreWallet() => AuthenticateUserV2()",
                                                    "¡Error! Se ha identificado una falla al intentar autenticar el usuario");
            }
        }

        /// <summary>
        /// Retorna datos encapsulados provenientes de la comunicacion con el servicio que retorno el httpResponseService
        /// </summary>
        /// <param name="httpResponseService"></param>
        /// <returns></returns>
        private static UserProfile getUserProfile(ResponseAutentication<UserAutenticationSolvitor> httpResponseService)
        {
            // Copies the token, names, document type and number and the support flag; other
            // UserProfile fields, such as AcronymDocumentType, stay at their defaults. A null Data
            // or UserData throws NullReferenceException.
            return new UserProfile()
            {
                Token = httpResponseService.Data.Token,
                FirstName = httpResponseService.Data.UserData.FirstName,
                LastName = httpResponseService.Data.UserData.LastName,
                DocumentType = httpResponseService.Data.UserData.DocumentType,
                DocumentNumber = httpResponseService.Data.UserData.DocumentNumber,
                SupportDataCredito = httpResponseService.Data.UserData.SupportDataCredito
            };
        }

        /// <summary>
        /// Requests a token for one product account (extended type 2250) and returns it; every
        /// error comes out as an AppNotificationException with the token-generation messages.
        /// </summary>
        public static async Task<string> GenerateToken(string productAccountId)
        {
            try
            {
                //VALIDAR CONEXION A INTERNET ANTES DE INICIAR TRANSACCION
                await App.ValidateAccesNetworkState();

                DataServiceSettings dataServiceSettings = new DataServiceSettings
                {
                    ConfigurationParameters = App.ConfigurationParameters
                };
                dataServiceSettings.ConfigurationParameters.Resource = "v2/financial";
                dataServiceSettings.ConfigurationParameters.TransactionName = "GenerateToken";
                dataServiceSettings.DataServices =
                    GetParametersTransactionGenerateToken(dataServiceSettings.ConfigurationParameters, productAccountId);
                string requestData = SerializarObjetoAJSON(dataServiceSettings.DataServices as Transaction);
                var httpResponseService = await HttpResponse(ServiceType.GenerarToken, dataServiceSettings, requestData, NumberOfRetries);
                // The response type decides the result: a Transaction yields its Token, an
                // Exception is rethrown (and then wrapped by the catch), and anything else, such
                // as a list, yields an empty string.
                if (httpResponseService is Transaction)
                {
                    return (httpResponseService as Transaction).Token;
                }
                else if (httpResponseService is Exception)
                {
                    //Fallo el proceso
                    throw httpResponseService as Exception;
                }
                else
                {
                    //Lista con elementos
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                throw new AppNotificationException(ex.Message, ex)
                {
                    Source = "UtilitiesCoreWallet() => GenerateToken();",
                    DatabaseMessage = $"¡Error! No se pudo generar el token solicitado",
                    Observations = $"Han surgido fallas al intentar generar el token solicitado"
                };
            }
        }

        /// <summary>
        /// Returns object: the OTP string when getOTP is true, otherwise true on "00", and
        /// UserVerificationType.Questionnaire on "32". Callers must test the runtime type of the
        /// result before using it.
        /// </summary>
        public static async Task<object> GenerateTokenOTP(string destinationPhoneNumber = null, string userValidationCode = null, bool getOTP = false)
        {
            //VALIDAR CONEXION A INTERNET ANTES DE INICIAR TRANSACCION
            await App.ValidateAccesNetworkState();

            DataServiceSettings dataServiceSettings = new DataServiceSettings
            {
                ConfigurationParameters = App.ConfigurationParameters
            };
            dataServiceSettings.ConfigurationParameters.Resource = "v2/financial";
            dataServiceSettings.ConfigurationParameters.TransactionName = "GenerateTokenOTP";
            dataServiceSettings.DataServices =
                GetParametersTransactionGenerateTokenOTP(dataServiceSettings.ConfigurationParameters, destinationPhoneNumber, userValidationCode);
            (dataServiceSettings.DataServices as Transaction).DocumentType = null;
            string requestData = SerializarObjetoAJSON(dataServiceSettings.DataServices as Transaction);
            var httpResponseService = await HttpResponse(ServiceType.GenerarToken, dataServiceSettings, requestData, NumberOfRetries);

            Transaction transaction = httpResponseService as Transaction;

            // ResponseCode.Equals is called on the response's code, so a Transaction with a null
            // code throws NullReferenceException here instead of reaching the response-code
            // builder.
            if (transaction != null && transaction.ResponseCode.Equals("00"))
            {
                if (getOTP)
                {
                    return (httpResponseService as Transaction).OTP;
                }
                else
                {
                    return true;
                }
            }
            if (transaction != null && transaction.ResponseCode.Equals("32"))
            {
                return UserVerificationType.Questionnaire;
            }

            throw BadReponseInterfaceServiceDataCredito(transaction?.ResponseCode, "GenerateTokenOTP();",
                $"{transaction?.AdditionalRspData}|{transaction?.AdditionalData} - Peticion: {requestData}");
        }

        /// <summary>
        /// Checks the OTP typed by the user (extended type 5019). Returns true on "00" and
        /// UserVerificationType.Questionnaire on "32"; "55" is reported with
        /// MessageErrorValidationOtp, and other codes use the builder's default mapping.
        /// </summary>
        public static async Task<object> OTPValidation(string otp, string ownerUserOwnerDevice, string eMail, string phoneNumber,
            string userValidationCode = null)
        {
            //VALIDAR CONEXION A INTERNET ANTES DE INICIAR TRANSACCION
            await App.ValidateAccesNetworkState();

            DataServiceSettings dataServiceSettings = new DataServiceSettings
            {
                ConfigurationParameters = App.ConfigurationParameters
            };
            dataServiceSettings.ConfigurationParameters.Resource = "v2/financial";
            dataServiceSettings.ConfigurationParameters.TransactionName = "OTPValidation";
            dataServiceSettings.DataServices = GetParametersTransactionOTPValidation(dataServiceSettings.ConfigurationParameters, otp,
                ownerUserOwnerDevice, eMail, phoneNumber, userValidationCode);
            (dataServiceSettings.DataServices as Transaction).DocumentType = null;
            string requestData = SerializarObjetoAJSON(dataServiceSettings.DataServices as Transaction);
            var httpResponseService = await HttpResponse(ServiceType.GenerarToken, dataServiceSettings, requestData, NumberOfRetries);

            Transaction transaction = httpResponseService as Transaction;
            MessageCodeSolvitor? info = null;

            if (transaction != null && transaction.ResponseCode.Equals("00"))
            {
                return true;
            }
            if (transaction != null && transaction.ResponseCode.Equals("32"))
            {
                return UserVerificationType.Questionnaire;
            }
            if (transaction != null && transaction.ResponseCode.Equals("55"))
            {
                info = MessageErrorValidationOtp;
            }

            // The observations include the response texts but, unlike IdentityValidation, not the
            // serialized request, so the OTP is not copied into the exception.
            throw BadReponseInterfaceServiceDataCredito(transaction?.ResponseCode, "OTPValidation();",
                $"{transaction?.AdditionalRspData}|{transaction?.AdditionalData}", info);
        }

        /// <summary>
        /// Consulta de producto
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public static async Task<Transaction> GetUserProductInfo(int productId)
        {
            string descriptionMessageError = string.Empty;
            await App.ValidateAccesNetworkState();
            // The institution comes from the product's authorizer row in the local database; an
            // empty id stops the call before any request is sent.
            var institutionId = App.BDSQLite.SelectAuthorizerByProduct(productId).InstitutionId;
            if (string.IsNullOrEmpty(institutionId))
            {
                descriptionMessageError = "Transacción declinada. Producto no disponible. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
                throw new AppNotificationException("Transacción declinada",
                    new Exception(descriptionMessageError),
                    "UtilitiesCoreWallet() => GetUserProductInfo();",
                    descriptionMessageError, "");
            }

            DataServiceSettings dataServiceSettings = new DataServiceSettings
            {
                ConfigurationParameters = App.ConfigurationParameters
            };
            dataServiceSettings.ConfigurationParameters.Resource = "v2/financial";
            dataServiceSettings.ConfigurationParameters.TransactionName = "GetUserProductInfo";
            dataServiceSettings.DataServices = GetParametersTransactionQueryUserProduct(dataServiceSettings.ConfigurationParameters, institutionId);
            string requestData = SerializarObjetoAJSON(dataServiceSettings.DataServices as Transaction);
            var httpResponseService = await HttpResponse(ServiceType.GenerarToken, dataServiceSettings, requestData, NumberOfRetries);
            // A non-empty AdditionalData is the success signal, whatever the ResponseCode.
            // Otherwise a non-empty AdditionalRspData is lower-cased into the decline text, and
            // with neither a generic decline is thrown.
            if (!string.IsNullOrEmpty((httpResponseService as Transaction).AdditionalData))
            {
                return httpResponseService as Transaction;
            }
            else if (!string.IsNullOrEmpty((httpResponseService as Transaction).AdditionalRspData))
            {
                descriptionMessageError = $"Transacción declinada: {(httpResponseService as Transaction).AdditionalRspData.ToLower()}. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
                throw new AppNotificationException(
                    descriptionMessageError,
                    new Exception(descriptionMessageError),
                    "UtilitiesCoreWallet() => GetUserProductInfo();",
                    descriptionMessageError, "");
            }
            descriptionMessageError = "Transacción declinada. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
            throw new AppNotificationException(
                descriptionMessageError,
                new Exception(descriptionMessageError),
                "UtilitiesCoreWallet() => GetUserProductInfo();",
                descriptionMessageError, "");
        }

        /// <summary>
        /// Cuentas asociadas al usuario a partir del mismo producto
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public static async Task<List<AppAccountType>> GetAccountsAssociatedToUserProduct(int productId)
        {
            // Returns the product's accounts decoded from the response's AdditionalData, choosing
            // the debit or credit parser by its first character; errors are declines built from
            // the response text.
            string descriptionMessageError = string.Empty;
            await App.ValidateAccesNetworkState();
            var institutionId = App.BDSQLite.SelectAuthorizerByProduct(productId).InstitutionId;
            if (string.IsNullOrEmpty(institutionId))
            {
                descriptionMessageError = "Transacción declinada. Producto no disponible. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
                throw new AppNotificationException(descriptionMessageError,
                    new Exception(descriptionMessageError),
                    "UtilitiesCoreWallet() => GetAccountsAssociatedToUserProduct();",
                    descriptionMessageError, "");
            }

            DataServiceSettings dataServiceSettings = new DataServiceSettings
            {
                ConfigurationParameters = App.ConfigurationParameters
            };
            dataServiceSettings.ConfigurationParameters.Resource = "v2/financial";
            dataServiceSettings.ConfigurationParameters.TransactionName = "GetAccountsAssociatedToUserProduct";
            dataServiceSettings.DataServices = GetParametersTransactionAccountsAssociatedToUserProduct(dataServiceSettings.ConfigurationParameters, institutionId);
            string requestData = SerializarObjetoAJSON(dataServiceSettings.DataServices as Transaction);
            var httpResponseService = await HttpResponse(ServiceType.GenerarToken, dataServiceSettings, requestData, NumberOfRetries);
            string responseAccountsAssociatedToProduct = (httpResponseService as Transaction).AdditionalData;
            if (responseAccountsAssociatedToProduct != null)
            {
                // A first character of "D" selects the debit parser and "C" the credit parser; any
                // other character returns an empty list. An empty AdditionalData string makes
                // Substring throw ArgumentOutOfRangeException.
                string accountType = responseAccountsAssociatedToProduct.Substring(0, 1);
                List<AppAccountType> appAccountType = new List<AppAccountType>();

                if (accountType.Equals("D"))
                {
                    appAccountType = DeserializeProductDebitAccounts(
                    new AppAdditionalDataAccountDebitResponse()
                        .DeserializeAdditionalDataProductAccountsDebit(responseAccountsAssociatedToProduct));

                }
                else if (accountType.Equals("C"))
                {
                    appAccountType = DeserializeProductCreditAccounts(
                    new AppAdditionalDataAccountCreditResponse()
                        .DeserializeAdditionalDataProductAccountsCredit(responseAccountsAssociatedToProduct));
                }
                return appAccountType;
            }
            else if (!string.IsNullOrEmpty((httpResponseService as Transaction).AdditionalRspData))
            {
                // No account data but a "00" code gives the fixed decline for a card without
                // associated accounts.
                if ((httpResponseService as Transaction).ResponseCode == "00")
                {
                    throw new AppNotificationException("Tarjeta Sin Cuentas Asoc",
                        new Exception("Tarjeta Sin Cuentas Asoc"),
                        "UtilitiesCoreWallet() => GetMovementsAssociatedToUserAccount();",
                        "Transacción declinada: Tarjeta Sin Cuentas Asoc. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.", "");
                }
                else if ((httpResponseService as Transaction).AdditionalRspData.Contains("Error del Sistema") ||
                    (httpResponseService as Transaction).AdditionalRspData.ToLower().Contains("producto no disponible"))
                {
                    // "Error del Sistema" is matched case-sensitively and "producto no disponible"
                    // after lower-casing; both are reported as "Producto no activo".
                    throw new AppNotificationException("Transacción declinada",
                        new Exception("Producto no activo"),
                        "UtilitiesCoreWallet() => GetAccountsAssociatedToUserProduct();",
                    "Producto no activo", "");
                }
                // Any other response text is lower-cased into one decline message, used both for
                // the inner exception and as the database message.
                throw new AppNotificationException("Transacción declinada",
                    new Exception($"Transacción declinada: {(httpResponseService as Transaction).AdditionalRspData.ToLower()}. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia."),
                    "UtilitiesCoreWallet() => GetAccountsAssociatedToUserProduct();",
                    $"Transacción declinada: {(httpResponseService as Transaction).AdditionalRspData.ToLower()}. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.", "");
            }

            throw new AppNotificationException("Transacción declinada",
                new Exception("Transacción declinada. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia."),
                    "UtilitiesCoreWallet() => GetAccountsAssociatedToUserProduct();",
                "Transacción declinada. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.", "");
        }

        /// <summary>
        /// Consulta movimientos asociados a la cuenta
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public static async Task<List<AppMovement>> GetMovementsAssociatedToUserAccount(int productId, string idAccount)
        {
            // Fetches the account's movements (transaction type 38) and maps them with
            // DeserializeAccountMovements.
            string descriptionMessageError = string.Empty;
            //VALIDAR CONEXION A INTERNET ANTES DE INICIAR TRANSACCION
            await App.ValidateAccesNetworkState();

            var institutionId = App.BDSQLite.SelectAuthorizerByProduct(productId).InstitutionId;
            if (string.IsNullOrEmpty(institutionId))
            {
                descriptionMessageError = "Transacción declinada. Producto no disponible. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
                throw new AppNotificationException(descriptionMessageError,
                                        new Exception(descriptionMessageError),
                                        "UtilitiesCoreWallet() => GetMovementsAssociatedToUserAccount();",
                                        descriptionMessageError, "");
            }

            DataServiceSettings dataServiceSettings = new DataServiceSettings
            {
                ConfigurationParameters = App.ConfigurationParameters
            };
            dataServiceSettings.ConfigurationParameters.Resource = "v2/financial";
            dataServiceSettings.ConfigurationParameters.TransactionName = "GetMovementsAssociatedToUserAccount";
            dataServiceSettings.DataServices = GetParametersTransactionMovementsAssociatedToUserAccount(dataServiceSettings.ConfigurationParameters, institutionId, idAccount.ToString());
            string requestData = SerializarObjetoAJSON(dataServiceSettings.DataServices as Transaction);
            var httpResponseService = await HttpResponse(ServiceType.GenerarToken, dataServiceSettings, requestData, NumberOfRetries);
            string responseAccountMovements = (httpResponseService as Transaction).AdditionalData;
            // Any non-null AdditionalData, even an empty string, is handed to the parser; only
            // null takes the error path.
            if (responseAccountMovements != null)
            {
                return DeserializeAccountMovements(new AppLastMovement().DeserializeAdditionalDataAccountMovements(responseAccountMovements));
            }
            // Failures are built by ThrowAppNotificationExceptionAdditionalRsp from the response
            // code and text, with the given default message about the product having to be active;
            // a non-Transaction response passes null for both.
            throw AppNotificationExceptionExtension.ThrowAppNotificationExceptionAdditionalRsp((httpResponseService as Transaction)?.ResponseCode, (httpResponseService as Transaction)?.AdditionalRspData,
                        "Transacción declinada: para visualizar tus movimientos, el producto debe estar en estado ACTIVA.",
                        "UtilitiesCoreWallet() => GetMovementsAssociatedToUserAccount();");
        }

        /// <summary>
        /// Recarga telefónica
        /// </summary>
        /// <param name="transactionalRequestPhoneRecharge"></param>
        /// <returns></returns>
        public static async Task<bool> MakePhoneRechargeWithToken(PhoneRecharge transactionalRequestPhoneRecharge)
        {
            // Recharge: resolves the institution from the selected mobile operator, sends the 9570
            // request and returns true on "00".
            string descriptionMessageError = string.Empty;
            await App.ValidateAccesNetworkState();

            // The operator id goes through Convert.ToInt32, so a non-numeric text throws
            // FormatException before any request is sent.
            var institutionId = App.BDSQLite.SelectInstitutionIdByServicesProvider(Convert.ToInt32(transactionalRequestPhoneRecharge.IdSelectedMobileOperator)).InstitutionId;
            if (string.IsNullOrEmpty(institutionId))
            {
                descriptionMessageError = "Transacción declinada. Operador móvil no disponible. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
                throw new AppNotificationException("Transacción declinada",
                    new Exception(descriptionMessageError),
                    "UtilitiesCoreWallet() => MakePhoneRechargeWithToken();",
                    descriptionMessageError, "");
            }

            DataServiceSettings dataServiceSettings = new DataServiceSettings
            {
                ConfigurationParameters = App.ConfigurationParameters
            };
            dataServiceSettings.ConfigurationParameters.Resource = "v2/financial";
            dataServiceSettings.ConfigurationParameters.TransactionName = "MakePhoneRechargeWithToken";
            dataServiceSettings.DataServices = GetParametersTransactionPhoneRechargeWithToken(dataServiceSettings.ConfigurationParameters,
                transactionalRequestPhoneRecharge, institutionId);
            string requestData = SerializarObjetoAJSON(dataServiceSettings.DataServices as Transaction);
            var httpResponseService = await HttpResponse(ServiceType.GenerarToken, dataServiceSettings, requestData, NumberOfRetries);
            if ((httpResponseService as Transaction).ResponseCode.Equals("00"))
            {
                return true;
            }
            // On any code other than "00", the response text itself builds the exception through
            // the string extension ThrowAppNotificationExceptionAdditionalRsp.
            throw (httpResponseService as Transaction).AdditionalRspData.ThrowAppNotificationExceptionAdditionalRsp(
                        "UtilitiesCoreWallet() => MakePhoneRechargeWithToken();");
        }

        /// <summary>
        /// Registrar celular o cuenta
        /// </summary>
        /// <param name="accountRegistration"></param>
        /// <returns></returns>
        public static async Task<bool> RegisterAccount(AccountRegistration accountRegistration)
        {
            //VALIDAR CONEXION A INTERNET ANTES DE INICIAR TRANSACCION
            await App.ValidateAccesNetworkState();

            DataServiceSettings dataServiceSettings = new DataServiceSettings
            {
                ConfigurationParameters = App.ConfigurationParameters
            };
            dataServiceSettings.ConfigurationParameters.Resource = "v2/financial";
            dataServiceSettings.ConfigurationParameters.TransactionName = "RegisterAccount";
            dataServiceSettings.DataServices = GetParametersTransactionAccountRegistrationWithToken(dataServiceSettings.ConfigurationParameters,
                accountRegistration);
            string requestData = SerializarObjetoAJSON(dataServiceSettings.DataServices as Transaction);
            var httpResponseService = await HttpResponse(ServiceType.GenerarToken, dataServiceSettings, requestData, NumberOfRetries);
            // Success is tested with Contains, so the check passes for any response code that has
            // "00" inside it; the recharge and transfer methods compare with Equals instead.
            if ((httpResponseService as Transaction).ResponseCode.Contains("00"))
            {
                return true;
            }
            throw (httpResponseService as Transaction).AdditionalRspData.ThrowAppNotificationExceptionAdditionalRsp("UtilitiesCoreWallet() => RegisterAccount();");
        }

        /// <summary>
        /// Transferencia entre cuentas registradas
        /// </summary>
        /// <param name="transferBetweenAccounts"></param>
        /// <returns></returns>
        public static async Task<bool> TransfersBetweenRegisteredAccountWithToken(TransferBetweenAccounts transferBetweenAccounts)
        {
            //VALIDAR CONEXION A INTERNET ANTES DE INICIAR TRANSACCION
            await App.ValidateAccesNetworkState();

            DataServiceSettings dataServiceSettings = new DataServiceSettings
            {
                ConfigurationParameters = App.ConfigurationParameters
            };
            dataServiceSettings.ConfigurationParameters.Resource = "v2/financial";
            dataServiceSettings.ConfigurationParameters.TransactionName = "TransfersBetweenRegisteredAccountWithToken";
            dataServiceSettings.DataServices = GetParametersTransactionTransfersBetweenRegisteredAccountWithToken(dataServiceSettings.ConfigurationParameters,
                transferBetweenAccounts);
            string requestData = SerializarObjetoAJSON(dataServiceSettings.DataServices as Transaction);
            var httpResponseService = await HttpResponse(ServiceType.GenerarToken, dataServiceSettings, requestData, NumberOfRetries);
            // Returns true only on exactly "00"; any other code makes the response text build the
            // exception.
            if ((httpResponseService as Transaction).ResponseCode.Equals("00"))
            {
                return true;
            }
            throw (httpResponseService as Transaction).AdditionalRspData.ThrowAppNotificationExceptionAdditionalRsp("UtilitiesCoreWallet() => TransfersBetweenRegisteredAccountWithToken();");
        }

        /// <summary>
        /// Consultar factura por referencia
        /// </summary>
        /// <returns></returns>
        public static Task<Transaction> ConsultInvoice(Invoice invoice)
        {
            // Both invoice operations share ExecuteTransactionInvoice; the name string picks the
            // builder and also becomes TransactionName and the error source label.
            return ExecuteTransactionInvoice("ConsultInvoice", invoice);
        }

        /// <summary>
        /// Pagar factura
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        public static Task<Transaction> PayUtilityBills(Invoice invoice)
        {
            return ExecuteTransactionInvoice("PayUtilityBills", invoice);
        }

        /// <summary>
        /// Ejecuta les servicios de transacciones para la gestión de Facturas/servicios
        /// </summary>
        private static async Task<Transaction> ExecuteTransactionInvoice(string transactionName,
            Invoice invoice)
        {
            string descriptionMessageError = string.Empty;
            await App.ValidateAccesNetworkState();

            DataServiceSettings dataServiceSettings = new DataServiceSettings
            {
                ConfigurationParameters = App.ConfigurationParameters
            };
            dataServiceSettings.ConfigurationParameters.Resource = "v2/financial";
            dataServiceSettings.ConfigurationParameters.TransactionName = transactionName;

            // The provider lookup runs after the settings are prepared but before a builder is
            // chosen; an empty institution id throws with the operation's name in Source.
            var institutionId = App.BDSQLite.SelectInstitutionIdByServicesProvider(Convert.ToInt32(invoice.IdSelectedServiceProvider)).InstitutionId;
            if (string.IsNullOrEmpty(institutionId))
            {
                descriptionMessageError = "Transacción declinada. Proveedor de servicio no disponible. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
                throw new AppNotificationException("Transacción declinada",
                    new Exception(descriptionMessageError),
                    $"UtilitiesCoreWallet() => {transactionName};",
                    descriptionMessageError, "");
            }

            // Only "ConsultInvoice" and "PayUtilityBills" select a builder; any other name leaves
            // DataServices unset before GenericResponseTransaction runs.
            if (transactionName == "ConsultInvoice")
            {
                dataServiceSettings.DataServices = GetParametersTransactionPaymentReference(
                    dataServiceSettings.ConfigurationParameters, institutionId, invoice);
            }
            else
            if (transactionName == "PayUtilityBills")
            {
                dataServiceSettings.DataServices = GetParametersTransactionInvoicePaymentWithToken(
                    dataServiceSettings.ConfigurationParameters, institutionId, invoice);
            }

            // Sending, response checks and errors for the chosen request are handled by the
            // GenericResponseTransaction extension, labelled with this operation's name.
            return await dataServiceSettings.GenericResponseTransaction($"UtilitiesCoreWallet() => {transactionName};");
        }

        /// <summary>
        /// Eliminar cuenta registrada 
        /// </summary>
        /// <param name="idRegisteredAccount"></param>
        /// <returns></returns>
        public static async Task<bool> DeleteRegisteredAccount(string idRegisteredAccount)
        {
            // Deletes a registered account by id. A boolean response is returned as it is; a
            // string response counts as success only when it is JSON with a true "succeeded"
            // property.
            string descriptionMessageError = string.Empty;
            var DataServices = DefineSettingsServiceDeleteRegisteredAccount(idRegisteredAccount);
            DataServices.ConfigurationParameters.TransactionName = "DeleteRegisteredAccount";
            var httpResponseService = await HttpResponse(ServiceType.GenerarToken, DataServices, null, NumberOfRetries);
            // A string response is parsed as JSON before any check, so a string that is not JSON
            // throws from JObject.Parse; a JSON object with "succeeded" false falls through to the
            // decline branches.
            JObject jsonResult = httpResponseService is string ? JObject.Parse(httpResponseService as string) : null;
            if (httpResponseService is bool)
            {
                return (bool)httpResponseService;
            }
            else if (jsonResult != null && jsonResult.ContainsKey("succeeded") && (bool)jsonResult.GetValue("succeeded"))
            {
                return (bool)jsonResult.GetValue("succeeded");
            }
            else if (!string.IsNullOrEmpty((httpResponseService as Transaction)?.AdditionalRspData))
            {
                // A Transaction response with text gives a decline built from that text in lower
                // case; any other shape ends in the generic decline below.
                descriptionMessageError = $"Transacción declinada: {(httpResponseService as Transaction).AdditionalRspData.ToLower()}. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
                throw new AppNotificationException("Transacción declinada",
                    new Exception(descriptionMessageError),
                    "UtilitiesCoreWallet() => DeleteRegisteredAccount();",
                    descriptionMessageError, "");
            }
            descriptionMessageError = "Transacción declinada. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
            throw new AppNotificationException("Transacción declinada",
                new Exception(descriptionMessageError),
                "UtilitiesCoreWallet() => DeleteRegisteredAccount();",
                descriptionMessageError, "");
        }

        /// <summary>
        /// Tarea para sincronizar as tablas de DATOS DEL PROPIETARIO
        /// </summary>
        /// <returns>True: Si se realiza la sincronización de forma exitosa, en caso contrario es false.</returns>
        public static async Task<bool> ManageSynchronizationOwnerTables()
        {
            //VALIDAR CONEXIÓN A INTERNET ANTES DE INICIAR TRANSACCION
            await App.ValidateAccesNetworkState();

            // Owner-table sync: DefineSettingsServiceSynchronizationOwnerTables builds the URL,
            // decides full versus incremental data and may consume App.FullSynchronizationData.
            DataServiceSettings SyncSettings = DefineSettingsServiceSynchronizationOwnerTables();
            SyncSettings.ConfigurationParameters.TransactionName = "ManageSynchronizationOwnerTables";
            var responseSyncOwner = await HttpResponseSync(SyncSettings, NumberOfRetries);
            // An empty or null body is treated as a service error and stops before the local
            // tables are touched.
            if (string.IsNullOrEmpty(responseSyncOwner))
            {
                string descriptionMessageError = "La propiedad, dataFormatJson, que mapea la respuesta del servicio en la sincronización, es nula.  Lo que define un error en la respuesta del servicio";
                throw new AppNotificationException("Transacción declinada",
                    new Exception(descriptionMessageError),
                    "UtilitiesCoreWallet() => ManageSynchronizationOwnerTables();",
                    descriptionMessageError, "");
            }

            // The same FullSynchronizationData flag that shaped the URL is passed to
            // SynchronizationTables together with the JSON text.
            bool successfulSynchronized = App.BDSQLite.SynchronizationTables(Telnotor.Net.Mobile.Wallet.Core.DataAccess.DataBase.DataFormatToSynchronized.Json, responseSyncOwner, (SyncSettings.DataServices as SyncInformation).FullSynchronizationData);

            //Si la propiedad fullSynchronizationData es true, quiere decir que trae la información completa del historico de las tablas tenidas en cuenta en la sincronización
            if (successfulSynchronized)
            {
                // The preferences are written only after a successful sync;
                // DefineSettingsServiceSynchronizationOwnerTables falls back to this stored time
                // when the OwnerDevice table has no date.
                Xamarin.Essentials.Preferences.Set("OwnerTablesSynchronized", true);
                Xamarin.Essentials.Preferences.Set("OwnerTablesSynchronized_lastDateUpdated", DateTime.Now);
            }
            return successfulSynchronized;
        }

        /// <summary>
        /// Tarea para sincronizar as tablas de DATOS LOS PRODUCTOS
        /// </summary>
        /// <returns>True: Si se realiza la sincronización de forma exitosa, en caso contrario es false.</returns>
        public static async Task<bool> ManageSynchronizationUserTables(bool subOneToTime = false)
        {
            // Syncs the user's tables through "synchronizer/tables/user", posting the request
            // built by GetUserTableRequest, and returns the result of the local
            // SynchronizationTables call.
            string descriptionMessageError = string.Empty;
            try
            {
                //VALIDAR CONEXIÓN A INTERNET ANTES DE INICIAR TRANSACCION
                await App.ValidateAccesNetworkState();

                DataServiceSettings SyncSettings;
                UserTableRequest userTableRequest = GetUserTableRequest();
                if (userTableRequest != null)
                {
                    SyncSettings = new DataServiceSettings
                    {
                        ConfigurationParameters = App.ConfigurationParameters
                    };
                    SyncSettings.ConfigurationParameters.Resource = "synchronizer/tables/user";
                    // subOneToTime moves the last update time one minute back, so a stored 10:30
                    // is sent as 10:29; a null time stays null and still means a full sync.
                    if (subOneToTime)
                    {
                        userTableRequest.LastUpdateDate = (userTableRequest.LastUpdateDate != null) ?
                            userTableRequest.LastUpdateDate = ((DateTime)userTableRequest.LastUpdateDate).AddMinutes(-1) : (DateTime?)null;
                    }
                    //Parse data as Json from the object to send to the web service, so that the service can synchronize
                    string responseUserProductsSyncRequest = SerializarObjetoAJSON(userTableRequest);
                    // The response object's ToString text is what gets synchronized, and full data
                    // is assumed exactly when LastUpdateDate is null; a null response throws the
                    // decline below.
                    var responseUserProductsSync = await HttpResponse(ServiceType.PostRegisterTermsAndConditions, SyncSettings, responseUserProductsSyncRequest, NumberOfRetries);
                    if (responseUserProductsSync == null)
                    {
                        descriptionMessageError = "La propiedad, dataFormatJson, que mapea la respuesta del servicio en la sincronización, es nula.  Lo que define un error en la respuesta del servicio";
                        throw new AppNotificationException("Transacción declinada",
                            new Exception(descriptionMessageError),
                            "UtilitiesCoreWallet() => ManageSynchronizationUserTables();",
                            descriptionMessageError, "");
                    }
                    //Si la propiedad fullSynchronizationData es true, quiere decir que trae la información completa del historico de las tablas tenidas en cuenta en la sincronización
                    return App.BDSQLite.SynchronizationTables(Telnotor.Net.Mobile.Wallet.Core.DataAccess.DataBase.DataFormatToSynchronized.Json,
                        responseUserProductsSync.ToString(), (userTableRequest.LastUpdateDate == null));
                }
                return false;
            }
            catch (AppNotificationException)
            {
                // AppNotificationException passes unchanged, so the declines from above and from
                // GetUserTableRequest keep their text; any other exception is wrapped with its
                // message appended.
                throw;
            }
            catch (Exception ex)
            {
                descriptionMessageError = $"Se han encontrado fallas al intentar sincronizar las tablas de usuario: {ex.Message}";
                throw new AppNotificationException("Transacción declinada",
                    new Exception(descriptionMessageError),
                    "UtilitiesCoreWallet() => ManageSynchronizationUserTables();",
                    descriptionMessageError, "");
            }

        }

        /// <summary>
        /// Método para obtener y armar la petición necesaria para la sincronización de las tablas del usuario
        /// </summary>
        /// <returns></returns>
        private static UserTableRequest GetUserTableRequest()
        {
            UserProfile userProfileAuthentication = UtilitiesCachedData.GetAuthenticatedUserProfile();
            string descriptionMessageError = string.Empty;
            // A cached profile is required; without one this throws with the
            // ManageSynchronizationUserTables source, which that caller rethrows unchanged.
            if (userProfileAuthentication == null)
            {
                descriptionMessageError = $"la propiedad {nameof(userProfileAuthentication)}, es nula";
                throw new AppNotificationException("Transacción declinada",
                    new Exception(descriptionMessageError),
                    "UtilitiesCoreWallet() => ManageSynchronizationUserTables();",
                    descriptionMessageError, "");
            }

            DateTime? lastDateUpdated = null;

            // Only the first OwnerUserOwnerDevice row is considered, and its date is used only
            // when its OwnerUser, as text, equals the Id of the local OwnerUser with the profile's
            // document number. In every other case LastUpdateDate is null, which the caller treats
            // as a full sync.
            Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table.OwnerUserOwnerDevice SyncUserProducts = App.BDSQLite.GetTableInfo<Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table.OwnerUserOwnerDevice>().FirstOrDefault();
            Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table.OwnerUser ownerUser = App.BDSQLite.GetTableInfo<Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table.OwnerUser>().Find(x => x.DocumentNumber == userProfileAuthentication.DocumentNumber);
            if (ownerUser != null && SyncUserProducts != null)
            {
                if (ownerUser.Id == SyncUserProducts.OwnerUser.ToString())
                {
                    lastDateUpdated = SyncUserProducts.LastDateUpdated;
                }
            }

            // DeviceId comes from the device-info plugin, DocumentType from the profile's
            // OwnersDocumentsTypes, and the app key and database major version from the app's
            // configuration and owner store.
            return new UserTableRequest
            {
                DeviceId = CrossDeviceInfo.Current.Id,
                DocumentNumber = userProfileAuthentication.DocumentNumber,
                DocumentType = userProfileAuthentication.OwnersDocumentsTypes,
                ApplicationKey = App.ConfigurationParameters.TelnotorWalletAppKey,
                DataBaseMajorVersion = App.OwnerStore.DataBaseMajorVersion.ToString(),
                LastUpdateDate = lastDateUpdated
            };
        }

        public static async Task<bool> CheckAppVersion()
        {
            try
            {
                // A CurrentVersion of "2.5.1" gives "2", "5" and "1"; a version with fewer than
                // three dot-separated parts throws IndexOutOfRangeException, which the catch
                // wraps.
                string[] appVersionParts = Xamarin.Essentials.VersionTracking.CurrentVersion.Split('.');
                DataServiceSettings dataServiceSettings = DefineSettingsServiceCheckAppVersion(appVersionParts[0], appVersionParts[1], appVersionParts[2]);
                dataServiceSettings.ConfigurationParameters.TransactionName = "CheckAppVersion";
                //Si parsea a Object, indica que obtuvo respuesta del Servicio
                string responseService = string.Empty;
                responseService = await HttpResponseSync(dataServiceSettings, NumberOfRetries);
                // An empty body means false. Otherwise the JSON's "data" property is passed to
                // Convert.ToBoolean; a missing property reads as null, which converts to false.
                if (string.IsNullOrEmpty(responseService))
                    return false;
                var responseDeserialized = JsonConvert.DeserializeObject<dynamic>(responseService);
                if (Convert.ToBoolean(responseDeserialized.data))
                {
                    return true;
                }
                return false;
            }
            catch(Exception ex)
            {
                // Any failure, from the version split, the request or the JSON, becomes one
                // AppNotificationException with the original as inner exception.
                throw new AppNotificationException(ex.Message, ex)
                {
                    Source = "UtilitiesCoreWallet() => CheckAppVersion()",
                    DatabaseMessage = $"¡Error! Se ha producido un error al analizar la versión instalada por el usuario",
                    Observations = $"No fue posible validar si existe una nueva versión para actualizar por parte del usuario"
                };
            }
        }

        /// <summary>
        /// Verificar si el usuario esta enrolado
        /// </summary>
        /// <param name="consultEnrolledUser"></param>
        /// <param name="userDataCredito"></param>
        /// <returns></returns>
        public static async Task<bool> TaskEnrolledUser(bool consultEnrolledUser, UserDataCredito userDataCredito = null)
        {
            // Checks or records enrollment. With consultEnrolledUser true it queries
            // "EnrolledUsers/" plus App.TransactionAppKey with an empty body; otherwise it posts
            // userDataCredito when given, and returns false when it is null.
            string descriptionMessageError = string.Empty;
            try
            {
                //VALIDAR CONEXIÓN A INTERNET ANTES DE INICIAR TRANSACCION
                await App.ValidateAccesNetworkState();


                //Cliente VIP
                if (UtilitiesCachedData.GetAuthenticatedUserProfile().DocumentNumber == "1234567890" && DateTime.Now <= App.DateLimitSesionUserForValidateInStore)
                {
                    return true;
                }

                DataServiceSettings dataServiceSettings = new DataServiceSettings
                {
                    ConfigurationParameters = App.ConfigurationParameters
                };

                dataServiceSettings.ConfigurationParameters.Resource = "EnrolledUsers";
                dataServiceSettings.ConfigurationParameters.TransactionName = "TaskEnrolledUser";

                if (consultEnrolledUser)
                {
                    dataServiceSettings.ConfigurationParameters.Resource = $"{dataServiceSettings.ConfigurationParameters.Resource}/{App.TransactionAppKey}";

                    // The awaited object is cast to bool, so a response of another type throws
                    // InvalidCastException, which the catch turns into the decline below.
                    return (bool)await HttpResponse<bool>(ServiceType.ValidateResponseService, dataServiceSettings, string.Empty, NumberOfRetries);
                }
                else if (userDataCredito != null)
                {
                    dataServiceSettings.DataServices = userDataCredito;
                    if (dataServiceSettings.DataServices == null)
                    {
                        return false;
                    }
                    string requestData = SerializarObjetoAJSON(dataServiceSettings.DataServices as UserDataCredito);
                    return (bool)await HttpResponse<bool>(ServiceType.ValidateResponseService, dataServiceSettings, requestData, NumberOfRetries);
                }
                return false;
            }
            catch (Exception ex)
            {
                // Every failure, including a missing cached profile, becomes a decline whose inner
                // message starts with the not-responding text and ends with the original message.
                descriptionMessageError = $"El servicio de validación de enrolamiento no responde. {ex.Message}";
                throw new AppNotificationException("Transacción declinada",
                    new Exception(descriptionMessageError),
                    "UtilitiesCoreWallet() => TaskEnrolledUser();",
                    descriptionMessageError, "");
            }
        }

        /// <summary>
        /// Verificar el típo de enrolamiento del usuario 0: Ninguno, 1: BaseInterna, 2: TyC, 3: OTP, 4: Bandido
        /// </summary>
        /// <returns>false: Ninguno, true: Algún típo de enrolamiento</returns>
        public static async Task<bool> TaskTypeEnrolledUser()
        {
            // Reads the user's enrollment type from "EnrolledUsers/typeenrolledusers/" plus
            // App.TransactionAppKey and reduces it to a boolean.
            string descriptionMessageError = string.Empty;
            try
            {
                //VALIDAR CONEXIÓN A INTERNET ANTES DE INICIAR TRANSACCION
                await App.ValidateAccesNetworkState();

                //Cliente VIP
                if (UtilitiesCachedData.GetAuthenticatedUserProfile().DocumentNumber == "1234567890" && DateTime.Now <= App.DateLimitSesionUserForValidateInStore)
                {
                    return true;
                }

                DataServiceSettings dataServiceSettings = new DataServiceSettings
                {
                    ConfigurationParameters = App.ConfigurationParameters
                };
                dataServiceSettings.ConfigurationParameters.Resource = $"EnrolledUsers/typeenrolledusers";
                dataServiceSettings.ConfigurationParameters.TransactionName = "TaskTypeEnrolledUser";

                dataServiceSettings.ConfigurationParameters.Resource = $"{dataServiceSettings.ConfigurationParameters.Resource}/{App.TransactionAppKey}";

                object serviceTypeEnrolled = await HttpResponse(ServiceType.ValidateResponseService, dataServiceSettings, string.Empty, NumberOfRetries);
                // The response is cast to string, so a non-string answer throws
                // InvalidCastException; an empty or null one throws the decline; both are caught
                // and rewrapped by the catch.
                if (string.IsNullOrEmpty((string)serviceTypeEnrolled))
                {
                    descriptionMessageError = $"Respuesta del servicio vacia o no valida";
                    throw new AppNotificationException("Transacción declinada",
                        new Exception(descriptionMessageError),
                        "UtilitiesCoreWallet() => TaskTypeEnrolledUser();",
                        descriptionMessageError, "");
                }

                dynamic json = JsonConvert.DeserializeObject<dynamic>(serviceTypeEnrolled as string);
                // enrolledType is read dynamically from the JSON; a missing field or a non-numeric
                // value throws a binder or conversion exception, also wrapped by the catch.
                int enrolledType = json.data.enrolledType;

                // None and InternalDataBase give false; every other value, including numbers the
                // enum does not name, gives true.
                if (enrolledType == (int)Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators.TypeEnrolledUser.None ||
                    enrolledType == (int)Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators.TypeEnrolledUser.InternalDataBase)
                {
                    //1: los usuarios antigüos (enrolados) de la Base Interna (migración)
                    //0: los que no presenta ningun tipo de enrolamiento
                    return false;
                }
                else
                {
                    //2: pasan los que aceptan T&C
                    //3: pasan los que aceptan OTP
                    //4: pasan los que aceptan Bandido
                    return true;
                }
            }
            catch (Exception ex)
            {
                descriptionMessageError = $"El servicio de validación de enrolamiento no responde. {ex.Message}";
                throw new AppNotificationException("Transacción declinada",
                    new Exception(descriptionMessageError),
                    "UtilitiesCoreWallet() => TaskTypeEnrolledUser();",
                    descriptionMessageError, "");
            }
        }

        /// <summary>
        /// Returns the store URL from App.OwnerStore, or the page-not-available constant when there
        /// is no store or its URL is empty.
        /// </summary>
        public static string GetUrlStoreByPlatform()
        {
            string urlStore = string.Empty;
            var ownerStore = App.OwnerStore;
            if (ownerStore != null)
            {
                urlStore = ownerStore.URL;
            }
            return string.IsNullOrEmpty(urlStore) ? url_Error_404_paginaNonoDisponible : urlStore;
        }

        /// <summary>
        /// Método de control para casos donde se defina de forma global el accionar del btn de error
        /// y solo se pueda visualizar la pantalla de login.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void App_EventHandlerActionBtnError(object sender, EventArgs e)
        {
            // Marks the session inactive in preferences before resetting the main page, so the
            // stored flag is already false when the new page loads.
            Xamarin.Essentials.Preferences.Set("ActiveSession", false);
            AppNavigationPage.SetMainPage();
        }
        #endregion


        #region Specific transaction data filling — En revisión

        /// <summary>
        /// Consultar tirilla
        /// </summary>
        /// <returns></returns>
        public static async Task<Transaction> GetTirilla(Invoice invoice)
        {
            // Opens a loading pop-up with "Cargando..." before the network check, then fetches a
            // payment receipt through the 9003 request.
            string descriptionMessageError = string.Empty;
            await UtilitiesCoreWalletExtension.CallControlLoadingPopUp("Cargando...");
            //VALIDAR CONEXION A INTERNET ANTES DE INICIAR TRANSACCION
            await App.ValidateAccesNetworkState();

            DataServiceSettings dataServiceSettings = new DataServiceSettings
            {
                ConfigurationParameters = App.ConfigurationParameters
            };
            dataServiceSettings.ConfigurationParameters.Resource = "v2/financial";
            dataServiceSettings.ConfigurationParameters.TransactionName = "GetTirilla";

            // Provider lookup the same as in ExecuteTransactionInvoice; an empty institution id
            // throws before any request.
            var institutionId = App.BDSQLite.SelectInstitutionIdByServicesProvider(Convert.ToInt32(invoice.IdSelectedServiceProvider)).InstitutionId;
            if (string.IsNullOrEmpty(institutionId))
            {
                descriptionMessageError = "Transacción declinada.  Proveedor de servicio no disponible. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
                throw new AppNotificationException("Transacción declinada",
                    new Exception(descriptionMessageError),
                    "UtilitiesCoreWallet() => GetTirilla();",
                    descriptionMessageError, "");
            }

            dataServiceSettings.DataServices = GetParametersTransactionInvoiceTirilla(
                dataServiceSettings.ConfigurationParameters, institutionId, invoice);

            string requestData = SerializarObjetoAJSON(dataServiceSettings.DataServices as Transaction);
            var httpResponseService = await HttpResponse(ServiceType.GenerarToken, dataServiceSettings, requestData, NumberOfRetries);
            Transaction response = httpResponseService as Transaction;

            // On "00" the whole response is returned; otherwise a non-empty AdditionalRspData is
            // shown in lower case, and without it a generic decline is thrown. A null response
            // throws NullReferenceException when ResponseCode is read.
            if (response.ResponseCode.Equals("00"))
            {
                return response;
            }
            else if (!string.IsNullOrEmpty((httpResponseService as Transaction).AdditionalRspData))
            {
                descriptionMessageError = $"Transacción declinada: {(httpResponseService as Transaction).AdditionalRspData.ToLower()}. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
                throw new AppNotificationException("Transacción declinada",
                    new Exception(descriptionMessageError),
                    "UtilitiesCoreWallet() => GetTirilla();",
                    descriptionMessageError, "");
            }
            descriptionMessageError = "Transacción declinada. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
            throw new AppNotificationException("Transacción declinada",
                    new Exception(descriptionMessageError),
                    "UtilitiesCoreWallet() => GetTirilla();",
                    descriptionMessageError, "");
        }

        /// <summary>
        /// Bloqueo de tarjeta
        /// </summary>
        /// <param name="pan"></param>
        /// <returns></returns>
        public static async Task<Transaction> BlockCard(string pan, string CardExpiryDate)
        {
            // Sends the block request through ServiceType.BlockCard and closes the loading pop-up
            // on every path before returning or throwing.
            string descriptionMessageError = string.Empty;
            try
            {
                //VALIDAR CONEXION A INTERNET ANTES DE INICIAR TRANSACCION
                await App.ValidateAccesNetworkState();

                DataServiceSettings dataServiceSettings = new DataServiceSettings
                {
                    ConfigurationParameters = App.ConfigurationParameters
                };
                dataServiceSettings.ConfigurationParameters.Resource = "v2/financial";
                dataServiceSettings.ConfigurationParameters.TransactionName = "BlockCard";

                // The institution comes from the product id held in CachedData.OptionSelected, not
                // from a parameter.
                string InstitutionId = App.BDSQLite.SelectAuthorizerByProduct(CachedData.OptionSelected).InstitutionId;

                dataServiceSettings.DataServices = GetParametersForBlockCard(dataServiceSettings.ConfigurationParameters, pan, CardExpiryDate, InstitutionId);
                string requestData = SerializarObjetoAJSON(dataServiceSettings.DataServices as Transaction);
                var httpResponseService = await HttpResponse(ServiceType.BlockCard, dataServiceSettings, requestData, NumberOfRetries);
                if ((httpResponseService as Transaction).ResponseCode.Equals("00"))
                {
                    await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                    return httpResponseService as Transaction;
                }
                else if (!string.IsNullOrEmpty((httpResponseService as Transaction).AdditionalRspData))
                {
                    await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                    descriptionMessageError = $"Transacción declinada: {(httpResponseService as Transaction).AdditionalRspData.ToLower()}. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
                    throw new AppNotificationException("Transacción declinada",
                        new Exception(descriptionMessageError),
                        "UtilitiesCoreWallet() => BlockCard();",
                        descriptionMessageError, "");
                }
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                descriptionMessageError = "Transacción declinada. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
                throw new AppNotificationException("Transacción declinada",
                        new Exception(descriptionMessageError),
                        "UtilitiesCoreWallet() => BlockCard();",
                        descriptionMessageError, "");
            }
            catch (Exception ex)
            {
                // The catch also receives the declines thrown inside the try, so they are
                // rewrapped: the final inner message is the not-responding text followed by the
                // earlier message, and CloseControlLoadingPopUp runs a second time on those paths.
                await AdministratorPopUpNavegation.Instance.CloseControlLoadingPopUp();
                descriptionMessageError = $"El servicio de bloqueo de tarjeta no responde. {ex.Message}";
                throw new AppNotificationException("Transacción declinada",
                        new Exception(descriptionMessageError),
                        "UtilitiesCoreWallet() => BlockCard();",
                        descriptionMessageError, "");
            }

        }

        /// <summary>
        /// Desloqueo de tarjeta
        /// </summary>
        /// <param name="token"></param>
        /// <param name="productId"></param>
        /// <returns></returns>
        public static async Task<Transaction> UnblockCard(string token, int productId)
        {
            //VALIDAR CONEXION A INTERNET ANTES DE INICIAR TRANSACCION
            await App.ValidateAccesNetworkState();

            DataServiceSettings dataServiceSettings = new DataServiceSettings();
            dataServiceSettings.ConfigurationParameters = App.ConfigurationParameters;
            dataServiceSettings.ConfigurationParameters.Resource = "v2/financial";
            dataServiceSettings.ConfigurationParameters.TransactionName = "UnblockCard";

            string InstitutionId = App.BDSQLite.SelectAuthorizerByProduct(productId).InstitutionId;

            // Institution comes from the authorizer of the given productId; the 5016 request is
            // sent and its answer interpreted by the GenericResponseTransaction extension.
            dataServiceSettings.DataServices = GetParametersForUnblockCard(dataServiceSettings.ConfigurationParameters, token, InstitutionId);
            return await dataServiceSettings.GenericResponseTransaction($"UtilitiesCoreWallet() => UnblockCard();");
        }

        /// <summary>
        /// Obtener llaves dinamicas
        /// </summary>
        /// <param name="typeKey"></param>
        /// <param name="TypeKeyAddress"></param>
        /// <returns></returns>
        public static async Task<string> GetDynamicSecurityKeys(TypeKeySecurity typeKey, TypeSecurityKeyAddress TypeKeyAddress)
        {
            // Requests one dynamic key of the given type and returns its KeyData text;
            // GetOrRefreshBothKeys and GetOrRefreshKWP call it.
            string descriptionMessageError = string.Empty;
            try
            {
                //VALIDAR CONEXION A INTERNET ANTES DE INICIAR TRANSACCION
                await App.ValidateAccesNetworkState();

                DataServiceSettings dataServiceSettings = new DataServiceSettings
                {
                    ConfigurationParameters = App.ConfigurationParameters
                };
                dataServiceSettings.ConfigurationParameters.Resource = "v2/financial";
                dataServiceSettings.ConfigurationParameters.TransactionName = "GetDynamicSecurityKeys";

                dataServiceSettings.DataServices = GetParametersTransactionDynamicSecurityKey(dataServiceSettings.ConfigurationParameters, typeKey, TypeKeyAddress);
                string requestData = SerializarObjetoAJSON(dataServiceSettings.DataServices as Transaction);
                // The answer is expected as a list of Transactions; any other shape makes the
                // as-cast null and leads to the decline.
                var httpResponseService = await HttpResponse(ServiceType.GenerarToken, dataServiceSettings, requestData, NumberOfRetries) as List<Transaction>;

                if (httpResponseService != null)
                {
                    // The list must contain a 0810 entry with code "00" and a 0800 entry; the key
                    // is taken from the 0800 entry, so the order inside the list does not matter.
                    var transactionValid = httpResponseService.Find(tx => tx.MessageType == "0810");
                    if (transactionValid != null && transactionValid.ResponseCode.Equals("00"))
                    {
                        var transactionKey = httpResponseService.Find(tx => tx.MessageType == "0800");
                        if (transactionKey != null)
                        {
                            return transactionKey.KeyData;
                        }
                    }
                }
                descriptionMessageError = $"Transacción declinada. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
                throw new AppNotificationException("Transacción declinada",
                    new Exception(descriptionMessageError),
                    "UtilitiesCoreWallet() => GetDynamicSecurityKeys();",
                    descriptionMessageError, "");
            }
            catch (Exception)
            {
                // The catch turns every failure, including the decline thrown just above, into the
                // same generic decline without keeping the original exception.
                descriptionMessageError = $"Transacción declinada. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
                throw new AppNotificationException("Transacción declinada",
                    new Exception(descriptionMessageError),
                    "UtilitiesCoreWallet() => GetDynamicSecurityKeys();",
                    descriptionMessageError, "");
            }
        }

        /// <summary>
        /// Confirmar Llaves dinamicas
        /// </summary>
        /// <param name="typeKey"></param>
        /// <param name="TypeKeyAddress"></param>
        /// <param name="KeyData"></param>
        /// <returns></returns>
        public static async Task SendConfirmDynamicSecurityKeys(TypeKeySecurity typeKey, TypeSecurityKeyAddress TypeKeyAddress, string KeyData)
        {
            // Sends the 0810 confirmation. The response is not read, so only an exception counts
            // as failure, and it becomes a generic decline.
            try
            {
                //VALIDAR CONEXION A INTERNET ANTES DE INICIAR TRANSACCION
                await App.ValidateAccesNetworkState();

                DataServiceSettings dataServiceSettings = new DataServiceSettings
                {
                    ConfigurationParameters = App.ConfigurationParameters
                };
                dataServiceSettings.ConfigurationParameters.Resource = "v2/financial";
                dataServiceSettings.ConfigurationParameters.TransactionName = "SendConfirmDynamicSecurityKeys";

                dataServiceSettings.DataServices = GetParametersTransactionSendConfirmDynamicSecurityKey(dataServiceSettings.ConfigurationParameters, typeKey, TypeKeyAddress, KeyData);
                string requestData = SerializarObjetoAJSON(dataServiceSettings.DataServices as Transaction);
                await HttpResponse(ServiceType.GenerarToken, dataServiceSettings, requestData, NumberOfRetries);
            }
            catch (Exception)
            {
                string descriptionMessageError = $"Transacción declinada. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
                throw new AppNotificationException("Transacción declinada",
                    new Exception(descriptionMessageError),
                    "UtilitiesCoreWallet() => SendConfirmDynamicSecurityKeys();",
                    descriptionMessageError, "");
            }
        }

        /// <summary>
        /// Cambiar PIN
        /// </summary>
        /// <param name="cardNumber"></param>
        /// <param name="cardExpiryDate"></param>
        /// <param name="pin"></param>
        /// <param name="pinBlockData"></param>
        /// <param name="newPinBlockData"></param>
        /// <returns></returns>
        public static async Task<Transaction> CardPINChange(string cardNumber, string cardExpiryDate, string pin, string pinBlockData, string newPinBlockData)
        {
            //VALIDAR CONEXION A INTERNET ANTES DE INICIAR TRANSACCION
            await App.ValidateAccesNetworkState();

            DataServiceSettings dataServiceSettings = new DataServiceSettings();
            dataServiceSettings.ConfigurationParameters = App.ConfigurationParameters;
            dataServiceSettings.ConfigurationParameters.Resource = "v2/financial";
            dataServiceSettings.ConfigurationParameters.TransactionName = "CardPINChange";

            dataServiceSettings.DataServices = GetParametersTransactionCardPINChange(dataServiceSettings.ConfigurationParameters,
                cardNumber, cardExpiryDate, pin, pinBlockData, newPinBlockData);
            // This method has no try, so errors from the network check or from
            // GenericResponsePinTransaction reach the caller as thrown.
            return await dataServiceSettings.GenericResponsePinTransaction("UtilitiesCoreWallet() => CardPINChange();");
        }

        /// <summary>
        /// Cambiar PIN a través de OTP
        /// </summary>
        /// <param name="cardNumber"></param>
        /// <param name="cardExpiryDate"></param>
        /// <param name="pin"></param>
        /// <param name="newPinBlockData"></param>
        /// <returns></returns>
        public static Task<Transaction> CardPINAssignmentWithSpecificReasonAndOTPValidation(string cardNumber,
            string cardExpiryDate, string pin, string newPinBlockData, string otp)
        {
            // Both OTP PIN methods go through ExecuteCardTransactionPin; the name string selects
            // the builder and becomes the transaction name and error label.
            return ExecuteCardTransactionPin("CardPINAssignmentWithSpecificReasonAndOTPValidation",
                cardNumber, cardExpiryDate, pin, newPinBlockData, otp);
        }

        /// <summary>
        /// Cambiar PIN con OTP
        /// </summary>
        /// <param name="cardNumber"></param>
        /// <param name="cardExpiryDate"></param>
        /// <param name="pin"></param>
        /// <param name="newPinBlockData"></param>
        /// <returns></returns>
        public static Task<Transaction> CardActivationWithPINAssignmentAndOTPValidation(string cardNumber,
            string cardExpiryDate, string pin, string newPinBlockData, string otp)
        {
            return ExecuteCardTransactionPin("CardActivationWithPINAssignmentAndOTPValidation",
                cardNumber, cardExpiryDate, pin, newPinBlockData, otp);
        }

        /// <summary>
        /// Ejecuta les servicios de transacciones de tarjeta con el PIN
        /// </summary>
        /// <param name="transactionName"></param>
        /// <param name="cardNumber"></param>
        /// <param name="cardExpiryDate"></param>
        /// <param name="pin"></param>
        /// <param name="newPinBlockData"></param>
        /// <returns></returns>
        private static async Task<Transaction> ExecuteCardTransactionPin(string transactionName,
            string cardNumber, string cardExpiryDate, string pin, string newPinBlockData, string otp)
        {
            string descriptionMessageError = string.Empty;
            try
            {
                //VALIDAR CONEXION A INTERNET ANTES DE INICIAR TRANSACCION
                await App.ValidateAccesNetworkState();

                DataServiceSettings dataServiceSettings = new DataServiceSettings
                {
                    ConfigurationParameters = App.ConfigurationParameters
                };
                dataServiceSettings.ConfigurationParameters.Resource = "v2/financial";
                dataServiceSettings.ConfigurationParameters.TransactionName = transactionName;

                // Only the two known names choose a builder; any other name leaves DataServices
                // unset before GenericResponsePinTransaction runs.
                if (transactionName == "CardPINAssignmentWithSpecificReasonAndOTPValidation")
                {
                    dataServiceSettings.DataServices = GetParametersTransactionCardPINAssignmentWithSpecificReasonAndOTPValidation(
                        dataServiceSettings.ConfigurationParameters,
                            cardNumber, cardExpiryDate, pin, newPinBlockData, otp);
                }
                else
                if (transactionName == "CardActivationWithPINAssignmentAndOTPValidation")
                {
                    dataServiceSettings.DataServices = GetParametersTransactionCardActivationWithPINAssignmentAndOTPValidation(
                        dataServiceSettings.ConfigurationParameters,
                            cardNumber, cardExpiryDate, pin, newPinBlockData, otp);
                }
                return await dataServiceSettings.GenericResponsePinTransaction($"UtilitiesCoreWallet() => {transactionName};");
            }
            catch (Exception)
            {
                // Every failure becomes the same generic decline; the caught exception is not
                // attached, so its details are not part of the thrown one.
                descriptionMessageError = $"Transacción declinada. Puedes contactar a nuestro equipo de atención al cliente, si necesitas algún tipo de asistencia.";
                throw new AppNotificationException("Transacción declinada",
                    new Exception(descriptionMessageError),
                    $"UtilitiesCoreWallet() => {transactionName};",
                    descriptionMessageError, "");
            }
        }

        #endregion

        /// <summary>
        /// Fetches and confirms a new key pair in order: first the WRK key, checked and unpacked by
        /// TasksDynamicKeys.GetKeyKEK, then the KWP key, unpacked with the KEK bytes by
        /// TasksDynamicKeys.GetJobKey. Each key is confirmed with SendConfirmDynamicSecurityKeys
        /// before it is stored in preferences. The incoming keyKEK value is replaced, not read.
        /// </summary>
        public static async Task<Dictionary<string, object>> GetOrRefreshBothKeys(Dictionary<string, object> keyKEK, bool IsKwpRestarting)
        {

            //OBTENER LLAVES DINAMICAS
            string KeyDataKEK = await UtilitiesCoreWallet.GetDynamicSecurityKeys(TypeKeySecurity.WRK, TypeSecurityKeyAddress.PINBlockFormat);
            // The KEK dictionary must hold "IsValidKey" as a bool and, when valid, "KEK" as a byte
            // array; the casts throw when an entry is missing or of another type.
            keyKEK = TasksDynamicKeys.GetKeyKEK(KeyDataKEK);
            if ((bool)keyKEK["IsValidKey"])
            {
                //CONFIRMO DONDE RECIBI Y ORIGEN LLAVE KEK
                await UtilitiesCoreWallet.SendConfirmDynamicSecurityKeys(TypeKeySecurity.WRK, TypeSecurityKeyAddress.PINBlockFormat, KeyDataKEK);
                // The KEK text and its acquisition time are stored only after the confirmation
                // call has returned without throwing.
                Xamarin.Essentials.Preferences.Set("KEK", KeyDataKEK);
                Xamarin.Essentials.Preferences.Set("KEK_ADQUISITION_DATE", DateTime.Now);

                //OBTENER LLAVES DINAMICAS
                string kwpDataServices = await UtilitiesCoreWallet.GetDynamicSecurityKeys(TypeKeySecurity.KWP, TypeSecurityKeyAddress.PINBlockFormat);
                // The KWP is unpacked with the KEK bytes just obtained, so it depends on the
                // confirmation above having succeeded.
                Dictionary<string, object> jobKey = TasksDynamicKeys.GetJobKey(kwpDataServices, (byte[])keyKEK["KEK"]);
                if ((bool)jobKey["IsValidKey"])
                {
                    //CONFIRMO DONDE RECIBI Y ORIGEN LLAVE KWP
                    await UtilitiesCoreWallet.SendConfirmDynamicSecurityKeys(TypeKeySecurity.KWP, TypeSecurityKeyAddress.PINBlockFormat, kwpDataServices);
                    Xamarin.Essentials.Preferences.Set("KWP", kwpDataServices);
                    Xamarin.Essentials.Preferences.Set("KWP_Uses", 0);
                    // A fresh KWP starts with zero recorded uses. KWP_OF_KEK grows by one on a
                    // restart and is reset to 1 otherwise: with a stored count of 2, a restart
                    // stores 3, a new start stores 1.
                    if (IsKwpRestarting)
                    {
                        Xamarin.Essentials.Preferences.Set("KWP_OF_KEK", Xamarin.Essentials.Preferences.Get("KWP_OF_KEK", 0) + 1);
                    }
                    else
                    {
                        Xamarin.Essentials.Preferences.Set("KWP_OF_KEK", 1);
                    }
                    Xamarin.Essentials.Preferences.Set("KWP_USED_DATE", DateTime.Now);
                    return jobKey;
                }
                // A KWP failure after a valid KEK clears the stored KEK and returns an empty
                // dictionary, which has no "IsValidKey" entry.
                Xamarin.Essentials.Preferences.Set("KEK", (string)null);
                return new Dictionary<string, object>();
            }
            // An invalid KEK also clears the stored KEK text, so no stale key stays in
            // preferences.
            Xamarin.Essentials.Preferences.Set("KEK", (string)null);
            return new Dictionary<string, object>();
        }

        public static async Task<Dictionary<string, object>> GetOrRefreshKWP(Dictionary<string, object> keyKEK)
        {
            //OBTENER LLAVES DINAMICAS
            string kwpDataServices = await UtilitiesCoreWallet.GetDynamicSecurityKeys(TypeKeySecurity.KWP, TypeSecurityKeyAddress.PINBlockFormat);
            // Uses the KEK bytes already in keyKEK, which must hold a "KEK" byte array; only the
            // KWP is fetched and confirmed.
            Dictionary<string, object> jobKey = TasksDynamicKeys.GetJobKey(kwpDataServices, (byte[])keyKEK["KEK"]);
            if ((bool)jobKey["IsValidKey"])
            {
                //CONFIRMO DONDE RECIBI Y ORIGEN LLAVE KWP
                await UtilitiesCoreWallet.SendConfirmDynamicSecurityKeys(TypeKeySecurity.KWP, TypeSecurityKeyAddress.PINBlockFormat, kwpDataServices);
                Xamarin.Essentials.Preferences.Set("KWP", kwpDataServices);
                Xamarin.Essentials.Preferences.Set("KWP_Uses", 0);
                // Unlike GetOrRefreshBothKeys, this path always adds one to KWP_OF_KEK; for a
                // stored count of 4 it stores 5, and the use counter restarts at 0.
                Xamarin.Essentials.Preferences.Set("KWP_OF_KEK", Xamarin.Essentials.Preferences.Get("KWP_OF_KEK", 0) + 1);
                Xamarin.Essentials.Preferences.Set("KWP_USED_DATE", DateTime.Now);
                return jobKey;
            }
            // On failure the stored KEK is cleared, not the KWP, and an empty dictionary is
            // returned.
            Xamarin.Essentials.Preferences.Set("KEK", (string)null);
            return new Dictionary<string, object>();
        }

        /// <summary>
        /// Proceso para llamar el servicio de trazabilidad cuando el usuario abre, visualiza o entra a un banner
        /// y oprime el botón.
        /// </summary>
        /// <param name="ownerUser"></param>
        /// <param name="ownerObjectId"></param>
        public static async Task TraceabilityBanners(int ownerObjectId, int ownerUser, int accepted = 1)
        {
            // Reports a banner interaction. Failures are only traced through
            // BaseViewModel.TraceException and never thrown, so callers can await it without a
            // try.
            try
            {
                //VALIDAR CONEXION A INTERNET ANTES DE INICIAR TRANSACCION
                await App.ValidateAccesNetworkState();
                DataServiceSettings dataServiceSettings = new DataServiceSettings
                {
                    ConfigurationParameters = App.ConfigurationParameters
                };
                dataServiceSettings.ConfigurationParameters.Resource = "TraceabilityBanners";
                dataServiceSettings.ConfigurationParameters.TransactionName = "TraceabilityBanners";
                // DataServices gets the attempts builder's Transaction, but the body sent is the
                // anonymous object below: user, object id, accepted flag (default 1) and the
                // current local time formatted yyyy-MM-dd'T'HH:mm:ss with a literal Z.
                dataServiceSettings.DataServices = GetParametersTransactionIdentityValidationAttempts(dataServiceSettings.ConfigurationParameters);
                //Request body
                string requestData = SerializarObjetoAJSON(new { ownerUser, ownerObjectId, date = DateTime.Now.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'"), accepted });
                await HttpResponse(ServiceType.ValidateResponseService, dataServiceSettings, requestData, NumberOfRetries);
            }
            catch (Exception ex)
            {
                await BaseViewModel.TraceException(new AppNotificationException(ex.Message, ex)
                {
                    Source = "UtilitiesCoreWallet() => TraceabilityBanners();",
                    DatabaseMessage = $"¡Error! Han surgido fallas al intentar registrar la trazabilidad del banner.",
                });
            }
        }

        /// <summary>
        /// Método para realizar el llamado al respectivo servicio con el fin de obtener las cuentas inscritas
        /// </summary>
        /// <param name="idOwnerProductOwnerAccountTypeOrigin"></param>
        /// <returns></returns>
        public static async Task<List<Telnotor.Net.Mobile.Wallet.Core.Entities.System.RegisteredAccount>> GetRegisteredAccounts(int? idOwnerProductOwnerAccountTypeOrigin = 0)
        {
            // Lists the user's registered accounts from "getaccounts", optionally filtered by
            // origin account type; the profile must be cached for the body's document fields.
            try
            {
                //VALIDAR CONEXION A INTERNET ANTES DE INICIAR TRANSACCION
                await App.ValidateAccesNetworkState();
                DataServiceSettings dataServiceSettings = new DataServiceSettings
                {
                    ConfigurationParameters = App.ConfigurationParameters
                };

                // An origin of 0, the default, is sent as null, so 0 and null give the same
                // request; any other value is sent as it is.
                dataServiceSettings.ConfigurationParameters.Resource = "getaccounts";
                dataServiceSettings.ConfigurationParameters.TransactionName = "GetRegisteredAccounts";
                //Request body
                string requestData = SerializarObjetoAJSON(new
                {
                    ownerId = dataServiceSettings.ConfigurationParameters.OwnerId,
                    documentType = UtilitiesCachedData.GetAuthenticatedUserProfile().AcronymDocumentType,
                    documentNumber = UtilitiesCachedData.GetAuthenticatedUserProfile().DocumentNumber,
                    idOwnerProductOwnerAccountTypeOrigin = (idOwnerProductOwnerAccountTypeOrigin == 0) ? null : idOwnerProductOwnerAccountTypeOrigin
                });
                var requestRegisteredAccounts = await HttpResponse(ServiceType.ValidateResponseService, dataServiceSettings, requestData, NumberOfRetries);
                // A non-empty response text is deserialized into AccountRegistered items and
                // mapped; a body that deserializes to null yields an empty list.
                if (!string.IsNullOrEmpty(requestRegisteredAccounts?.ToString()))
                {
                    List<Telnotor.Net.Mobile.Wallet.Core.Entities.System.RegisteredAccount> registeredAccount = new List<Telnotor.Net.Mobile.Wallet.Core.Entities.System.RegisteredAccount>();
                    var registeredAccountsList = DeserializarObjeto<List<Models.BindingObject.AccountRegistered>>(requestRegisteredAccounts.ToString());
                    if (registeredAccountsList != null)
                    {
                        foreach (var RegisteredAccountItem in registeredAccountsList)
                        {
                            // ProductAccountId and OwnerProductAccountTypeDestination are parsed
                            // with Int32.Parse, so a non-numeric or null value throws and is
                            // wrapped by the general catch below.
                            registeredAccount.Add(new Telnotor.Net.Mobile.Wallet.Core.Entities.System.RegisteredAccount()
                            {
                                Id = RegisteredAccountItem.Id,
                                ProductAccountId = Int32.Parse(RegisteredAccountItem.ProductAccountId),
                                InternalAccountIdentification = RegisteredAccountItem.InternalAccountIdentification,
                                OwnerProductOwnerAccountTypeDestinationId = Int32.Parse(RegisteredAccountItem.OwnerProductAccountTypeDestination),
                                Name = RegisteredAccountItem.Nickname
                            });
                        }
                    }
                    return registeredAccount;
                }
                // An empty response throws through ThrowAppNotificationExceptionAdditionalRsp,
                // with null code and text when the response was not a Transaction.
                throw AppNotificationExceptionExtension.ThrowAppNotificationExceptionAdditionalRsp((requestRegisteredAccounts as Transaction)?.ResponseCode, (requestRegisteredAccounts as Transaction)?.AdditionalRspData,
                                       "Transacción declinada: se ha identificado una falla al intentar consultar las cuentas inscritas.",
                                           "UtilitiesCoreWallet() => GetRegisteredAccounts();");
                
            }
            catch (AppNotificationException)
            {
                // AppNotificationException, including the one from the empty-response path, passes
                // unchanged; other exceptions are wrapped with the registered-accounts messages.
                throw;
            }
            catch (Exception ex)
            {
                throw new AppNotificationException(ex.Message, ex,
                    "UtilitiesCoreWallet() => GetRegisteredAccounts();",
                    "¡Error! Se ha identificado una falla al intentar consultar las cuentas inscritas",
                    "Han surgido fallas al intentar al intentar consultar las cuentas inscritas");
            }
        }

        /// <summary>
        /// Método para poder generar una excepción en la capa de negocio con los respectivos mensajes aprovisionados en caso de encontrar errores en la
        /// comunicación y respuesta del servicio dataCrédito.
        /// </summary>
        /// <param name="responseCode">Código de respuesta retornadao por el servicio</param>
        /// <param name="source">ubicación de la excepción</param>
        /// <param name="observations">mensaje o detalle de la excepción</param>
        /// <param name="messageCodeSolvitor">código del mensaje para considerar y enviar la referencia del mensaje en el flujo de validación posterior</param>
        /// <returns></returns>
        public static AppNotificationException BadReponseInterfaceServiceDataCredito(string responseCode, string source, string observations = "", MessageCodeSolvitor? messageCodeSolvitor = null)
        {
            // An explicit message code wins; otherwise "01" maps to
            // MessageErrorValidationIdentity, "25" to TimeExpired, and anything else, null
            // included, to OurServiceHaveIssue. The exception is returned, not thrown, so callers
            // write throw in front of the call.
            MessageCodeSolvitor MessageError = messageCodeSolvitor == null ? (responseCode == "01" ?
                                MessageErrorValidationIdentity :
                                    (responseCode == "25" ? TimeExpired : OurServiceHaveIssue)) : (MessageCodeSolvitor)messageCodeSolvitor;

            // Source is prefixed with the class label, so "OTPValidation();" becomes
            // "UtilitiesCoreWallet() => OTPValidation();".
            return BaseViewModel.BuildAppExeption(source: "UtilitiesCoreWallet() => " + source,
                                                    messageCodeSolvitor: MessageError,
                                                    observations: observations,
                                                    errorTypeAppNotification: ErrorTypeAppNotification.Exception);
        }
        /// <summary>
        /// Outcome of the identity and OTP steps: IdentityValidation_OTPTransactionStart returns
        /// OTP or Questionnaire, and GenerateTokenOTP and OTPValidation may return Questionnaire;
        /// no method in this class returns NA.
        /// </summary>
        public enum UserVerificationType
        {
            NA,
            OTP,
            Questionnaire
        }
    }
}
