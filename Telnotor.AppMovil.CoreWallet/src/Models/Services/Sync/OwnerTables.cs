/*
 * Holds one synchronization reply as 48 lists, each typed with a table class from the two imported
 * table namespaces and named exactly after that class. None of the lists has an initializer, so a
 * table the reply does not fill stays null rather than empty, and readers must handle null before
 * iterating.
 */
using System.Collections.Generic;
using Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables;
using Telnotor.AppMovil.CoreWallet.Models.Tables;

namespace BilleteraMovil.Models.Services.Sync
{
    /// <summary>
    /// The tables of a synchronization reply; each list is named after its table class, as
    /// DataSynchronization matches the JSON keys to the class names.
    /// </summary>
    public class OwnerTables
    {
        /// <summary>
        /// Properties run in alphabetical order; adding a table in its sorted place, named exactly
        /// after its class, keeps the one-to-one match with the reply keys.
        /// </summary>
        public List<AccountsTypes> AccountsTypes { get; set; }
        public List<Agreements> Agreements { get; set; }
        public List<Authorizers> Authorizers { get; set; }
        public List<Components> Components { get; set; }
        public List<Devices> Devices { get; set; }
        public List<DocumentsTypes> DocumentsTypes { get; set; }
        public List<Icons> Icons { get; set; }
        public List<Labels> Labels { get; set; }
        public List<Messages> Messages { get; set; }
        /// <summary>
        /// From here through OwnersViewsOwnersUrls every name starts with Owners; several join two
        /// names that also appear in this class.
        /// </summary>
        public List<Owners> Owners { get; set; }
        public List<OwnersAccountsTypes> OwnersAccountsTypes { get; set; }
        public List<OwnersDevices> OwnersDevices { get; set; }
        public List<OwnersDocumentsTypes> OwnersDocumentsTypes { get; set; }
        public List<OwnersIcons> OwnersIcons { get; set; }
        public List<OwnersLabels> OwnersLabels { get; set; }
        public List<OwnersMessages> OwnersMessages { get; set; }
        public List<OwnersProducts> OwnersProducts { get; set; }
        /// <summary>
        /// This name is OwnersProducts followed by OwnersAccountsTypes, and the six lists after it
        /// extend it with a suffix such as Destinations or Origins, or with another table name.
        /// </summary>
        public List<OwnersProductsOwnersAccountsTypes> OwnersProductsOwnersAccountsTypes { get; set; }
        public List<OwnersProductsOwnersAccountsTypesDestinations> OwnersProductsOwnersAccountsTypesDestinations { get; set; }
        public List<OwnersProductsOwnersAccountsTypesOrigins> OwnersProductsOwnersAccountsTypesOrigins { get; set; }
        public List<OwnersProductsOwnersAccountsTypesOriginsDestinations> OwnersProductsOwnersAccountsTypesOriginsDestinations { get; set; }
        public List<OwnersProductsOwnersAccountsTypesOwnersServicesSubTypesServicesProviders> OwnersProductsOwnersAccountsTypesOwnersServicesSubTypesServicesProviders { get; set; }
        public List<OwnersProductsOwnersAccountsTypesOwnersServicesTypesServicesProviders> OwnersProductsOwnersAccountsTypesOwnersServicesTypesServicesProviders { get; set; }
        public List<OwnersProductsOwnersAccountsTypesOwnersTransactionsTypes> OwnersProductsOwnersAccountsTypesOwnersTransactionsTypes { get; set; }
        public List<OwnersSections> OwnersSections { get; set; }
        public List<OwnersServicesSubTypes> OwnersServicesSubTypes { get; set; }
        public List<OwnersServicesSubTypesServicesProviders> OwnersServicesSubTypesServicesProviders { get; set; }
        public List<OwnersServicesTypes> OwnersServicesTypes { get; set; }
        public List<OwnersServicesTypesServicesProviders> OwnersServicesTypesServicesProviders { get; set; }
        public List<OwnersStores> OwnersStores { get; set; }
        public List<OwnersTransactionsTypes> OwnersTransactionsTypes { get; set; }
        public List<OwnersUrls> OwnersUrls { get; set; }
        public List<OwnersUsers> OwnersUsers { get; set; }
        public List<OwnersUsersOwnersDevices> OwnersUsersOwnersDevices { get; set; }
        public List<OwnersViews> OwnersViews { get; set; }
        public List<OwnersViewsOwnersIcons> OwnersViewsOwnersIcons { get; set; }
        public List<OwnersViewsOwnersLabels> OwnersViewsOwnersLabels { get; set; }
        public List<OwnersViewsOwnersUrls> OwnersViewsOwnersUrls { get; set; }
        public List<Products> Products { get; set; }
        /// <summary>
        /// Keeps the class's spelling, RegisteredsAccounts, since a differently spelled property
        /// would no longer match its table class.
        /// </summary>
        public List<RegisteredsAccounts> RegisteredsAccounts { get; set; }
        /// <summary>
        /// Sections resolves through the table namespaces imported above; the Sections class in
        /// BilleteraMovil.Models.BindingObject is not in scope here, because that namespace is not
        /// imported.
        /// </summary>
        public List<Sections> Sections { get; set; }
        public List<ServicesProviders> ServicesProviders { get; set; }
        public List<ServicesSubTypes> ServicesSubTypes { get; set; }
        public List<ServicesTypes> ServicesTypes { get; set; }
        public List<Severities> Severities { get; set; }
        public List<Stores> Stores { get; set; }
        public List<TransactionsTypes> TransactionsTypes { get; set; }
        public List<Views> Views { get; set; }
    }
}
