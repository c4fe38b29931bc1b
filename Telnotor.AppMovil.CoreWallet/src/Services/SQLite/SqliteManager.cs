using System.Collections.Generic;
using System.Linq;
using Telnotor.AppMovil.CoreWallet.Models.SQLite.Query;
using Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables;

namespace Telnotor.AppMovil.CoreWallet.Services.SQLite
{
    using Models = Telnotor.AppMovil.CoreWallet.Models.Tables;

    /// <summary>
    /// Static entry point that hands every read and write to Database.Context, so callers never
    /// hold a context of their own. Apart from the account-type mapping and the two label lookups,
    /// each member adds no logic of its own.
    /// </summary>
    internal static class SqliteManager
    {
        /// <summary>
        /// Method to remove the database associated with this application
        /// </summary>
        /// <returns>if the database was removed</returns>
        public static bool RemoveDbLocal()
        {
            // The result is passed back unchanged, so true or false means whatever
            // Database.RemoveDbLocal reports.
            return Database.RemoveDbLocal();
        }
        /// <summary>
        /// Response all registers in Table
        /// </summary>
        /// <returns>list register or null register</returns>
        public static List<Model> GetTable<Model>() where Model : new()
        {
            // Model needs a parameterless constructor because the constraint requires one for
            // every generic call here.
            return Database.Context.GetTable<Model>();
        }

        /// <summary>
        /// Delete register in table
        /// </summary>
        /// <param name="modelDelete">model delete</param>
        /// <returns>if was delete then True or False</returns>
        public static bool DeleteRegisterTable<Model>(Model modelDelete) where Model : new()
        {
            // The given instance is passed through as is, so whatever identifies the row must
            // already be set on it.
            return Database.Context.DeleteRegisterTable(modelDelete);
        }

        /// <summary>
        /// Update register in table
        /// </summary>
        /// <param name="modelUpdate">Model update</param>
        /// <returns>if was update then true or false</returns>
        public static bool UpdateRegisterTable<Model>(Model modelUpdate) where Model : new()
        {
            // The given instance is passed through as is, and the row it names must already exist
            // for an update to apply.
            return Database.Context.UpdateRegisterTable(modelUpdate);
        }

        /// <summary>
        /// Insert register in table
        /// </summary>
        /// <param name="modelInsert">Model insert</param>
        /// <returns>if was insert then true or false</returns>
        public static bool InsertRegisterTable<Model>(Model modelInsert) where Model : new()
        {
            return Database.Context.InsertRegisterTable(modelInsert);
        }


        /// <summary>
        /// Insert or replace register in table
        /// </summary>
        /// <param name="modelInsert">Model insert</param>
        /// <returns>if was insert then true or false</returns>
        public static bool InsertOrReplaceRegisterTable<Model>(Model modelInsert) where Model : new()
        {
            // Unlike InsertRegisterTable, this path goes through the insert-or-replace call on the
            // context.
            return Database.Context.InsertOrReplaceRegisterTable(modelInsert);
        }

        /// <summary>
        /// Response the register in table OwnersDevices
        /// </summary>
        /// <returns>list register OwnersDevices</returns>
        public static List<Models.OwnersDevices> GetOwnersDivices()
        {
            // Returns the OwnersDevices table rows as GetTable provides them, with no filtering by
            // owner or device.
            return Database.Context.GetTable<Models.OwnersDevices>();
        }  
        
        /// <summary>
        /// Response the register in table OwnersUsersOwnersDevices
        /// </summary>
        /// <returns>list register OwnersUsersOwnersDevices</returns>
        public static List<Models.OwnersUsersOwnersDevices> GetOwnersUsersOwnersDevices()
        {
            return Database.Context.GetTable<Models.OwnersUsersOwnersDevices>();
        }  

        /// <summary>
        /// Response the register in table OwnersUsers
        /// </summary>
        /// <returns>list register OwnersUsers</returns>
        public static List<Models.OwnersUsers> GetOwnersUsers()
        {
            return Database.Context.GetTable<Models.OwnersUsers>();
        }

        #region Select Query
        /// <summary>
        /// Response list QueriesSelected
        /// </summary>
        /// <returns>list register SelectSectionsByOwner</returns>
        public static List<SelectSectionsByOwner> GetSectionsByOwner()
        {
            return Database.Context.GetSectionsByOwner();
        }

        /// <summary>
        /// Response list QueriesSelected
        /// </summary>
        /// <returns>list register SelectServicesTypesByOwner</returns>
        public static List<SelectServicesTypesByOwner> GetServicesTypesByOwner()
        {
            return Database.Context.GetServicesTypesByOwner();
        }

        /// <summary>
        /// Response list register SelectProductByOwner
        /// </summary>
        /// <returns>list register SelectProductByOwner</returns>
        public static List<SelectProductByOwner> GetProductsByOwner()
        {
            return Database.Context.GetProductsByOwner();
        }

        /// <summary>
        /// Response list register SelectProductsDestinationsByOwner
        /// </summary>
        /// <returns>list register SelectProductByOwner</returns>
        public static List<SelectProductByOwner> GetProductsDestinationsByOwner()
        {
            // The destination lookup reuses the SelectProductByOwner row shape, so origin and
            // destination product lists share one type.
            return Database.Context.GetProductsDestinationsByOwner();
        }

        /// <summary>
        /// Get the types of accounts of destination by product
        /// </summary>
        /// <param name="idProduct">The product identification</param>
        /// <returns>The list of the destination accounts types</returns>
        public static List<SelectAccountTypeDestinationsByProduct> GetAccountTypeDestinationsByProduct(int idProduct)
        {
            return Database.Context.GetAccountTypeDestinationsByProduct(idProduct);
        }

        /// <summary>
        /// Response list register GetServicesSubTypesByServices
        /// </summary>
        /// <param name="idServices"></param>
        /// <returns>list </returns>
        public static List<SelectServicesSubTypesByServices> GetServicesSubTypesByServices(int idServices)
        {
            return Database.Context.GetServicesSubTypesByServices(idServices);
        }

        /// <summary>
        /// Response list register GetServicesTypesProviders
        /// </summary>
        /// <param name="idServiceType"></param>
        /// <returns>list </returns>
        public static List<SelectServicesTypesProviders> GetServicesTypesProviders(int idServiceType)
        {
            return Database.Context.GetServicesTypesProviders(idServiceType);
        }

        /// <summary>
        /// Response list register GetServicesSubTypesProviders
        /// </summary>
        /// <param name="idServiceSubType"></param>
        /// <returns>list </returns>
        public static List<SelectServicesSubTypesProviders> GetServicesSubTypesProviders(int idServiceSubType)
        {
            return Database.Context.GetServicesSubTypesProviders(idServiceSubType);
        }

        /// <summary>
        /// Get List Service Providers By OwnerId and ServiceTypeId
        /// </summary>
        /// <param name="ownerId">Owner id</param>
        /// <param name="serviceTypeId">Service Type id</param>
        /// <returns></returns>
        public static List<SelectProvidersByOwnerAndServiceType> SelectProvidersByOwnerAndServiceType(string ownerId, string serviceTypeId)
        {
            // Unlike the other lookups, this one takes its owner and service type ids as strings
            // and passes them through unchanged.
            return Database.Context.SelectProvidersByOwnerAndServiceType(ownerId, serviceTypeId);
        }

        /// <summary> 
        /// Get the identitification of institution
        /// </summary> 
        /// <param name="idProduct">The product identification</param> 
        /// <returns> the identification of the institution</returns> 
        public static string GetInstitutionId(int idProduct)
        {
            // The institution id comes back as a string even though the product id is an integer.
            return Database.Context.GetInstitutionId(idProduct);
        }

        /// <summary> 
        /// Get the identitification of institution by the identification of the service provider
        /// </summary> 
        /// <param name="serviceProviderId">The service provider identification</param> 
        /// <returns>The identification of the institution</returns> 
        public static string GetInstitutionIdByServicesProvider(int serviceProviderId)
        {
            return Database.Context.GetInstitutionIdByServicesProvider(serviceProviderId);
        }

        /// <summary> 
        /// Get the types of accounts with products
        /// </summary> 
        /// <param name="idProduct">The product identification</param> 
        /// <returns>The list of the accounts types </returns> 
        public static List<SelectAccountTypeByProduct> GetAccountTypeByProduct(int idProduct)
        {
            return Database.Context.GetAccountTypeByProduct(idProduct);
        }

        /// <summary> 
        /// Get the types of accounts with service types
        /// </summary> 
        /// <param name="idProduct">The product identification</param> 
        /// <param name="idServiceType">The service type identification</param> 
        /// <returns>The list of the accounts types</returns> 
        public static List<SelectAccountTypeByProductServiceType> GetAccountTypeByProductServiceType(int idProduct, int idServiceType)
        {
            return Database.Context.GetAccountTypeByProductServiceType(idProduct, idServiceType);
        }

        /// <summary>
        /// Get Accounts type
        /// </summary>
        /// <returns></returns>
        public static List<Models.AccountsTypes> GetAccountsTypes()
        {
            // Query rows are copied into table models because callers expect Models.AccountsTypes
            // rather than the query shape. Only Id and Name are carried across.
            var accountsSQL = Database.Context.GetAccountsTypes();
            List<Models.AccountsTypes> accountsTypes = new List<Models.AccountsTypes>();
            // A null or empty query result falls through to an empty list, so this method never
            // returns null.
            if(accountsSQL != null && accountsSQL.Count > 0)
            {
                foreach (SelectAccountsTypes item in accountsSQL)
                {
                    Models.AccountsTypes accountsType = new Models.AccountsTypes
                    {
                        Id = item.Id,
                        Name = item.Name
                    };
                    accountsTypes.Add(accountsType);
                }
            }
            // Rows keep the order the query gave them; for example, three query rows give three
            // models in the same sequence.
            return accountsTypes;
        }
        #endregion

        /// <summary>
        /// Response Register by Id
        /// </summary>
        /// <param name="id">Id</param>
        /// <returns>Register</returns>
        public static Model GetRegisterById<Model>(int id) where Model : new()
        {
            // The id is passed to the context as an integer, while GetLabelById compares Labels
            // ids as text.
            return Database.Context.GetRegisterById<Model>(id);
        }

        /// <summary>
        /// Get first element devices table
        /// </summary>
        /// <returns>Register Devices</returns>
        public static Models.Devices GetUserDevice()
        {
            // Takes the first row in whatever order GetTable returns. That is only meaningful
            // while the Devices table holds a single row, and the result is null when the table is
            // empty.
            return Database.Context.GetTable<Models.Devices>().FirstOrDefault();
        }

        /// <summary>
        /// Response all registers in Table Products
        /// </summary>
        /// <returns>list Products</returns>
        public static List<Models.Products> GetProducts()
        {
            return Database.Context.GetTable<Models.Products>();
        }

        /// <summary>
        /// Response all registers in Table ServicesTypes
        /// </summary>
        /// <returns>list ServicesTypes</returns>
        public static List<Models.ServicesTypes> GetServicesTypes()
        {
            return Database.Context.GetTable<Models.ServicesTypes>();
        }

        /// <summary>
        /// Get documents types By Owner
        /// </summary>
        /// <returns>list documents types</returns>
        public static List<SelectDocumentsTypesByOwner> GetDocumentsTypesByOwner()
        {
            return Database.Context.GetDocumentsTypesByOwner();
        }

        /// <summary> 
        /// Get the registereds accounts
        /// </summary> 
        /// <param name="idOwnerUser">User identification</param> 
        /// <returns>The list of the registereds accounts</returns> 
        public static List<SelectRegisteredsAccounts> GetRegisteredsAccounts(int idOwnerUser)
        {
            // Rows are selected by the owner user id passed in, not by the current device.
            return Database.Context.GetRegisteredsAccounts(idOwnerUser);
        }

        /// <summary> 
        /// Get the Products registered The relation for the Origins And Destinations 
        /// </summary> 
        /// <returns>The list of the Products</returns> 
        public static List<SelectProductByOwner> GetProductsRegisteredInOriginsDestinations()
        {
            return Database.Context.GetProductsRegisteredInOriginsDestinations();
        }

        /// <summary> 
        /// Get the types of accounts registered the relation for the Origins And Destinations
        /// </summary> 
        /// <param name="idProduct">The product identification</param> 
        /// <returns>The list of the accounts types</returns> 
        public static List<SelectAccountTypeDestinationsByProduct> GetAccountTypeRegisteredInOriginsDestinationsByProduct(int idProduct)
        {
            // Returns the same row type as GetAccountTypeDestinationsByProduct, so callers can
            // treat both lists alike.
            return Database.Context.GetAccountTypeRegisteredInOriginsDestinationsByProduct(idProduct);
        }

        /// <summary> 
        /// Get the accounts registered The relation for the Origins And Destinations
        /// </summary> 
        /// <param name="idOwnerUser">User identification</param> 
        /// <param name="idOwnerProductOwnerAccountTypeOrigin">The relation for the Origin product and accounts type identification</param> 
        /// <returns>The list of the registered accounts</returns> 
        public static List<SelectRegisteredAccountsByUser> GetAccountsRegisteredInOriginsDestinationsByUser(int idOwnerUser, int idOwnerProductOwnerAccountTypeOrigin)
        {
            // The second argument is the id of an origin product and account type relation, not a
            // product id.
            return Database.Context.GetAccountsRegisteredInOriginsDestinationsByUser(idOwnerUser, idOwnerProductOwnerAccountTypeOrigin);
        }

        /// <summary> 
        /// Get the accounts registereds accounts by user
        /// </summary> 
        /// <param name="idOwnerUser">User identification</param>        
        /// <returns>The list of the registered accounts</returns> 
        public static List<SelectRegisteredAccountsByUser> GetRegisteredAccountsByUser(int idOwnerUser)
        {
            return Database.Context.GetRegisteredAccountsByUser(idOwnerUser);
        }

        /// <summary>
        /// Get urls By View name
        /// </summary>
        /// <param name="nameView">name view</param>
        /// <returns>list urls</returns>
        public static List<SelectUrlsByView> GetUrlsByView(string nameView)
        {
            return Database.Context.GetUrlsByView(nameView);
        }

        /// <summary>
        /// Response the register in table OwnersServicesSubTypesServicesProviders
        /// </summary>
        /// <returns>list register OwnersServicesSubTypesServicesProviders</returns>
        public static List<OwnersServicesSubTypesServicesProviders> GetOwnersServicesSubTypesServicesProviders()
        {
            return Database.Context.GetTable<OwnersServicesSubTypesServicesProviders>();
        }

        /// <summary>
        /// Response the register in table ServicesProviders
        /// </summary>
        /// <returns>list register ServicesProviders</returns>
        public static List<Models.ServicesProviders> GetServicesProviders()
        {
            return Database.Context.GetTable<Models.ServicesProviders>();
        }

        /// <summary>
        /// Get label by name
        /// </summary>
        /// <returns>the label</returns>
        public static Models.Labels GetLabelByName(string nameLabel)
        {
            // The match ignores case because both sides are lowered before comparing, so "Total"
            // matches a row named "TOTAL". nameLabel must not be null, and a row with a null Name
            // throws during the scan. The whole table is read into memory first, and the result is
            // null when no label matches.
            return Database.Context.GetTable<Models.Labels>().Where(lbl => lbl.Name.ToLower() == nameLabel.ToLower()).FirstOrDefault();
        }

        /// <summary>
        /// Get label by id
        /// </summary>
        /// <returns>the label</returns>
        public static Models.Labels GetLabelById(int idLabel)
        {
            // Id is compared as a string, so the integer is turned into its decimal text first;
            // for example, 12 only matches a row whose Id is "12". The whole Labels table is
            // loaded and filtered in memory, and the result is null when nothing matches.
            return Database.Context.GetTable<Models.Labels>().Where(lbl => lbl.Id == idLabel.ToString()).FirstOrDefault();
        }
    }
}
