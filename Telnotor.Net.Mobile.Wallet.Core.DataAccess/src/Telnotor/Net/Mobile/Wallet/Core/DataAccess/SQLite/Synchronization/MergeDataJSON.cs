/*
 * Takes a JSON response from the web service and merges its table data into the local SQLite
 * database. SyncLocalData deserializes and checks the response, picks either the owner block or
 * the user block, reads the table order from the raw JSON, and passes both to SyncManager.
 * SyncManager walks the table names in that order and maps each name to a model type through its
 * TableAttribute name. It then calls SynchronizeTable for that type, which either diffs rows by Id
 * or wipes and reinserts the table. Progress goes out through DataBase.Event_NotifySyncStatus at
 * 0.4 and then 0.6. After a successful merge, the first OwnerDevice or OwnerUserOwnerDevice row
 * gets its LastDateUpdated stamped.
 */
using SQLite;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.QueryManager;
using Telnotor.Net.Mobile.Wallet.Core.Entities.EventArgs;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
using Telnotor.Net.Mobile.Wallet.Core.Utilities.Task;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Synchronization
{
    /// <summary>
    /// Esta clase se encarga de recibir un JSON del servidor (Web Service) y la interpreta para elaborar la sincronización con la base de datos local del sistema.    
    /// </summary>
    internal class MergeDataJSON
    {
        #region Sincronizar la data local 
        /// <summary>
        /// Este método recibe un JSON proveniente del servidor (Web Service), lo interpreta y lanza la sincronización con la base de datos local.
        /// </summary>
        /// <param name="dataFormatJson">Datos en estilo JSON que provienen del servidor.</param>
        /// <param name="fullSynchronization">Indica si la sincronización es completa.</param>
        /// <returns>Un resultado lógico sobre el resultado del proceso realizado.</returns>
        public static bool SyncLocalData(string dataFormatJson, bool fullSynchronization = false)
        {
            // Both catch blocks below only rethrow, so callers receive the
            // AppNotificationException from the checks here or whatever SyncManager and its
            // helpers throw.
            try
            {
                // The same JSON text is parsed twice: once here into typed objects, and again in
                // GetSyncOrderOfTables to recover the order of the table properties, which the
                // typed object does not keep.
                var responseWebService = TaskNewtonsoft.DeserializarObjeto<ResponseWebService>(dataFormatJson);
                
                // A null deserialization result is turned into an AppNotificationException before
                // any property of the response is read.
                if (responseWebService is null)
                    throw new AppNotificationException("Object null prototype responseWebService")
                    {
                        Source = "MergeDataJSON() => SyncLocalData(); ",
                        Observations = "La propiedad, responseWebService, que define los datos a sincronizar, es nula"
                    };
                
                // When the server reports Succeeded false, its Message is formatted into both the
                // exception message and Observations, and no local table is touched.
                if (!responseWebService.Succeeded)
                    throw new AppNotificationException(string.Format(LocalResources.Messages.ResponseWebServices,
                            responseWebService.Succeeded, responseWebService.Message))
                    {
                        Source = "MergeDataJSON() => SyncLocalData();",
                        Observations = string.Format(LocalResources.Messages.ResponseWebServices, responseWebService.Succeeded, responseWebService.Message)
                    };


                // Progress 0.4 is raised with a null sender after the response is validated and
                // before any table is merged; SyncManager raises 0.6 next, and
                // SynchronizationCompleted stays false in both.
                DataBase.Event_NotifySyncStatus?.Invoke(null, new SyncProgressEventArgs() { SynchronizationCompleted = false, FullSynchronization = fullSynchronization, Progress = 0.4 });                

                // TablesOwner is checked first, so if a response carries both blocks only the
                // owner block is merged and TablesUser is not read.
                if (responseWebService.Data.TablesOwner != null) //Si los datos provienen de esta propiedad, es porque tienen infomración del propietario y son datos globales
                {
                    // The enum member name is turned into the JSON key under "data", so
                    // "tablesOwner" must match the server's property name exactly, including case.
                    var ordenSincronizacion = GetSyncOrderOfTables(TypesTablesSynchronize.tablesOwner, dataFormatJson);
                    // The bool result of SyncManager is not read; failure reaches this method only
                    // as an exception, so the next line runs only after every listed table was
                    // merged.
                    SyncManager(responseWebService.Data.TablesOwner, ordenSincronizacion, fullSynchronization);

                    // The first OwnerDevice row is read after the merge, so it is the row as just
                    // written by the sync; if that table is empty, no timestamp is stored.
                    var ownerDevice = QueryManager.Select.GetTable<OwnerDevice>().FirstOrDefault();
                    // The value returned by TaskCrossPlatforms.GetDateTimeFromUtc becomes the
                    // row's LastDateUpdated.
                    var fechaActualizacionUpc = TaskCrossPlatforms.GetDateTimeFromUtc();
                    if (ownerDevice != null)
                    {
                        ownerDevice.LastDateUpdated = fechaActualizacionUpc;
                        // UpdateData writes the same row back with only LastDateUpdated changed in
                        // memory.
                        QueryManager.Select.UpdateData(ownerDevice);
                    }

                    return true;
                }
                else if (responseWebService.Data.TablesUser != null)
                {
                    // Same flow as the owner branch, but the order is read from the "tablesUser"
                    // key and the TablesUser object is merged.
                    var ordenSincronizacion = GetSyncOrderOfTables(TypesTablesSynchronize.tablesUser, dataFormatJson);
                    SyncManager(responseWebService.Data.TablesUser, ordenSincronizacion, fullSynchronization);

                    // Mirrors the owner branch, stamping the first OwnerUserOwnerDevice row only
                    // if one exists after the merge.
                    var ownerUserOwnerDevice = QueryManager.Select.GetTable<OwnerUserOwnerDevice>().FirstOrDefault();
                    if (ownerUserOwnerDevice != null)
                    {
                        ownerUserOwnerDevice.LastDateUpdated = TaskCrossPlatforms.GetDateTimeFromUtc();
                        QueryManager.Select.UpdateData(ownerUserOwnerDevice);
                    }

                    return true;
                }
                
                // When neither block is present, nothing is merged and true is still returned, so
                // the return value alone does not show whether any table changed.
                return true;
            }
            catch (AppNotificationException ex)
            {
                // The caught exception object is rethrown as is, so its type and the Observations
                // set further down reach the caller.
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Este método valida el orden estipulado para sincronizar las tablas y devuelve una arreglo de cadena con dicho orden.
        /// </summary>
        /// <param name="typeTablesSynchronize">Tipos de campos que se van a sincronizar.</param>
        /// <returns>Arreglo de cadena que contiene las tablas a sincronizar con su respectivo orden.</returns>
        private static string[] GetSyncOrderOfTables(TypesTablesSynchronize typeTablesSynchronize, string dataFormatJson)
        {
            // Parses the JSON, goes to "data", selects the child named by the enum, and lists the
            // names of its direct properties in document order. Example:
            // {"data":{"tablesOwner":{"Language":[...],"Label":[...]}}} with tablesOwner gives
            // ["Language","Label"]. A property whose value is null is still listed here, and
            // SyncManager later skips it because its value is null.
            return JToken.Parse(dataFormatJson)
                         .SelectToken("data")
                         .SelectTokens(typeTablesSynchronize.ToString())
                         .SelectMany(parentTag => parentTag.Children().OfType<JProperty>()
                                                           .Select(childrenTag => childrenTag.Name)
                                    )
                         .ToArray();
        }

        /// <summary>
        /// Este método recibe los datos previamnete ordenados estipulados a sincronizar con la bsae de datos local
        /// </summary>
        /// <param name="tablesToSynchronize">Objeto con las estructuras de datos de las tablas.</param>
        /// <param name="orderSynchronizationData">Arreglo de cadena con el que define orden que debe ser estipulado para sincronizar con la BD.</param>
        /// <returns>Un resultado lógico sobre el resultado del proceso realizado.</returns>
        private static bool SyncManager(TablesToSynchronize tablesToSynchronize, string[] orderSynchronizationData, bool fullSynchronization = false)
        {
            // Both tracking variables are declared outside the try so the AppNotificationException
            // handler can see which table was being processed.
            string nameCurrentSyncTable = string.Empty;
            // Holds the incoming list of the latest table whose property was read; the handler
            // serializes it into the exception's Observations.
            IList currentDataSyncTable = null;

            try
            {
                // A null tables object is reported with the NullObject message and the parameter
                // name instead of failing inside the loop.
                if (tablesToSynchronize is null)
                    throw new AppNotificationException(string.Format(LocalResources.Messages.NullObject, "tablesToSynchronize"))
                    {                        
                        StatusCode = "N.A",
                        Source = "Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Synchronization.MergeDataJSON.SyncManager()"
                    };

                // An empty order array means the chosen JSON block had no table properties; that
                // is treated as an error, not as a sync with nothing to do.
                if (orderSynchronizationData == null || orderSynchronizationData.Count() == 0)
                    throw new AppNotificationException(string.Format(LocalResources.Messages.NullObject, "orderSynchronizationData"))
                    {                        
                        StatusCode = "N.A",
                        Source = "Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Synchronization.MergeDataJSON.SyncManager()"
                    };

                // Progress 0.6 is raised once both inputs are validated and before the first table
                // is written.
                DataBase.Event_NotifySyncStatus?.Invoke(null, new SyncProgressEventArgs() { SynchronizationCompleted = false, FullSynchronization = fullSynchronization, Progress = 0.6 });

                // Tables are merged in the order of the server's JSON properties, so that order
                // decides which table is written before which.
                foreach (var currentNameSyncTable in orderSynchronizationData)
                {
                    nameCurrentSyncTable = currentNameSyncTable;
                    // A name with no matching table in the local database jumps to the else branch
                    // and stops the whole loop with the ThereIsNotTableSynchronize message.
                    bool tableExistsInDb = QueryManager.Select.TableExists(currentNameSyncTable);

                    if (tableExistsInDb)
                    {                        
                        // Reflection by name: each JSON table name must also be a public property
                        // on TablesToSynchronize spelled the same way, since GetProperty(string)
                        // is case-sensitive.
                        var currentTableToSync = tablesToSynchronize.GetType().GetProperty(currentNameSyncTable);

                        // A table that exists locally but has no matching property on
                        // TablesToSynchronize ends the loop with this notification.
                        if (currentTableToSync is null)                        
                            throw new AppNotificationException("No existe una propiedad que represente el modelo de datos de la tabla " + currentNameSyncTable)
                            {
                                StatusCode = "N.A",
                                Observations = "Dentro del objeto 'TablesToSynchronize', no existe una propiedad que represente el modelo de datos de la tabla " + currentNameSyncTable
                            };                        

                        // The as cast yields null when the property value is null or is not an
                        // IList, and in that case the table is skipped without any change.
                        IList dataSyncTable = currentTableToSync.GetValue(tablesToSynchronize, null) as IList;
                        // Recorded before the dispatch so that a failure inside SynchronizeTable
                        // carries this table's data in Observations.
                        currentDataSyncTable = dataSyncTable;

                        if (dataSyncTable != null)
                        {                            
                            // Each guard compares the JSON name with a model's TableAttribute
                            // name, and the first match picks the generic type. To add a table, it
                            // needs a TableAttribute, a property on TablesToSynchronize and a case
                            // here.
                            switch (currentNameSyncTable)
                            {
                                case string name when name == GetNameModelTable<AccountType>():
                                    SynchronizeTable<AccountType>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<Agreement>():
                                    SynchronizeTable<Agreement>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<Authorizer>():
                                    SynchronizeTable<Authorizer>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<Component>():
                                    SynchronizeTable<Component>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<Channel>():
                                    SynchronizeTable<Channel>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<Control>():
                                    SynchronizeTable<Control>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<ControlProperty>():
                                    SynchronizeTable<ControlProperty>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<Device>():
                                    SynchronizeTable<Device>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<DocumentType>():
                                    SynchronizeTable<DocumentType>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<Icon>():
                                    SynchronizeTable<Icon>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<Label>():
                                    SynchronizeTable<Label>(dataSyncTable, fullSynchronization);
                                    break;                                
                                case string name when name == GetNameModelTable<Language>():
                                    SynchronizeTable<Language>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<LanguageOwnerMessage>():
                                    SynchronizeTable<LanguageOwnerMessage>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<Message>():
                                    SynchronizeTable<Message>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<Owner>():
                                    SynchronizeTable<Owner>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerAccountType>():
                                    SynchronizeTable<OwnerAccountType>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerDevice>():
                                    SynchronizeTable<OwnerDevice>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerDocumentType>():
                                    SynchronizeTable<OwnerDocumentType>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerIcon>():
                                    SynchronizeTable<OwnerIcon>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerLabel>():
                                    SynchronizeTable<OwnerLabel>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerMessage>():
                                    SynchronizeTable<OwnerMessage>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerObject>():
                                    SynchronizeTable<OwnerObject>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerObjectControlProperty>():
                                    SynchronizeTable<OwnerObjectControlProperty>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerProduct>():
                                    SynchronizeTable<OwnerProduct>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerProductOwnerAccountType>():
                                    SynchronizeTable<OwnerProductOwnerAccountType>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerProductOwnerAccountTypeDestination>():
                                    SynchronizeTable<OwnerProductOwnerAccountTypeDestination>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerProductOwnerAccountTypeOrigin>():
                                    SynchronizeTable<OwnerProductOwnerAccountTypeOrigin>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerProductOwnerAccountTypeOriginDestination>():
                                    SynchronizeTable<OwnerProductOwnerAccountTypeOriginDestination>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerProductOwnerAccountTypeOwnerServiceServiceProviderAgreementAuthorizer>():
                                    SynchronizeTable<OwnerProductOwnerAccountTypeOwnerServiceServiceProviderAgreementAuthorizer>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerProductOwnerAccountTypeOwnerTransactionType>():
                                    SynchronizeTable<OwnerProductOwnerAccountTypeOwnerTransactionType>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerSection>():
                                    SynchronizeTable<OwnerSection>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerService>():
                                    SynchronizeTable<OwnerService>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerServiceServiceProviderAgreementAuthorizer>():
                                    SynchronizeTable<OwnerServiceServiceProviderAgreementAuthorizer>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerStore>():
                                    SynchronizeTable<OwnerStore>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerTransactionType>():
                                    SynchronizeTable<OwnerTransactionType>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerUrl>():
                                    SynchronizeTable<OwnerUrl>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerUser>():
                                    SynchronizeTable<OwnerUser>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerUserOwnerDevice>():
                                    SynchronizeTable<OwnerUserOwnerDevice>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerView>():
                                    SynchronizeTable<OwnerView>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerViewOwnerIcon>():
                                    SynchronizeTable<OwnerViewOwnerIcon>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerViewOwnerLabel>():
                                    SynchronizeTable<OwnerViewOwnerLabel>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<OwnerViewOwnerUrl>():
                                    SynchronizeTable<OwnerViewOwnerUrl>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<Product>():
                                    SynchronizeTable<Product>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<Property>():
                                    SynchronizeTable<Property>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<RegisteredAccount>():
                                    SynchronizeTable<RegisteredAccount>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<Sections>():
                                    SynchronizeTable<Sections>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<Service>():
                                    SynchronizeTable<Service>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<ServiceProvider>():
                                    SynchronizeTable<ServiceProvider>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<ServiceProviderAgreementAuthorizer>():
                                    SynchronizeTable<ServiceProviderAgreementAuthorizer>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<Severity>():
                                    SynchronizeTable<Severity>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<Stor>():
                                    SynchronizeTable<Stor>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<TransactionType>():
                                    SynchronizeTable<TransactionType>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<ViewObject>():
                                    SynchronizeTable<ViewObject>(dataSyncTable, fullSynchronization);
                                    break;
                                case string name when name == GetNameModelTable<View>():
                                    SynchronizeTable<View>(dataSyncTable, fullSynchronization);
                                    break;
                                // Wallet is qualified because, inside the
                                // Telnotor.Net.Mobile.Wallet namespace, the bare name Wallet
                                // resolves to the namespace and not to the model class.
                                case string name when name == GetNameModelTable<Model.Table.Wallet>():
                                    SynchronizeTable<Model.Table.Wallet>(dataSyncTable, fullSynchronization);
                                    break;

                                // A table that exists locally and has a property but no case here
                                // raises NotSupportedException; that is not an
                                // AppNotificationException, so the data-attaching handler below
                                // does not run for it.
                                default:
                                    throw new NotSupportedException("No existe una sincronización definida para la tabla " + currentNameSyncTable);
                            }
                        }

                    }
                    else
                    {
                        // The notification names the table from nameCurrentSyncTable, which was
                        // set at the top of this iteration.
                        throw new AppNotificationException(string.Format(LocalResources.Messages.ThereIsNotTableSynchronize, nameCurrentSyncTable))
                        {                            
                            StatusCode = "N.A",
                            Source = "Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Synchronization.MergeDataJSON.SyncManager()"
                        };
                    }
                }

                // Reached only when every name in the order array was found, dispatched or skipped
                // for a null list.
                return true;
            }
            catch (AppNotificationException aEx)
            {
                // Observations is replaced with the indented JSON of the tracked list, overwriting
                // any Observations the thrower set. For a failure raised before this table's
                // property is read, the list still belongs to the previous table, or is null on
                // the first table.
                if (currentDataSyncTable != null)
                {
                    aEx.Observations = JsonConvert.SerializeObject(currentDataSyncTable, Formatting.Indented);
                }                    

                // The same exception object, now carrying the serialized data, is rethrown to
                // SyncLocalData.
                throw aEx;
            }
            catch (Exception ex)
            {
                // Other exceptions, such as the NotSupportedException from the switch, pass
                // through without data attached.
                throw ex;
            }
        }

        /// <summary>
        /// Este método se encarga de sincronizar los datos entrantes con el modelo de datos de una tabla específica. Tiene en cuenta las tablas vaciás además de las llaves primarias.
        /// </summary>
        /// <typeparam name="ModelTable">Genérico que define el modelo de datos de la tabla.</typeparam>
        /// <param name="dataToSync">Datos de entrada a sincronizar.</param>
        /// <returns>Resultado lógico de la operación.</returns>
        private static bool SynchronizeTable<ModelTable>(IList dataToSync, bool fullSynchronization = false) where ModelTable : Table, new()
        {
            try
            {
                // The cast only succeeds when the property holds a List of exactly this model
                // type; the generic type comes from the switch case matched by name.
                var modelDataToSync = dataToSync as List<ModelTable>;

                // Incremental mode makes local rows match the incoming list by Id: rows missing
                // from the server are deleted, matching Ids are updated and new Ids are inserted.
                if (!fullSynchronization) //Datos específicos de una tabla
                {
                    // All local rows are loaded once, and that snapshot is used both to find
                    // deletions and to choose between update and insert.
                    var dataInDB = QueryManager.Select.GetTable<ModelTable>();

                    // Keeps local rows whose Id appears nowhere in the incoming list. Example:
                    // local Ids 1, 2, 3 and incoming Ids 2, 3, 4 give [1]. An empty incoming list
                    // makes All true for every row, so every local row is deleted.
                    var dataIsInDBNotToServer = dataInDB.Where(ld => modelDataToSync.All(ds => ds.Id != ld.Id)).ToList();

                    // The null-conditional and the count check skip the delete loop when nothing
                    // is stale.
                    if (dataIsInDBNotToServer?.Count > 0)
                    {
                        foreach (var currDeletePrimarKey in dataIsInDBNotToServer)
                        {
                            // Stale rows are deleted one at a time through QueryManager.
                            QueryManager.Select.DeleteData(currDeletePrimarKey);
                        }
                    }

                    // Continuing the example, incoming 2 and 3 are updated and 4 is inserted,
                    // leaving local Ids 2, 3, 4.
                    foreach (ModelTable newInformation in modelDataToSync)
                    {
                        // The lookup uses the snapshot loaded before the deletions, but deleted
                        // rows have Ids that are not in the incoming list, so they never match
                        // here.
                        var currentInformation = dataInDB.Where(ld => ld.Id == newInformation.Id);
                        if (currentInformation.Any())
                        {
                            // The incoming object itself is written, so every column takes the
                            // server's value for that Id.
                            QueryManager.Select.UpdateData(newInformation);
                        }
                        else
                        {
                            // Ids not present locally at load time are inserted as new rows.
                            QueryManager.Select.InsertData(newInformation);
                        }
                    }
                }
                else //Datos globales
                {                    
                    // Full mode deletes every local row of the table and then inserts the incoming
                    // list in bulk, so local-only rows are not kept.
                    QueryManager.Select.DeleteAllData<ModelTable>();
                    // With an empty incoming list, the table is left empty after the delete.
                    QueryManager.Select.InsertAllData(modelDataToSync);                    
                }

                return true;
            }
            catch (AppNotificationException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                // Any non-notification exception is wrapped in an AppNotificationException whose
                // message ends with the table name, for example "[Tabla=>(Label)]", and the
                // original exception is kept as the inner exception.
                throw new AppNotificationException(
                    string.Format(LocalResources.Messages.DataSynchronizationError + "[Tabla=>(" + GetNameModelTable<ModelTable>() + ")]"), ex)
                {                    
                    Source = "DataAccess.SQLite.Synchronization.SynchronizeTable<ModelTable>()"
                };
            }
        }

        /// <summary>
        /// Devuelve el nombre de la tabla para la cual se está sincronizando.
        /// </summary>
        /// <typeparam name="ModelTable">Modelo de la tabla.</typeparam>
        /// <returns>El nombre de la tabla.</returns>
        private static string GetNameModelTable<ModelTable>()
        {
            // Reads the sqlite-net TableAttribute declared on the model type itself, since false
            // excludes inherited attributes. That name is both what SQLite uses and what the JSON
            // property must equal, e.g. a class marked [Table("Label")] returns "Label".
            return typeof(ModelTable).GetCustomAttributes(false).OfType<TableAttribute>().FirstOrDefault().Name;
        }

        /// <summary>
        /// Este enumerador se encarga de definir los tipos de tablas a sincronizar.
        /// </summary>
        private enum TypesTablesSynchronize
        {
            /// <summary>
            /// Only the member names are used, through ToString(), as JSON keys; renaming a member
            /// changes which property under "data" is read, while the numeric values are not used
            /// here.
            /// </summary>
            tablesOwner = 1,
            tablesUser = 2
        }
        #endregion
    }
}
