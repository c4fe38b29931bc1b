/*
 * Holds one lazily created SQLite connection behind a static Context accessor. Through it the code
 * offers read queries over the owner configuration tables, plus generic insert, update, delete and
 * table-creation helpers. The first access to Context gets the connection from the platform
 * ISqliteManager through the Xamarin.Forms DependencyService. RemoveDbLocal clears that cached
 * instance, so the next access builds a new one. Most read methods run fixed SQL joins over the
 * Owners link tables and map columns by alias onto the Select query models; the generic helpers
 * take the table name from the model's SQLite Table attribute.
 */
using Telnotor.AppMovil.CoreWallet.Models.SQLite;
using Telnotor.AppMovil.CoreWallet.Models.SQLite.Query;
using SQLite;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Telnotor.AppMovil.CoreWallet.Services.SQLite
{
    /// <summary>
    /// Class that defines the operations that can be performed on the DB.
    /// </summary>
    sealed internal class Database
    {
        /// <summary>
        /// Database instance
        /// </summary>
        private static Database context;

        /// <summary>
        /// Outward SQLite connection.
        /// </summary>
        internal SQLiteConnection database;

        /// <summary>
        /// Private constructor; the connection is created through the context.
        /// </summary>
        Database()
        {

        }

        /// <summary>
        /// Access to context
        /// </summary>
        public static Database Context
        {
            // The instance is created on the first read and reused afterwards. RemoveDbLocal sets
            // the static field back to null, which makes the next read here create a fresh
            // instance and a fresh connection.
            get
            {
                if (context == null)
                {
                    if (context == null)
                    {

                        // The connection is requested right after construction, so the instance
                        // stored here has database set before Context returns it, as far as the
                        // platform service returns a connection.
                        context = new Database();
                        context.CreateConnection();
                    }
                }
                return context;
            }
        }


        /// <summary>
        /// Create connection from SQLite
        /// </summary>
        private void CreateConnection()
        {
            // Because of this check, a second call on the same instance keeps the existing
            // connection instead of asking the platform service again.
            if (database == null)
            {
                // Whatever ISqliteManager implementation is registered with DependencyService
                // supplies the SQLiteConnection. The file location and how it is opened are
                // decided there, not here.
                database = DependencyService.Get<ISqliteManager>().DbConnection();
            }
        }


        /// <summary>
        /// Resets the context and removes the local database.
        /// </summary>
        internal static bool RemoveDbLocal()
        {
            // The cached instance is cleared before the removal, so any later Context access
            // builds a new Database and requests a new connection. References that callers already
            // hold still point at the old instance and its connection.
            context = null;
            // The boolean is passed through unchanged from the platform service's removal result.
            return DependencyService.Get<ISqliteManager>().RemoveDbLocal();
        }

        /// <summary>
        /// Get all the records in a table.
        /// </summary>
        /// <returns>The collection of records</returns>
        internal List<Model> GetTable<Model>() where Model : new()
        {
            // TableExists throws a NullReferenceException when Model has no Table attribute or its
            // name is empty, so that case surfaces before any rows are read.
            if (TableExists<Model>())
            {
                // Table<Model>() reads every row of the mapped table. A table that exists but has
                // no rows gives an empty list.
                return database.Table<Model>().ToList();
            }
            else
            {
                // A missing table gives null instead of an empty list, so callers have to handle
                // both null and empty.
                return null;
            }
        }

        /// <summary>
        /// Gets the sections according to the owner
        /// </summary>
        internal List<SelectSectionsByOwner> GetSectionsByOwner()
        {
            // Each row pairs a section name with the owner-specific order, label, icon and view
            // stored in OwnersSections. Order and View are quoted because they are SQL keywords.
            // There is no ORDER BY, so the rows come in whatever order SQLite returns them.
            string sql = "SELECT s.Name AS Name, os.\"Order\" AS \"Order\", os.OwnerLabel AS Label, os.OwnerIcon AS Icon, os.OwnerView AS \"View\"  FROM Sections AS s INNER JOIN OwnersSections AS os ON s.id = os.Section";
            // Query maps result columns onto SelectSectionsByOwner properties by their AS aliases.
            // An alias that matches no property is ignored, so renaming one side alone leaves that
            // property at its default.
            return database.Query<SelectSectionsByOwner>(sql).ToList();
        }

        /// <summary>
        /// Gets the service type according to the owner
        /// </summary>
        internal List<SelectServicesTypesByOwner> GetServicesTypesByOwner()
        {
            // A service type appears only if OwnersServicesTypes links it (inner join). Label,
            // icon and section come through left outer joins matched on both owner and id, so a
            // missing one leaves its columns null without dropping the row. Rows are sorted by the
            // owner-defined Order, ascending.
            string sql = "SELECT st.Name AS ServiceTypeName,l.Label AS Label,i.Icon AS Icon,s.Id AS SectionId,s.Name AS SectionName FROM ServicesTypes AS st INNER JOIN OwnersServicesTypes AS ost ON st.Id = ost.ServiceType LEFT OUTER JOIN OwnersLabels AS ol ON ol.Owner = ost.Owner AND ol.Id = ost.OwnerLabel LEFT OUTER JOIN OwnersIcons AS oi ON oi.Owner = ost.Owner AND oi.Id = ost.OwnerIcon LEFT OUTER JOIN OwnersSections AS os ON os.Owner = ost.Owner AND os.Id = ost.OwnerSection LEFT OUTER JOIN Labels AS l ON l.Id = ol.Label LEFT OUTER JOIN Icons AS i ON i.Id = oi.Icon LEFT OUTER JOIN Sections AS s ON s.Id = os.Section ORDER BY ost.'Order' ASC;";
            return database.Query<SelectServicesTypesByOwner>(sql).ToList();
        }

        /// <summary>
        /// Gets the products according to the owner.
        /// </summary>
        internal List<SelectProductByOwner> GetProductsByOwner()
        {
            // A product appears only if OwnersProducts links it. Label, icon and section are
            // matched on owner and id through left outer joins, so products lacking any of them
            // still appear with nulls. No ORDER BY is applied.
            string sql = "SELECT p.Id AS ProductId, p.Name AS ProductName, l.Label AS Label, i.Icon AS Icon, s.Id AS SectionId, s.Name AS SectionName, op.OwnerView AS OwnerView FROM Products AS p INNER JOIN OwnersProducts AS op ON p.Id = op.Product LEFT OUTER JOIN OwnersLabels AS ol ON ol.Id = op.OwnerLabel AND ol.Owner = op.Owner LEFT OUTER JOIN OwnersIcons AS oi ON oi.Id = op.OwnerIcon AND oi.Owner = op.Owner LEFT OUTER JOIN OwnersSections AS os ON os.Owner = op.Owner AND os.Id = op.OwnerSection LEFT OUTER JOIN Labels AS l ON l.Id = ol.Label LEFT OUTER JOIN Icons AS i ON i.Id = oi.Icon LEFT OUTER JOIN Sections AS s ON s.Id = os.Section; ";
            return database.Query<SelectProductByOwner>(sql).ToList();
        }

        /// <summary>
        /// Gets the service sub type according to the owner.
        /// </summary>
        internal List<SelectServicesSubTypesByServices> GetServicesSubTypesByServices(int idServices)
        {
            // Returns the subtypes of the service type given by idServices, with label and icon
            // taken through left outer joins. The integer is written into the SQL text as its
            // decimal digits and is not bound as a parameter.
            string sql = "SELECT sst.Id AS Id, sst.Name AS Name, l.Label AS Label, i.Icon AS Icon FROM ServicesSubTypes AS sst INNER JOIN OwnersServicesSubTypes AS osst ON sst.Id = osst.ServiceSubType INNER JOIN ServicesTypes AS st ON st.Id = sst.ServiceType AND ost.ServiceType =" + idServices + " INNER JOIN OwnersServicesTypes AS ost ON ost.Owner = osst.Owner AND ost.ServiceType = st.Id LEFT OUTER JOIN OwnersLabels AS ol ON ol.Id = osst.OwnerLabel LEFT OUTER JOIN Labels AS l ON l.Id = ol.Label LEFT OUTER JOIN OwnersIcons AS oi ON oi.Id = osst.OwnerIcon LEFT OUTER JOIN Icons AS i ON i.Id = oi.Icon; ";
            return database.Query<SelectServicesSubTypesByServices>(sql).ToList();
        }

        /// <summary>
        /// Gets the service provider according to the idServiceType.
        /// </summary>
        internal List<SelectServicesTypesProviders> GetServicesTypesProviders(int idServiceType)
        {
            // The first join already restricts the rows to idServiceType. The query then goes from
            // owner service type to its provider links, and takes label and icon from the
            // provider's own OwnerLabel and OwnerIcon, which are null when absent.
            string sql = "SELECT sp.Id AS Id, sp.Name AS Name, l.Label AS Label, i.Icon AS Icon FROM ServicesTypes AS st INNER JOIN OwnersServicesTypes AS ost ON st.Id = ost.ServiceType AND st.Id = " + idServiceType + " INNER JOIN OwnersServicesTypesServicesProviders AS ostsp ON ostsp.OwnerServiceType = ost.Id INNER JOIN ServicesProviders AS sp ON sp.Id = ostsp.ServiceProvider LEFT OUTER JOIN OwnersLabels AS ol ON ol.Id = sp.OwnerLabel LEFT OUTER JOIN Labels AS l ON l.Id = ol.Label LEFT OUTER JOIN OwnersIcons AS oi ON oi.Id = sp.OwnerIcon LEFT OUTER JOIN Icons AS i ON i.Id = oi.Icon;";
            return database.Query<SelectServicesTypesProviders>(sql).ToList();
        }

        /// <summary>
        /// Gets the service provider according to the idServiceSubType.
        /// </summary>
        internal List<SelectServicesSubTypesProviders> GetServicesSubTypesProviders(int idServiceSubType)
        {
            // Mirrors GetServicesTypesProviders, but starts from the subtype idServiceSubType and
            // follows OwnersServicesSubTypesServicesProviders to reach the providers.
            string sql = "SELECT sp.Id AS Id, sp.Name AS Name, l.Label AS Label, i.Icon AS Icon FROM ServicesSubTypes AS sst INNER JOIN OwnersServicesSubTypes AS osst ON sst.Id = osst.ServiceSubType AND sst.Id = " + idServiceSubType + " INNER JOIN OwnersServicesSubTypesServicesProviders AS osstsp ON osstsp.OwnerServiceSubType = osst.Id INNER JOIN ServicesProviders AS sp ON sp.Id = osstsp.ServiceProvider LEFT OUTER JOIN OwnersLabels AS ol ON ol.Id = sp.OwnerLabel LEFT OUTER JOIN Labels AS l ON l.Id = ol.Label LEFT OUTER JOIN OwnersIcons AS oi ON oi.Id = sp.OwnerIcon LEFT OUTER JOIN Icons AS i ON i.Id = oi.Icon;";
            return database.Query<SelectServicesSubTypesProviders>(sql).ToList();
        }

        /// <summary>
        /// Gets the Institution ID to which the product is assigned.
        /// </summary>
        internal string GetInstitutionId(int idProduct)
        {
            // Zero and negative ids are both rejected before any query runs, although the message
            // names only zero.
            if(idProduct <= 0)
            {
                throw new System.Exception("El identificador del producto no puede ser 0");
            }
            // The join goes from product to owner product, then to the owner-product/account-type
            // link, then to its authorizer. DISTINCT merges rows when several account types lead
            // to the same institution.
            string sql = "SELECT DISTINCT a.InstitutionID FROM Products AS p INNER JOIN OwnersProducts AS op ON p.Id = op.product AND p.Id = " + idProduct + " INNER JOIN OwnersProductsOwnersAccountsTypes AS opoat ON opoat.OwnerProduct = op.Id INNER JOIN Authorizers AS a ON a.Id = opoat.Authorizer; ";
            List<SelectInstitutionID>  result = database.Query<SelectInstitutionID>(sql);
            if(result.Count > 0)
            {
                // With more than one distinct institution, only the first row returned is used.
                return result.FirstOrDefault().InstitutionID;
            }
            // When nothing matches, the result is an empty string, not null.
            return string.Empty; 
        }

        /// <summary>
        /// Gets the Institution Id from the associated Service Provider
        /// </summary>
        /// <param name="serviceProviderId">Id of the service provider</param>
        internal string GetInstitutionIdByServicesProvider(int serviceProviderId)
        {
            // Rejects zero and negative provider ids before querying, as GetInstitutionId does.
            if(serviceProviderId <= 0)
            {
                throw new System.Exception("El identificador del proveedor no puede ser 0");
            }
            // COALESCE prefers the institution of the provider's own authorizer and falls back to
            // the authorizer of the provider's agreement. For example, a provider with no
            // Authorizer but an Agreement whose authorizer has institution X yields X. The left
            // outer joins keep the provider row even when both paths are empty, and InstitutionId
            // is then null.
            string sql = "SELECT COALESCE(asp.InstitutionId, aa.InstitutionId) AS InstitutionId FROM ServicesProviders AS sp LEFT OUTER JOIN Authorizers AS asp ON sp.Authorizer = asp.Id LEFT OUTER JOIN Agreements AS a ON a.Id = sp.Agreement LEFT OUTER JOIN Authorizers AS aa ON aa.Id = a.Authorizer WHERE sp.Id = " + serviceProviderId + ";";
            // The filter on sp.Id leaves at most the rows of one provider, and only the first
            // row's InstitutionID is read.
            return database.Query<SelectInstitutionID>(sql).FirstOrDefault().InstitutionID;
        }


        /// <summary>
        /// Gets Account Types by product.
        /// </summary>
        internal List<SelectAccountTypeByProduct> GetAccountTypeByProduct(int idProduct)
        {
            // The product id must be positive; zero and negative values throw before the query.
            if (idProduct <= 0)
            {
                throw new System.Exception("El identificador del producto no puede ser 0");
            }
            // The inner join on OwnersProductsOwnersAccountsTypesOrigins keeps only the account
            // types set up as an origin for this product. The owner account type must belong to
            // the same owner as the owner product.
            string sql = "SELECT p.Id AS ProductId, at.Id AS AccountType, oat.Name AS Name, opoat.ProductAccountId AS ProductAccountId, l.Label AS Label, i.Icon AS Icon FROM Products AS p INNER JOIN OwnersProducts AS op ON p.Id = op.product AND p.Id =  " + idProduct + " INNER JOIN OwnersAccountsTypes AS oat ON oat.Owner = op.Owner INNER JOIN AccountsTypes AS at ON at.Id = oat.AccountType INNER JOIN OwnersProductsOwnersAccountsTypes AS opoat ON opoat.OwnerProduct = op.Id AND opoat.OwnerAccountType = oat.Id INNER JOIN OwnersProductsOwnersAccountsTypesOrigins AS opoato ON opoato.OwnerProductOwnerAccountType = opoat.Id LEFT OUTER JOIN OwnersLabels AS ol ON ol.Id = oat.OwnerLabel LEFT OUTER JOIN Labels AS l ON l.Id = ol.Label LEFT OUTER JOIN OwnersIcons AS oi ON oi.Id = oat.OwnerIcon LEFT OUTER JOIN Icons AS i ON i.Id = oi.Icon;";
            return database.Query<SelectAccountTypeByProduct>(sql).ToList();
        }

        /// <summary>
        /// Gets the Account Types.
        /// </summary>
        internal List<SelectAccountsTypes> GetAccountsTypes()
        {
            // Lists the account types that appear as an origin for any owner product. There is no
            // DISTINCT, so a type linked through several origin rows repeats.
            string sql = "SELECT at.Id AS Id, at.Name AS Name FROM OwnersProductsOwnersAccountsTypesOrigins AS opoato INNER JOIN OwnersProductsOwnersAccountsTypes AS opoat ON opoat.Id = opoato.OwnerProductOwnerAccountType INNER JOIN OwnersAccountsTypes AS oat ON oat.Id = opoat.OwnerAccountType INNER JOIN AccountsTypes AS at ON at.Id = oat.AccountType; ";
            return database.Query<SelectAccountsTypes>(sql).ToList();
        }

        /// <summary>
        /// Gets the Documents Types.
        /// </summary>
        internal List<SelectDocumentsTypesByOwner> GetDocumentsTypesByOwner()
        {
            // Each owner document type is joined to its base DocumentsTypes row to add the name
            // and acronym. No owner filter is applied in the SQL.
            string sql = "SELECT odt.Id AS OwnersDocumentsTypes, odt.DocumentType AS DocumentType, dt.Name AS Name, dt.Acronym AS Acronym FROM OwnersDocumentsTypes AS odt INNER JOIN DocumentsTypes AS dt ON dt.Id = odt.DocumentType;";
            return database.Query<SelectDocumentsTypesByOwner>(sql).ToList();
        }

        /// <summary>
        /// Gets Registered Accounts by user.
        /// </summary>
        internal List<SelectRegisteredsAccounts> GetRegisteredsAccounts(int idOwnerUser)
        {
            // idOwnerUser is written into the WHERE clause as text. A user with no registered
            // accounts gives an empty list.
            string sql = "SELECT ra.NickName AS NickName, ra.InternalAccountIdentification AS InternalAccountIdentification FROM RegisteredsAccounts AS ra WHERE ra.OwnerUser =" + idOwnerUser + ";";
            return database.Query<SelectRegisteredsAccounts>(sql).ToList();
        }

        /// <summary>
        /// Gets Products Destination.
        /// </summary>
        internal List<SelectProductByOwner> GetProductsDestinationsByOwner()
        {
            // Returns distinct product names for products that have at least one
            // origin–destination pair where both sides point to the same
            // owner-product/account-type link. Label and icon come from the owner product and may
            // be null.
            string sql = "SELECT DISTINCT p.Name AS ProductName, l.Label AS Label, i.Icon AS Icon FROM OwnersProductsOwnersAccountsTypesOriginsDestinations AS opoatod INNER JOIN OwnersProductsOwnersAccountsTypesOrigins AS opoato ON opoato.Id = opoatod.OwnerProductOwnerAccountTypeOrigin INNER JOIN OwnersProductsOwnersAccountsTypesDestinations AS opoatd ON opoatd.Id = opoatod.OwnerProductOwnerAccountTypeDestination INNER JOIN OwnersProductsOwnersAccountsTypes AS opoat ON opoat.Id = opoatd.OwnerProductOwnerAccountType AND opoat.Id = opoato.OwnerProductOwnerAccountType INNER JOIN OwnersProducts AS op ON op.Id = opoat.OwnerProduct INNER JOIN Products AS p ON p.Id = op.Product LEFT OUTER JOIN OwnersLabels AS ol ON ol.Id = op.OwnerLabel LEFT OUTER JOIN Labels AS l ON l.Id = ol.Label  LEFT OUTER JOIN OwnersIcons AS oi ON oi.Id = op.OwnerIcon LEFT OUTER JOIN Icons AS i ON i.Id = oi.Icon;";
            return database.Query<SelectProductByOwner>(sql).ToList();
        }

        /// <summary>
        /// Gets Account Type Destinations by product.
        /// </summary>
        internal List<SelectAccountTypeDestinationsByProduct> GetAccountTypeDestinationsByProduct(int idProduct)
        {
            // Returns the account types that are destinations for product idProduct, with the
            // destination link id. There is no DISTINCT, so a destination paired with several
            // origins appears once per pair.
            string sql = "SELECT at.Id AS Id, at.Name AS Name, opoatd.Id AS OwnerProductOwnerAccountTypeDestination, opoat.ProductAccountId AS ProductAccountId, l.Label AS Label, i.Icon AS Icon FROM OwnersProductsOwnersAccountsTypesOriginsDestinations AS opoatod INNER JOIN OwnersProductsOwnersAccountsTypesOrigins AS opoato ON opoato.Id = opoatod.OwnerProductOwnerAccountTypeOrigin INNER JOIN OwnersProductsOwnersAccountsTypesDestinations AS opoatd ON opoatd.Id = opoatod.OwnerProductOwnerAccountTypeDestination INNER JOIN OwnersProductsOwnersAccountsTypes AS opoat ON opoat.Id = opoatd.OwnerProductOwnerAccountType AND opoat.Id = opoato.OwnerProductOwnerAccountType INNER JOIN OwnersProducts AS op ON op.Id = opoat.OwnerProduct INNER JOIN Products AS p ON p.Id = op.Product AND p.Id =" + idProduct + " INNER JOIN OwnersAccountsTypes AS oat ON oat.Id = opoat.OwnerAccountType INNER JOIN AccountsTypes AS at ON at.Id = oat.AccountType LEFT OUTER JOIN OwnersLabels AS ol ON ol.Id = oat.OwnerLabel LEFT OUTER JOIN Labels AS l ON l.Id = ol.Label  LEFT OUTER JOIN OwnersIcons AS oi ON oi.Id = oat.OwnerIcon LEFT OUTER JOIN Icons AS i ON i.Id = oi.Icon; ";
            return database.Query<SelectAccountTypeDestinationsByProduct>(sql).ToList();
        }

        /// <summary>
        /// 
        /// Gets Registered Accounts by user.
        /// 
        /// </summary>
        internal List<SelectRegisteredAccountsByUser> GetRegisteredAccountsByUser(int idOwnerUser)
        {
            // Starts from the user's registered accounts and keeps those whose destination link
            // belongs to an origin–destination pair on the same owner-product/account-type link.
            // An account in several pairs repeats.
            string sql = "SELECT ra.Id AS Id, ra.Nickname AS Nickname, ra.InternalAccountIdentification AS InternalAccountIdentification, opoatd.Id AS OwnerProductOwnerAccountTypeDestination, opoat.ProductAccountId AS ProductAccountId, l.Label AS Label, i.Icon AS Icon FROM RegisteredsAccounts AS ra INNER JOIN OwnersProductsOwnersAccountsTypesDestinations AS opoatd ON ra.OwnerProductOwnerAccountTypeDestination = opoatd.Id AND ra.OwnerUser = " + idOwnerUser + " INNER JOIN OwnersProductsOwnersAccountsTypesOriginsDestinations AS opoatod ON opoatod.OwnerProductOwnerAccountTypeDestination = opoatd.Id INNER JOIN OwnersProductsOwnersAccountsTypesOrigins AS opoato ON opoato.Id = opoatod.OwnerProductOwnerAccountTypeOrigin INNER JOIN OwnersProductsOwnersAccountsTypes AS opoat ON opoat.Id = opoatd.OwnerProductOwnerAccountType AND opoat.Id = opoato.OwnerProductOwnerAccountType INNER JOIN OwnersProducts AS op ON op.Id = opoat.OwnerProduct INNER JOIN OwnersAccountsTypes AS oat ON oat.Id = opoat.OwnerAccountType INNER JOIN AccountsTypes AS at ON at.Id = oat.AccountType LEFT OUTER JOIN OwnersLabels AS ol ON ol.Id = oat.OwnerLabel LEFT OUTER JOIN Labels AS l ON l.Id = ol.Label LEFT OUTER JOIN OwnersIcons AS oi ON oi.Id = oat.OwnerIcon LEFT OUTER JOIN Icons AS i ON i.Id = oi.Icon; ";
            return database.Query<SelectRegisteredAccountsByUser>(sql).ToList();

        }

        /// <summary>
        /// Gets the products by origin destination.
        /// </summary>
        internal List<SelectProductByOwner> GetProductsRegisteredInOriginsDestinations()
        {
            // Labels and Icons are inner-joined after the left outer joins. Products lacking
            // either an owner label or an owner icon are therefore left out of the result.
            string sql = "SELECT DISTINCT p.Id AS ProductId, p.Name AS ProductName, l.Label AS Label, i.Icon AS Icon FROM OwnersProductsOwnersAccountsTypesOriginsDestinations AS opoatod INNER JOIN OwnersProductsOwnersAccountsTypesOrigins AS opoato ON opoato.Id = opoatod.OwnerProductOwnerAccountTypeOrigin INNER JOIN OwnersProductsOwnersAccountsTypesDestinations AS opoatd ON opoatd.Id = opoatod.OwnerProductOwnerAccountTypeDestination INNER JOIN OwnersProductsOwnersAccountsTypes AS opoat ON opoat.Id = opoato.OwnerProductOwnerAccountType INNER JOIN OwnersProducts AS op ON op.Id = opoat.OwnerProduct INNER JOIN Products AS p ON p.Id = op.Product LEFT OUTER JOIN OwnersLabels AS ol ON ol.Id = op.OwnerLabel INNER JOIN Labels AS l ON l.Id = ol.Label LEFT OUTER JOIN OwnersIcons AS oi ON oi.Id = op.OwnerIcon INNER JOIN Icons AS i ON i.Id = oi.Icon; ";
            return database.Query<SelectProductByOwner>(sql).ToList();

        }

        /// <summary>
        /// Gets the account types by origin destination.
        /// </summary>
        internal List<SelectAccountTypeDestinationsByProduct> GetAccountTypeRegisteredInOriginsDestinationsByProduct(int idProduct)
        {
            string sql = "SELECT DISTINCT at.Id AS Product, at.Name AS Name, opoato.Id AS OwnersProductsOwnersAccountsTypesOrigins, opoat.ProductAccountId AS ProductAccountId, l.Label AS Label, i.Icon AS Icon FROM OwnersProductsOwnersAccountsTypesOriginsDestinations AS opoatod INNER JOIN OwnersProductsOwnersAccountsTypesOrigins AS opoato ON opoato.Id = opoatod.OwnerProductOwnerAccountTypeOrigin INNER JOIN OwnersProductsOwnersAccountsTypes AS opoat ON opoat.Id = opoato.OwnerProductOwnerAccountType INNER JOIN OwnersProducts AS op ON op.Id = opoat.OwnerProduct INNER JOIN Products AS p ON p.Id = op.Product AND p.Id =" + idProduct + " INNER JOIN OwnersAccountsTypes AS oat ON oat.Id = opoat.OwnerAccountType INNER JOIN AccountsTypes AS at ON at.Id = oat.AccountType LEFT OUTER JOIN OwnersLabels AS ol ON ol.Id = oat.OwnerLabel INNER JOIN Labels AS l ON l.Id = ol.Label LEFT OUTER JOIN OwnersIcons AS oi ON oi.Id = oat.OwnerIcon INNER JOIN Icons AS i ON i.Id = oi.Icon; ";
            return database.Query<SelectAccountTypeDestinationsByProduct>(sql).ToList();
        }


        /// <summary>
        /// Gets the accounts
        /// </summary>
        internal List<SelectRegisteredAccountsByUser> GetAccountsRegisteredInOriginsDestinationsByUser(int idOwnerUser, int idOwnerProductOwnerAccountTypeOrigin)
        {
            // Same joins as GetRegisteredAccountsByUser, further restricted to destinations paired
            // with the origin link idOwnerProductOwnerAccountTypeOrigin.
            string sql = "SELECT ra.Id AS Id, ra.Nickname AS Nickname, ra.InternalAccountIdentification AS InternalAccountIdentification, opoatd.Id AS OwnerProductOwnerAccountTypeDestination, opoat.ProductAccountId AS ProductAccountId, l.Label AS Label, i.Icon AS Icon FROM RegisteredsAccounts AS ra INNER JOIN OwnersProductsOwnersAccountsTypesDestinations AS opoatd ON ra.OwnerProductOwnerAccountTypeDestination = opoatd.Id AND ra.OwnerUser =" + idOwnerUser + " INNER JOIN OwnersProductsOwnersAccountsTypesOriginsDestinations AS opoatod ON opoatod.OwnerProductOwnerAccountTypeDestination = opoatd.Id AND opoatod.OwnerProductOwnerAccountTypeOrigin =" + idOwnerProductOwnerAccountTypeOrigin + " INNER JOIN OwnersProductsOwnersAccountsTypesOrigins AS opoato ON opoato.Id = opoatod.OwnerProductOwnerAccountTypeOrigin INNER JOIN OwnersProductsOwnersAccountsTypes AS opoat ON opoat.Id = opoatd.OwnerProductOwnerAccountType AND opoat.Id = opoato.OwnerProductOwnerAccountType INNER JOIN OwnersProducts AS op ON op.Id = opoat.OwnerProduct INNER JOIN OwnersAccountsTypes AS oat ON oat.Id = opoat.OwnerAccountType INNER JOIN AccountsTypes AS at ON at.Id = oat.AccountType LEFT OUTER JOIN OwnersLabels AS ol ON ol.Id = oat.OwnerLabel LEFT OUTER JOIN Labels AS l ON l.Id = ol.Label LEFT OUTER JOIN OwnersIcons AS oi ON oi.Id = oat.OwnerIcon LEFT OUTER JOIN Icons AS i ON i.Id = oi.Icon; ";
            return database.Query<SelectRegisteredAccountsByUser>(sql).ToList();

        }

        /// <summary>
        /// Gets the URLs configured for a view
        /// </summary>
        internal List<SelectUrlsByView> GetUrlsByView(string nameView)
        {
            // nameView is bound to the single ? placeholder by Query, so the view name is passed
            // as a parameter. A view with no configured URLs gives an empty list.
            string sql = "SELECT ou.Id AS IdUrl , ou.Name AS NameUrl , ou.Url AS Url FROM  Owners AS  o INNER JOIN OwnersViews AS ov ON o.Id = ov.Owner INNER JOIN Views AS v ON v.Id = ov.View  AND v.Name = ? INNER JOIN OwnersViewsOwnersUrls AS ovou ON ovou.OwnerView = ov.Id  INNER JOIN OwnersUrls AS  ou ON ou.Id = ovou.OwnerUrl  ";
            return database.Query<SelectUrlsByView>(sql, nameView).ToList();
        }

        /// <summary>
        /// get providers finitions by owner and service type 
        /// </summary>
        internal List<SelectProvidersByOwnerAndServiceType> SelectProvidersByOwnerAndServiceType(string ownerId, string serviceTypeId)
        {
            // The two ids are bound to the ? placeholders in order: ownerId first, then
            // serviceTypeId. Each row pairs a provider with the subtype through which it is
            // linked.
            string sql = "SELECT sp.Id AS Id_sp, sp.Name AS Name_sp, sst.Id AS Id_sst, sst.Name AS Name_sst FROM OwnersServicesSubTypesServicesProviders as osssp INNER JOIN ServicesProviders as sp ON osssp.ServiceProvider = sp.Id INNER JOIN OwnersServicesSubTypes as oss ON osssp.OwnerServiceSubType = oss.Id INNER JOIN ServicesSubTypes as sst ON oss.ServiceSubType = sst.id INNER JOIN ServicesTypes as st ON sst.ServiceType = st.Id WHERE Owner = ? AND st.Id = ?";
            return database.Query<SelectProvidersByOwnerAndServiceType>(sql, ownerId, serviceTypeId).ToList();

        }

        /// <summary>
        /// Get register by id for model
        /// </summary>
        internal Model GetRegisterById<Model>( int id) where Model : new()
        {
            // The table name comes from the model's SQLite Table attribute, not from the class
            // name.
            var tableAttributes = typeof(Model).GetCustomAttributes(false).OfType<TableAttribute>();

            // A model without the attribute, or with an empty name, fails here before the id is
            // checked.
            if (!tableAttributes.Any() || string.IsNullOrEmpty(tableAttributes.First().Name))
                {
                    throw new System.NullReferenceException("No se ha especificado el atributo SQLite, que define el nombre de la tabla");

                }
            string table = tableAttributes.First().Name;

            // The id check runs after the attribute check, so a model lacking the attribute throws
            // a NullReferenceException even when id is also invalid.
            if (id <= 0)
            {
                throw new System.Exception("El identificador del producto no puede ser 0");
            }
            // The table name is interpolated because SQL placeholders cannot stand in for
            // identifiers; the id itself is bound through ?.
            string sql = $"SELECT * FROM {table} WHERE Id = ?; ";
            // When no row has that Id, the result is default(Model), which is null for class
            // models.
            return database.Query<Model>(sql, id).FirstOrDefault();
        }

        /// <summary>
        /// Gets the accounts by product and service
        /// </summary>
        internal List<SelectAccountTypeByProductServiceType> GetAccountTypeByProductServiceType(int idProduct,int idServiceType)
        {
            // Only idProduct is validated here; idServiceType goes into the SQL as given.
            if (idProduct <= 0)
            {
                throw new System.Exception("El identificador del producto no puede ser 0");
            }
            // Returns the owner account types linked to the product that are also linked, through
            // OwnersProductsOwnersAccountsTypesOwnersServicesTypesServicesProviders, to a provider
            // of the given service type for the same owner. Label and icon are optional.
            string sql = "SELECT oat.AccountType AS AccountType, oat.Name AS Name, opoat.ProductAccountId AS ProductAccountId, l.Label AS Label, i.Icon AS Icon FROM Products AS p INNER JOIN OwnersProducts AS op ON p.Id = op.Product AND p.Id = "+idProduct+" INNER JOIN OwnersProductsOwnersAccountsTypes AS opoat ON opoat.OwnerProduct = op.Id INNER JOIN OwnersAccountsTypes AS oat ON oat.iD = opoat.OwnerAccountType INNER JOIN OwnersServicesTypes AS ost ON ost.Owner = op.Owner AND ost.ServiceType = "+idServiceType+" INNER JOIN OwnersServicesTypesServicesProviders AS ostsp ON ostsp.OwnerServiceType = ost.Id INNER JOIN OwnersProductsOwnersAccountsTypesOwnersServicesTypesServicesProviders AS opoatostsp ON opoatostsp.OwnerProductOwnerAccountType = opoat.Id AND opoatostsp.OwnerServiceTypeServiceProvider = ostsp.Id LEFT OUTER JOIN OwnersLabels AS ol ON ol.Id = oat.OwnerLabel LEFT OUTER JOIN Labels AS l ON l.Id = ol.Label LEFT OUTER JOIN OwnersIcons AS oi ON oi.Id = oat.OwnerIcon LEFT OUTER JOIN Icons AS i ON i.Id = oi.Icon;";
            return database.Query<SelectAccountTypeByProductServiceType>(sql).ToList();
        }


        /// <summary>
        /// Update register in table
        /// </summary>
        internal bool UpdateRegisterTable<Model>(Model modelUpdate) where Model : new() => database.Update(modelUpdate) > 0;

        /// <summary>
        /// Delet register in table
        /// </summary>
        internal bool DeleteRegisterTable<Model>(Model modelDelete) where Model : new() => database.Delete(modelDelete) > 0;

        /// <summary>
        /// insert register in table
        /// </summary>
        internal bool InsertRegisterTable<Model>(Model modelInsert) where Model : new() => database.Insert(modelInsert) > 0;

        /// <summary>
        /// insert o replace register in table
        /// </summary>
        internal bool InsertOrReplaceRegisterTable<Model>(Model modelInsert) where Model : new() => database.InsertOrReplace(modelInsert) > 0;

        /// <summary>
        /// Create table in SQLite
        /// </summary>
        internal bool CreateTable<Model>() where Model : new()
        {
            // Runs sqlite-net's CreateTable for the model's mapping; the result is not read.
            database.CreateTable<Model>();
            // The return value is taken from TableExists, so it reports whether the table is
            // present afterwards. It throws if the model has no named Table attribute.
            return TableExists<Model>();
        }

        /// <summary>
        /// Check the existence of the table, from generics and the table attribute name to the model.
        /// </summary>
        private bool TableExists<Model>()
        {
            // The name is looked up from the Table attribute because GetTableInfo takes a table
            // name, not a type.
            var tableAttributes = typeof(Model).GetCustomAttributes(false).OfType<TableAttribute>();

            if (!tableAttributes.Any() || string.IsNullOrEmpty(tableAttributes.First().Name))
                {
                    // Raised as a NullReferenceException, which GetTable, CreateTable and any
                    // other caller of TableExists receive as well.
                    throw new System.NullReferenceException("No se ha especificado el atributo SQLite, que define el nombre de la tabla");

                }
            string table = tableAttributes.First().Name;

            // GetTableInfo lists the columns of the named table, and a table that does not exist
            // has no columns, so Count > 0 means the table exists. If the call returns null, the
            // ?. makes the comparison false.
            return database.GetTableInfo(table)?.Count > 0;
        }
    }
}
