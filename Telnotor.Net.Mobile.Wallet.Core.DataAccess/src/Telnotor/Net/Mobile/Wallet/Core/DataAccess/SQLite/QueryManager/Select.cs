using Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.DataSourceConnection;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.LocalResources;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Select;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.QueryManager
{
    /// <summary>
    /// Clase Select para extracción de información de la base de datos SQLite
    /// </summary>
    static class Select
    {
        /// <summary>
        /// Método encargado de validar si se contemplo algún registro como resultado de ejecutar un query (tipo listas)
        /// </summary>
        /// <typeparam name="Model">Modelo con el que se mapea con el resultado del query</typeparam>
        /// <param name="nameQuery">Nombre del query</param>
        /// <param name="queryResult">Resultado ejecutar el query</param>
        /// <returns>Retorna false en caso de evaluar un resultado nulo o vacía la lista</returns>
        internal static bool CheckIfRowExistsInQuery<Model>(string nameQuery, List<Model> queryResult) where Model : new()
        {
            // A null or empty list returns false and never throws. List readers therefore hand
            // back null when the query finds no rows.
            if (queryResult != null && queryResult.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Método encargado de validar si se contemplo algún registro como resultado de ejecutar un query (tipo modelo)
        /// </summary>
        /// <typeparam name="Model">Modelo con el que se mapea con el resultado del query</typeparam>
        /// <param name="nameQuery">Nombre del query</param>
        /// <param name="queryResult">Resultado ejecutar el query</param>
        /// <returns>Retorna true si el modelo no es nulo; en caso contrario lanza una excepción</returns>
        internal static bool CheckIfRowExistsInQuery<Model>(string nameQuery, Model queryResult) where Model : new()
        {
            // This overload is the strict variant. A null model always throws
            // AppNotificationException and never returns false, so the caller's null return after
            // it cannot be reached.
            if (queryResult != null)
            {
                return true;
            }
            else
            {
                //Lanza una excepción por no encontrar resultados
                throw new AppNotificationException(string.Format(Messages.NoRowsReturned, nameQuery))
                {
                    StatusCode = "N.A",
                    Source = "Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.CheckIfRowExistsInQuery()"
                };
            }
        }

        /// <summary>
        /// Método encargado de validar si la definición del query es nula
        /// </summary>
        /// <param name="nameQuery">Nombre del query</param>
        /// <param name="query">Definición (Descripción) del query</param>
        internal static bool QueryIsNullOrEmpty(string nameQuery, string query)
        {
            // An undefined query stops the caller with an exception. The method returns false only
            // when a definition exists, so callers branch on the negation.
            if (string.IsNullOrEmpty(query))
            {
                //Lanza una excepción si la definición del query es nula o vacía
                throw new AppNotificationException("El query " + nameQuery + " no cuenta con una definición (descripción nula)")
                {
                    StatusCode = "N.A",
                    Source = "Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.QueryIsNullOrEmpty()"
                };
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Obtiene todos los registros de una tabla mapeándola a una lista con un modelo genérico
        /// </summary>
        internal static List<Model> GetTable<Model>() where Model : new()
        {
            try
            {
                //Obtiene el nombre de la tabla que se está queriendo consultar
                var atributesTable = typeof(Model).GetCustomAttributes(false).OfType<global::SQLite.TableAttribute>();
                // The table name comes from the SQLite TableAttribute on the model type. Only the
                // first such attribute is used.
                string tableName = atributesTable.FirstOrDefault().Name;

                //Valida que la tabla exista
                TableExists(tableName);

                // Table<Model>() maps every row of the model's table. An empty table yields an
                // empty list, not null.
                return Database.SQLite.Connection.Table<Model>().ToList();
            }
            catch (Exception)
            {
                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Método que valida si una tabla existe
        /// </summary>
        internal static bool TableExists(string tableName)
        {
            //Valida si el nombre de la tabla es nulo o vacío
            if (string.IsNullOrEmpty(tableName))
            {
                //Lanza una excepción
                throw new AppNotificationException(string.Format(Messages.StringEmpty, "tableName"))
                {
                    StatusCode = "N.A",
                    Source = "Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.TableExists()"
                };
            }

            //Devuelve true o false según el resultado de comprobar la existencia de la tabla
            return Database.SQLite.Connection.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = ?;", tableName) > 0;
        }

        /// <summary>
        /// Método que valida si una tabla existe
        /// </summary>
        internal static bool TableExists<Model>()
        {
            //Obtiene el nombre de la tabla que se está queriendo consultar
            var atributesTable = typeof(Model).GetCustomAttributes(false).OfType<global::SQLite.TableAttribute>();
            // The name resolves the same way as in GetTable, from the first TableAttribute on the
            // type.
            string tableName = atributesTable.FirstOrDefault().Name;

            //Devuelve true o false según el resultado de comprobar la existencia de la tabla
            return TableExists(tableName);
        }

        internal static bool UpdateData<Model>(Model modelUpdate) where Model : new()
        {
            // Update matches the row by the model's primary key and returns the number of rows
            // changed. This gives false when no row has that key.
            return Database.SQLite.Connection.Update(modelUpdate) > 0;
        }

        internal static bool InsertData<Model>(Model modelInsert) where Model : new()
        {
            // Insert returns the number of rows added. One successful insert gives true.
            return Database.SQLite.Connection.Insert(modelInsert) > 0;
        }

        internal static bool DeleteData<Model>(Model modelDelete) where Model : new()
        {
            // Delete locates the row by primary key. The result is false when nothing was removed.
            return Database.SQLite.Connection.Delete(modelDelete) > 0;
        }

        internal static bool InsertAllData<Model>(List<Model> modelInsert) where Model : new()
        {
            // The list is written inside one transaction, so a failure part way leaves none of the
            // rows inserted. An empty list gives a count of 0 and false.
            return Database.SQLite.Connection.InsertAll(modelInsert, runInTransaction: true) > 0;
        }

        internal static bool InsertAllData(IList modelInsert)
        {
            // This is the non-generic form for mixed or runtime-typed lists. Each item is mapped
            // by its own type, within one transaction.
            return Database.SQLite.Connection.InsertAll(modelInsert, runInTransaction: true) > 0;
        }

        internal static bool DeleteAllData<Model>() where Model : new()
        {
            // This removes every row of the model's table. An already empty table returns 0, so
            // the result is false even though nothing failed.
            return Database.SQLite.Connection.DeleteAll<Model>() > 0;
        }

        internal static bool InsertOrReplaceData<Model>(Model modelInsertOrReplace) where Model : new()
        {
            // InsertOrReplace overwrites an existing row with the same primary key or adds a new
            // one. Either outcome counts as one affected row.
            return Database.SQLite.Connection.InsertOrReplace(modelInsertOrReplace) > 0;
        }

        /// <summary>
        /// Método para obtener los tipos de cuentas disponibles por el tipo de producto
        /// </summary>
        /// <param name="productId">Id del producto</param>
        internal static List<SelectAccountTypeByProduct> GetAccountTypeByProduct(int productId)
        {
            try
            {
                string nameQuery = DatabaseQueries.GetAccountTypeByProduct;
                // The stored query text holds positional parameters (?), bound in order to the
                // values passed to Query.

                // The check confirms that the query text is defined.
                if (!QueryIsNullOrEmpty("GetAccountTypeByProduct", nameQuery))
                {
                    List<SelectAccountTypeByProduct> result = Database.SQLite.Connection.Query<SelectAccountTypeByProduct>(nameQuery, productId).ToList();
                    if (CheckIfRowExistsInQuery("GetAccountTypeByProduct", result))
                    {
                        return result;
                    }
                }

                // This line is reached when the query returns no rows. Callers receive null, never
                // an empty list.
                return null;
            }
            catch (AppNotificationException)
            {
                // AppNotificationException is rethrown unchanged so callers see the
                // undefined-query message. Other exceptions also pass through with their stack
                // intact.
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Método para obtener los tipos de cuentas disponibles por el tipo de producto y servicio 
        /// </summary>
        /// <param name="productId">Id del producto</param>
        /// <param name="ServiceId">Id del servicio</param>
        internal static List<SelectAccountsTypesByProductAndService> GetAccountsTypesByProductAndService(int productId, int ServiceId)
        {
            try
            {
                string nameQuery = DatabaseQueries.GetAccountTypeByProductAndService;
                // The product id is the first parameter and the service id the second, in that
                // order, so the stored query must use the same positions.

                if (!QueryIsNullOrEmpty("GetAccountTypeByProductAndService", nameQuery))
                {
                    List<SelectAccountsTypesByProductAndService> result = Database.SQLite.Connection.Query<SelectAccountsTypesByProductAndService>(nameQuery, productId, ServiceId).ToList();
                    if (CheckIfRowExistsInQuery("GetAccountTypeByProductAndService", result))
                    {
                        return result;
                    }
                }

                return null;
            }
            catch (AppNotificationException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Método para obtener los tipos cuentas por el producto destino 
        /// </summary>
        /// <param name="productId">Id del producto</param>
        internal static List<SelectAccountsTypesDestinationByProduct> GetAccountsTypesDestinationByProduct(int productId)
        {
            try
            {
                string nameQuery = DatabaseQueries.GetAccountsTypesDestinationByProduct;
                // The product id is the query's parameter. No destination account types give null.

                if (!QueryIsNullOrEmpty("GetAccountsTypesDestinationByProduct", nameQuery))
                {
                    List<SelectAccountsTypesDestinationByProduct> result = Database.SQLite.Connection.Query<SelectAccountsTypesDestinationByProduct>(nameQuery, productId).ToList();
                    if (CheckIfRowExistsInQuery("GetAccountsTypesDestinationByProduct", result))
                    {
                        return result;
                    }
                }

                return null;
            }
            catch (AppNotificationException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Metodo encargado de obtener las cuentas registradas por producto
        /// </summary>
        /// <param name="productId">Id del producto</param>
        /// <returns>Listado de Cuentas</returns>
        internal static List<SelectAccountTypeRegisteredInOriginsDestinationsByProduct> GetAccountTypeRegisteredInOriginsDestinationsByProduct(int productId)
        {
            try
            {
                string nameQuery = DatabaseQueries.GetAccountTypeRegisteredInOriginsDestinationsByProduct;
                // The product id is the query's parameter. No registered account types give null.

                if (!QueryIsNullOrEmpty("GetAccountTypeRegisteredInOriginsDestinationsByProduct", nameQuery))
                {
                    List<SelectAccountTypeRegisteredInOriginsDestinationsByProduct> result = Database.SQLite.Connection.Query<SelectAccountTypeRegisteredInOriginsDestinationsByProduct>(nameQuery, productId).ToList();
                    if (CheckIfRowExistsInQuery("GetAccountTypeRegisteredInOriginsDestinationsByProduct", result))
                    {
                        return result;
                    }
                }

                return null;
            }
            catch (AppNotificationException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Método para obtener el id institución por el producto
        /// </summary>
        /// <param name="productId">Id del producto</param>
        /// <returns>Id institución</returns>
        internal static SelectInstitutionIdByProduct GetInstitutionIdByProduct(int productId)
        {
            try
            {
                string nameQuery = DatabaseQueries.GetInstitutionIdByProduct;
                // The product id is the query's parameter.

                if (!QueryIsNullOrEmpty("GetInstitutionIdByProduct", nameQuery))
                {
                    // Only the first row is kept. An empty result gives null, which makes the
                    // model overload of CheckIfRowExistsInQuery throw AppNotificationException
                    // rather than return null.
                    SelectInstitutionIdByProduct result = Database.SQLite.Connection.Query<SelectInstitutionIdByProduct>(nameQuery, productId).ToList().FirstOrDefault();
                    if (CheckIfRowExistsInQuery("GetInstitutionIdByProduct", result))
                    {
                        return result;
                    }
                }

                return null;
            }
            catch (AppNotificationException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Método para obtener el id institución por el proveedor de servicio
        /// </summary>
        /// <param name="serviceProviderId">Id del proveedor de servicio</param>
        /// <returns>Id institución</returns>
        internal static SelectInstitutionIdByServicesProvider GetInstitutionIdByServicesProvider(int serviceProviderId)
        {
            try
            {
                string nameQuery = DatabaseQueries.GetInstitutionIdByServicesProvider;
                // The service provider id is the query's parameter.

                if (!QueryIsNullOrEmpty("GetInstitutionIdByServicesProvider", nameQuery))
                {
                    // Only the first row is kept. When no provider matches, the result is null and
                    // the check below throws instead of the method returning null.
                    SelectInstitutionIdByServicesProvider result = Database.SQLite.Connection.Query<SelectInstitutionIdByServicesProvider>(nameQuery, serviceProviderId).ToList().FirstOrDefault();
                    if (CheckIfRowExistsInQuery("GetInstitutionIdByServicesProvider", result))
                    {
                        return result;
                    }
                }

                return null;
            }
            catch (AppNotificationException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Obtiene las opciones disponibles por sección
        /// </summary>
        /// <param name="sectionId">Id de sección a consultar</param>
        internal static List<SelectOptionsBySections> GetOptionsBySection(int sectionId)
        {
            try
            {
                string nameQuery = DatabaseQueries.GetOptionsBySection;
                // The section id is the query's parameter. A section with no options returns null.

                if (!QueryIsNullOrEmpty("GetOptionsBySection", nameQuery))
                {
                    List<SelectOptionsBySections> result = Database.SQLite.Connection.Query<SelectOptionsBySections>(nameQuery, sectionId).ToList();
                    if (CheckIfRowExistsInQuery("GetOptionsBySection", result))
                    {
                        return result;
                    }
                }

                return null;
            }
            catch (AppNotificationException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Método para obtener las etiquetas, placeholder y titulos de las vistas por idioma
        /// </summary>
        /// <returns>Lista de Etiquetas, placeholders y títulos de la vista</returns>
        internal static List<SelectLabelsByView> GetLabelsByView(int viewId)
        {
            try
            {
                string nameQuery = DatabaseQueries.GetLabelsByView;
                // The view id is the query's parameter. An unknown id returns null because the list check finds
                // no rows.

                if (!QueryIsNullOrEmpty("GetLabelsByView", nameQuery))
                {
                    List<SelectLabelsByView> result = Database.SQLite.Connection.Query<SelectLabelsByView>(nameQuery, viewId).ToList();
                    if (CheckIfRowExistsInQuery("GetLabelsByView", result))
                    {
                        return result;
                    }
                }

                return null;
            }
            catch (AppNotificationException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Método para obtener las propiedades de los controles por idioma
        /// </summary>
        /// <param name="typeUserControl">Id tipo control usuario</param>
        /// <param name="typeLanguage">Id tipo de lenguage</param>
        internal static List<SelectPropertiesOfControl> GetPropertiesOfControlByLanguage(int typeUserControl, TypeLanguage typeLanguage)
        {
            try
            {
                string nameQuery = DatabaseQueries.GetPropertiesOfControlByLanguage;
                // The language enum is cast to its integer value and bound as the second
                // parameter, after the control type.

                if (!QueryIsNullOrEmpty("GetPropertiesOfControlByLanguage", nameQuery))
                {
                    List<SelectPropertiesOfControl> result = Database.SQLite.Connection.Query<SelectPropertiesOfControl>(nameQuery, typeUserControl, (int)typeLanguage).ToList();
                    if (CheckIfRowExistsInQuery("GetPropertiesOfControlByLanguage", result))
                    {
                        return result;
                    }
                }

                return null;
            }
            catch (AppNotificationException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Método para obtener la mensajería de notificación
        /// </summary>
        /// <param name="messageId">Id del Mensaje</param>
        /// <param name="typeLanguage">Id del Lenguaje</param>
        public static SelectNotificationMessage GetNotificationMessage(string messageId, TypeLanguage typeLanguage)
        {
            try
            {
                string nameQuery = DatabaseQueries.GetNotificationMessage;
                // The message id is bound as a parameter, so quotes in it need no escaping.

                if (!QueryIsNullOrEmpty("GetNotificationMessage", nameQuery))
                {
                    // This method does not call CheckIfRowExistsInQuery, so a missing message
                    // returns null instead of throwing. Callers must handle null.
                    return Database.SQLite.Connection.Query<SelectNotificationMessage>(nameQuery, messageId, (int)typeLanguage).ToList().FirstOrDefault();
                }

                return null;
            }
            catch (AppNotificationException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Método para obtener las secciones donde se desarrollarán las vistas de la aplicación
        /// </summary>
        /// <returns>Lista de secciones donde se desarrolla la aplicación</returns>
        public static List<SelectSections> GetSections()
        {
            try
            {
                // This query takes no parameters and is used exactly as stored.
                string nameQuery = DatabaseQueries.GetSections;

                if (!QueryIsNullOrEmpty("GetSections", nameQuery))
                {
                    List<SelectSections> result = Database.SQLite.Connection.Query<SelectSections>(nameQuery).ToList();
                    if (CheckIfRowExistsInQuery("GetSections", result))
                    {
                        return result;
                    }
                }

                return null;
            }
            catch (AppNotificationException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Metodo para obtener información para mostrar en las urls de los ayudas en linea
        /// </summary>
        /// <param name="viewName">Nombre de la vista</param>
        public static List<SelectUrlsByView> GetUrlsByView(string viewName)
        {
            try
            {
                string nameQuery = DatabaseQueries.GetUrlsByView;
                // The view name is bound as a parameter.

                if (!QueryIsNullOrEmpty("GetUrlsByView", nameQuery))
                {
                    List<SelectUrlsByView> result = Database.SQLite.Connection.Query<SelectUrlsByView>(nameQuery, viewName).ToList();
                    if (CheckIfRowExistsInQuery("GetUrlsByView", result))
                    {
                        return result;
                    }
                }

                return null;
            }
            catch (AppNotificationException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Obtiene el id de la wallet según la propiedad del control
        /// </summary>
        /// <param name="controlNameProperty">Nombre del control</param>
        internal static SelectWalletIdByControlNameProperty GetWalletIdByControlNameProperty(string controlNameProperty)
        {
            try
            {
                string nameQuery = DatabaseQueries.GetIdWalletByControlNameProperty;
                // The control name is bound as a parameter.

                if (!QueryIsNullOrEmpty("GetIdWalletByControlNameProperty", nameQuery))
                {
                    // This read goes through the list overload, so no match returns null with no
                    // exception. That differs from the institution lookups, which throw. The first
                    // row wins when several match.
                    List<SelectWalletIdByControlNameProperty> result = Database.SQLite.Connection.Query<SelectWalletIdByControlNameProperty>(nameQuery, controlNameProperty).ToList();
                    if (CheckIfRowExistsInQuery("GetIdWalletByControlNameProperty", result))
                    {
                        // The list is known to be non-empty here, so FirstOrDefault returns its
                        // first row.
                        return result.FirstOrDefault();
                    }
                }

                return null;
            }
            catch (AppNotificationException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        internal static List<SelectOwnersObjectsControlsProperties> GetOwnersObjectsControlsProperties(int parent)
        {
            try
            {
                string nameQuery = DatabaseQueries.GetOwnersObjectsControlsProperties;
                // The parent id is the query's parameter. No matching rows return null.

                if (!QueryIsNullOrEmpty("GetOwnersObjectsControlsProperties", nameQuery))
                {
                    List<SelectOwnersObjectsControlsProperties> result = Database.SQLite.Connection.Query<SelectOwnersObjectsControlsProperties>(nameQuery, parent).ToList();
                    if (CheckIfRowExistsInQuery("GetOwnersObjectsControlsProperties", result))
                    {
                        return result;
                    }
                }

                return null;
            }
            catch (AppNotificationException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Obtiene la lista de productos registrados de un propietario 
        /// </summary>
        internal static List<SelectProductsFromAnOwner> GetProductsFromAnOwner()
        {
            try
            {
                // This query has no parameters.
                string nameQuery = DatabaseQueries.GetProductsFromAnOwner;

                if (!QueryIsNullOrEmpty("GetProductsFromAnOwner", nameQuery))
                {
                    List<SelectProductsFromAnOwner> result = Database.SQLite.Connection.Query<SelectProductsFromAnOwner>(nameQuery).ToList();
                    if (CheckIfRowExistsInQuery("GetProductsFromAnOwner", result))
                    {
                        return result;
                    }
                }

                return null;
            }
            catch (AppNotificationException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Obtiene la lista de productos de destino
        /// </summary>
        internal static List<SelectProductsDestinations> GetProductsDestinations()
        {
            try
            {
                // This query is used as stored because it takes no parameters.
                string nameQuery = DatabaseQueries.GetProductsDestinations;

                if (!QueryIsNullOrEmpty("GetProductsDestinations", nameQuery))
                {
                    List<SelectProductsDestinations> result = Database.SQLite.Connection.Query<SelectProductsDestinations>(nameQuery).ToList();
                    if (CheckIfRowExistsInQuery("GetProductsDestinations", result))
                    {
                        return result;
                    }
                }

                return null;
            }
            catch (AppNotificationException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Obtiene la lista de orígenes y destinos
        /// </summary>
        internal static List<SelectProductsRegisteredInOriginsDestinations> GetProductsRegisteredInOriginsDestinations()
        {
            try
            {
                // This query is used as stored because it takes no parameters.
                string nameQuery = DatabaseQueries.GetProductsRegisteredInOriginsDestinations;

                if (!QueryIsNullOrEmpty("GetProductsRegisteredInOriginsDestinations", nameQuery))
                {
                    List<SelectProductsRegisteredInOriginsDestinations> result = Database.SQLite.Connection.Query<SelectProductsRegisteredInOriginsDestinations>(nameQuery).ToList();
                    if (CheckIfRowExistsInQuery("GetProductsRegisteredInOriginsDestinations", result))
                    {
                        return result;
                    }
                }

                return null;
            }
            catch (AppNotificationException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Obtiene la lista de cuentas registradas del usuario por propietario
        /// </summary>
        /// <param name="idOwnerUser">Id del propietario</param>
        internal static List<SelectRegisteredAccountsByUser> GetRegisteredAccountsByUser(int idOwnerUser)
        {
            try
            {
                string nameQuery = DatabaseQueries.GetRegisteredAccountsByUser;
                // The owner id is the query's parameter. A user with no accounts returns null rather than an
                // empty list.

                if (!QueryIsNullOrEmpty("GetRegisteredAccountsByUser", nameQuery))
                {
                    List<SelectRegisteredAccountsByUser> result = Database.SQLite.Connection.Query<SelectRegisteredAccountsByUser>(nameQuery, idOwnerUser).ToList();
                    if (CheckIfRowExistsInQuery("GetRegisteredAccountsByUser", result))
                    {
                        return result;
                    }
                }

                return null;
            }
            catch (AppNotificationException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Obtiene la lista de cuentas registradas en origen y destino del usuario
        /// </summary>
        /// <param name="idOwnerUser">Id de usuario</param>
        /// <param name="idOwnerProductOwnerAccountTypeOrigin">Id del origen</param>
        internal static List<SelectAccountsRegisteredInOriginsDestinationsByUser> GetAccountsRegisteredInOriginsDestinationsByUser(int idOwnerUser, int idOwnerProductOwnerAccountTypeOrigin)
        {
            try
            {
                string nameQuery = DatabaseQueries.GetAccountsRegisteredInOriginsDestinationsByUser;
                // The owner user id is the first parameter and the origin id the second.

                if (!QueryIsNullOrEmpty("GetAccountsRegisteredInOriginsDestinationsByUser", nameQuery))
                {
                    List<SelectAccountsRegisteredInOriginsDestinationsByUser> result = Database.SQLite.Connection.Query<SelectAccountsRegisteredInOriginsDestinationsByUser>(nameQuery, idOwnerUser, idOwnerProductOwnerAccountTypeOrigin).ToList();
                    if (CheckIfRowExistsInQuery("GetAccountsRegisteredInOriginsDestinationsByUser", result))
                    {
                        return result;
                    }
                }

                return null;
            }
            catch (AppNotificationException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Obtiene la lista de los servicios por el nivel
        /// </summary>
        /// <param name="lavelId">Id del nivel a consultar el servicio</param>
        /// <param name="sectionId">Id de la sección a consultar el servicio</param>
        internal static List<SelectServicesByLevel> GetServicesByLavelAndSection(int lavelId, int sectionId)
        {
            try
            {
                string nameQuery = DatabaseQueries.GetServicesByLavelAndSection;
                // The level id is the first parameter and the section id the second.

                if (!QueryIsNullOrEmpty("GetServicesByLavelAndSection", nameQuery))
                {
                    List<SelectServicesByLevel> result = Database.SQLite.Connection.Query<SelectServicesByLevel>(nameQuery, lavelId, sectionId).ToList();
                    if (CheckIfRowExistsInQuery("GetServicesByLavelAndSection", result))
                    {
                        return result;
                    }
                }

                return null;
            }
            catch (AppNotificationException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Obtiene la lista de servicios por nivel
        /// </summary>
        /// <param name="lavelId">Id del nivel</param>
        internal static List<SelectServicesByLevel> GetServicesByLevel(int lavelId)
        {
            try
            {
                string nameQuery = DatabaseQueries.GetServicesByLevel;
                // The level id is the query's parameter. No services give null.

                if (!QueryIsNullOrEmpty("GetServicesByLevel", nameQuery))
                {
                    List<SelectServicesByLevel> result = Database.SQLite.Connection.Query<SelectServicesByLevel>(nameQuery, lavelId).ToList();
                    if (CheckIfRowExistsInQuery("GetServicesByLevel", result))
                    {
                        return result;
                    }
                }

                return null;
            }
            catch (AppNotificationException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Obtiene una tabla de SelectServicesChildsByService con la lista de servicios por el servicio padre consultado 
        /// </summary>
        /// <param name="parentId">Id del servicio padre a consultar</param>
        /// <returns>Tabla con los servicios hijos</returns>
        internal static List<SelectServicesChildsByService> GetServicesChildsByService(int parentId)
        {
            try
            {
                string nameQuery = DatabaseQueries.GetServicesChildsByService;
                // The parent service id is the query's parameter. A service without children returns null.

                if (!QueryIsNullOrEmpty("GetServicesChildsByService", nameQuery))
                {
                    List<SelectServicesChildsByService> result = Database.SQLite.Connection.Query<SelectServicesChildsByService>(nameQuery, parentId).ToList();
                    if (CheckIfRowExistsInQuery("GetServicesChildsByService", result))
                    {
                        return result;
                    }
                }

                return null;
            }
            catch (AppNotificationException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Obtiene la lista de proveedores por servicio 
        /// </summary>
        /// <param name="serviceId">Id del servicio a consultar</param>
        internal static List<SelectServicesProvidersByService> GetAllServicesProvidersByService(int serviceId)
        {
            try
            {
                string nameQuery = DatabaseQueries.GetAllServicesProvidersByService;
                // The service id is the query's parameter. No providers give null.

                if (!QueryIsNullOrEmpty("GetAllServicesProvidersByService", nameQuery))
                {
                    List<SelectServicesProvidersByService> result = Database.SQLite.Connection.Query<SelectServicesProvidersByService>(nameQuery, serviceId).ToList();
                    if (CheckIfRowExistsInQuery("GetAllServicesProvidersByService", result))
                    {
                        return result;
                    }
                }

                return null;
            }
            catch (AppNotificationException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Obtiene la lista del catálogo del tipo de documento
        /// </summary>
        /// <returns>Listado tipos de documentos</returns>
        internal static List<SelectDocumentsTypes> GetDocumentsTypes()
        {
            try
            {
                // The document type catalogue query takes no parameters.
                string nameQuery = DatabaseQueries.GetDocumentsTypes;

                if (!QueryIsNullOrEmpty("GetDocumentsTypes", nameQuery))
                {
                    List<SelectDocumentsTypes> result = Database.SQLite.Connection.Query<SelectDocumentsTypes>(nameQuery).ToList();
                    if (CheckIfRowExistsInQuery("GetDocumentsTypes", result))
                    {
                        return result;
                    }
                }

                return null;
            }
            catch (AppNotificationException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
