using System.Collections.Generic;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Synchronization
{
    /// <summary>
    /// Clase para manipular las tablas que vienen en la respuesta del web service.
    /// Nos permite convertir el json que se soporta a un modelo representativo del tipo de clase <see cref="TablesToSynchronize"/>.
    /// </summary>
    internal class TablesToSynchronize
    {
        /// <summary>
        /// Tipos de cuenta que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<AccountType> AccountsTypes { set; get; }

        /// <summary>
        /// Los agreements que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<Agreement> Agreements { set; get; }

        /// <summary>
        /// Las Authorizers que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<Authorizer> Authorizers { set; get; }

        /// <summary>
        /// Los componentes que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<Component> Components { set; get; }

        /// <summary>
        /// Los Channels que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<Channel> Channels { set; get; }

        /// <summary>
        /// Los controles que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<Control> Controls { set; get; }

        /// <summary>
        /// Los propiedades de los controles que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<ControlProperty> ControlsProperties { set; get; }

        /// <summary>
        /// Los devices que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<Device> Devices { set; get; }

        /// <summary>
        /// Los tipos de documento que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<DocumentType> DocumentsTypes { set; get; }

        /// <summary>
        /// Los iconos que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<Icon> Icons { set; get; }

        /// <summary>
        /// Los labels que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<Label> Labels { set; get; }

        /// <summary>
        /// Los mensajes que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<Message> Messages { set; get; }

        /// <summary>
        /// Los owners que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<Owner> Owners { set; get; }

        /// <summary>
        /// Los owners con sus respectivos tipos de cuenta que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerAccountType> OwnersAccountsTypes { set; get; }

        /// <summary>
        /// Los owners con sus respectivos devices que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerDevice> OwnersDevices { set; get; }

        /// <summary>
        /// Los owners con sus respectivos documentos que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerDocumentType> OwnersDocumentsTypes { set; get; }

        /// <summary>
        /// Los owners con su respectivo icono que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerIcon> OwnersIcons { set; get; }

        /// <summary>
        /// Los owners con sus respectivos labels que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerLabel> OwnersLabels { set; get; }

        /// <summary>
        /// Los owners con sus respectivos mensajes que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerMessage> OwnersMessages { set; get; }

        /// <summary>
        /// Los owners con sus respectivos objects que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerObject> OwnersObjects { set; get; }

        /// <summary>
        /// Los owners con sus respectivos objects y controles y propiedades de los mismos que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerObjectControlProperty> OwnersObjectsControlsProperties { set; get; }

        /// <summary>
        /// Los owners con sus respectivos productos que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerProduct> OwnersProducts { set; get; }

        /// <summary>
        /// Los owners con sus productos con sus respectivos tipos de cuenta que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerProductOwnerAccountType> OwnersProductsOwnersAccountsTypes { set; get; }

        /// <summary>
        /// Los owners y products con sus respectivos tipos de cuenta de destino que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerProductOwnerAccountTypeDestination> OwnersProductsOwnersAccountsTypesDestinations { set; get; }

        /// <summary>
        /// Los owners y products con sus respectivos tipos de cuenta de origen que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerProductOwnerAccountTypeOrigin> OwnersProductsOwnersAccountsTypesOrigins { set; get; }

        /// <summary>
        /// Los owners y products con sus respectivos tipos de cuenta de origen y destino que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerProductOwnerAccountTypeOriginDestination> OwnersProductsOwnersAccountsTypesOriginsDestinations { set; get; }

        /// <summary>
        /// Los owners id services, service provider, owner agreement, authorizer que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerProductOwnerAccountTypeOwnerServiceServiceProviderAgreementAuthorizer> OwnersProductsOwnersAccountsTypesOwnersServicesServicesProvidersAgreementsAuthorizers { set; get; }

        /// <summary>
        /// Los owners id transaction type que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerProductOwnerAccountTypeOwnerTransactionType> OwnersProductsOwnersAccountsTypesOwnersTransactionsTypes { set; get; }

        /// <summary>
        /// Los owners con sus secciones que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerSection> OwnersSections { set; get; }

        /// <summary>
        /// Los owners con sus respectivos services que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerService> OwnersServices { set; get; }

        /// <summary>
        /// Los owners con su services de services, providers, agreements y autorizers que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerServiceServiceProviderAgreementAuthorizer> OwnersServicesServicesProvidersAgreementsAuthorizers { set; get; }

        /// <summary>
        /// Los owners con sus respectivas tiendas que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerStore> OwnersStores { set; get; }

        /// <summary>
        /// Los owners con tipos de transacción que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerTransactionType> OwnersTransactionsTypes { set; get; }

        /// <summary>
        /// Los owners con sus respectivos urls que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerUrl> OwnersUrls { set; get; }

        /// <summary>
        /// Los owners con sus respectivos usuarios que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerUser> OwnersUsers { set; get; }

        /// <summary>
        /// Los owners con sus respectivos usuarios y sus respectivos devices que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerUserOwnerDevice> OwnersUsersOwnersDevices { set; get; }

        /// <summary>
        /// Los owners con sus respectivas vistas que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerView> OwnersViews { get; set; }

        /// <summary>
        /// Los owners y vistas con sus respectivos iconos que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerViewOwnerIcon> OwnersViewsOwnersIcons { get; set; }

        /// <summary>
        /// Los owners y vistas con sus respectivos labels que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerViewOwnerLabel> OwnersViewsOwnersLabels { get; set; }

        /// <summary>
        /// Los owners y vistas con sus respectivos urls que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<OwnerViewOwnerUrl> OwnersViewsOwnersUrls { get; set; }

        /// <summary>
        /// Los productos y sus tipos de cuenta que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<Product> Products { set; get; }

        /// <summary>
        /// Las propiedades de los controles que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<Property> Properties { set; get; }

        /// <summary>
        /// Los lenguajes que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<Language> Languages { set; get; }

        /// <summary>
        /// Los mensajes de los lenguajes de los owners que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<LanguageOwnerMessage> LanguagesOwnersMessages { set; get; }

        /// <summary>
        /// Las cuentas registradas anteriormente por el cliente que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<RegisteredAccount> RegisteredsAccounts { get; set; }

        /// <summary>
        /// Las secciones que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<Sections> Sections { set; get; }

        /// <summary>
        /// Los services con sus respectivos service providers, agreements y authorizers que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<Service> Services { set; get; }

        /// <summary>
        /// Los service providers, agreements y authorizers que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<ServiceProvider> ServicesProviders { set; get; }

        /// <summary>
        /// Los services, service providers, agreements y authorizers que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<ServiceProviderAgreementAuthorizer> ServicesProvidersAgreementsAuthorizers { set; get; }

        /// <summary>
        /// Las severidades de los mensajes que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<Severity> Severities { set; get; }

        /// <summary>
        /// Las tiendas que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<Stor> Stores { set; get; }

        /// <summary>
        /// Los tipos de transacciones que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<TransactionType> TransactionsTypes { set; get; }

        /// <summary>
        /// Las vistas y sus respectivos objects que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<ViewObject> ViewObjects { set; get; }

        /// <summary>
        /// Las vistas y sus respectivo source object que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<View> Views { set; get; }

        /// <summary>
        /// Las wallets que se utilizaran en la creación de la tabla en la base de datos interna del telefono.
        /// </summary>
        public List<Model.Table.Wallet> Wallet { set; get; }
    }
}
