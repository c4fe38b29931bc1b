/*
 * Declares the operations over the app's local data store. Six base interfaces split the reads by
 * area: whole tables, users, products, account types, look and feel, and services. IManagement
 * joins them and adds the lookups that cross areas, the notification and wallet-tree reads,
 * removal of the local database, and synchronization. Callers that take IManagement can reach
 * every base interface's members through one reference.
 */
using System.Collections.Generic;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators;
using Telnotor.Net.Mobile.Wallet.Core.Entities.System;
using Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.Interface
{
    /// <summary>
    /// Acceso a la fuente de datos local de la aplicación.
    /// </summary>
    public interface IManagement : ISelectTable, IQueryUsers, IQueryProducts, IQueryAccountsTypes, IQueryLookAndFeel, IQueryServices
    {
        bool RemoveDbLocal();
        Notification SelectNotificationMessage(string messageId, TypeLanguage typeLanguage);
        List<AccountType> SelectAccountsTypesByProductAndService(int productId, int ServiceId);
        List<Provider> SelectAllServicesProvidersByService(int serviceId);
        List<Product> SelectProductsDestinations();
        List<Product> SelectProductsRegisteredInOriginsDestinations();
        List<AccountType> SelectAccountTypeRegisteredInOriginsDestinationsByProduct(int productId);
        Authorizer SelectAuthorizerByProduct(int productId);
        int SelectWalletIdByControlNameProperty(string controlNameProperty);
        List<Node> SelectOwnersObjectsControlsProperties(int parent);
        Authorizer SelectInstitutionIdByServicesProvider(int serviceProviderId);
        /// <summary>
        /// dataToSync arrives as a string next to a DataBase.DataFormatToSynchronized value. When
        /// the last argument is omitted, fullSynchronization is false.
        /// </summary>
        bool SynchronizationTables(DataBase.DataFormatToSynchronized dataFormatToSynchronized, string dataToSync, bool fullSynchronization = false);
    }

    /// <summary>Lectura de tablas completas.</summary>
    public interface ISelectTable
    {
        /// <summary>
        /// The class, new() constraint means any Model type a caller passes must be a reference
        /// type with a public parameterless constructor, so an implementation can create one
        /// instance per row.
        /// </summary>
        List<Model> GetTableInfo<Model>() where Model : class, new();
    }

    /// <summary>Consultas de datos de usuarios.</summary>
    public interface IQueryUsers
    {
        List<DocumentType> SelectDocumentsTypes();
    }

    /// <summary>Consultas de productos.</summary>
    public interface IQueryProducts
    {
        List<Product> SelectProductsFromAnOwner();
    }

    /// <summary>Consultas de tipos de cuenta.</summary>
    public interface IQueryAccountsTypes
    {
        List<AccountType> SelectAccountTypeByProduct(int productId);
    }

    /// <summary>Consultas de apariencia: propiedades de controles y URLs.</summary>
    public interface IQueryLookAndFeel
    {
        List<Property> SelectPropertiesOfControl(int typeUserControl, TypeLanguage typeLanguage);
        List<Url> SelectUrlsByView(string viewName);
    }

    /// <summary>Consultas de servicios.</summary>
    public interface IQueryServices
    {
        List<Service> SelectServicesChildsByService(int parentId);
    }
}
