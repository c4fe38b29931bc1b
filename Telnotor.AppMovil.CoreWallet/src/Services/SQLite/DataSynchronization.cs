/*
 * Merges a sync response from a web service into the local SQLite tables. SynchronizeDatabase
 * deserializes the JSON into typed row lists and, separately, reads the raw JSON to get the table
 * names in the order they appear under "tablesOwner" or "tablesUser". SynchronizeTables walks that
 * order and hands each named, non-null list to SynchronizeTable. SynchronizeTable deletes local
 * rows whose Id is absent from the incoming list, then updates or inserts the rest by Id. After an
 * owner sync the last-update time is stored on the first OwnersDevices row or in Settings, and any
 * exception makes SynchronizeDatabase return false.
 */
using BilleteraMovil.Models.Services.Sync;
using Telnotor.AppMovil.CoreWallet.Helpers.Cache;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Telnotor.AppMovil.CoreWallet.Models.SQLite.Tables;
using Telnotor.AppMovil.CoreWallet.Models.Tables;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telnotor.AppMovil.CoreWallet.Services.SQLite
{
	/// <summary>
	/// All members are static and the class holds no fields; shared state lives in Settings and in
	/// the SQLite database reached through SqliteManager and Database.Context.
	/// </summary>
	public class DataSynchronization
	{
		#region DatabaseSynchronizationMethods

		/// <summary>
		/// Synchronize the database with the obtained information from the web service
		/// </summary>
		/// <param name="dataFormatJson">JSON format</param>
		/// <returns>Operation result in true or false </returns>
		public static bool SynchronizeDatabase(string dataFormatJson)
		{
			// Every exception below becomes a false return, including the explicit
			// NullReferenceExceptions and those rethrown from SynchronizeTables. Nothing here
			// wraps the writes in a transaction, so this method does not undo rows written before
			// a failure.
			try
			{
				// A null or empty payload skips all work and still returns true.
				if (!string.IsNullOrEmpty(dataFormatJson))
				{
					// The typed object supplies the row lists, while the order in which tables are
					// written is read separately from the raw JSON below.
					ResponseWebServiceSyncBD answerWS = TaskNewtonsoft.DeserializarObjeto<ResponseWebServiceSyncBD>(dataFormatJson);

					if (answerWS == null) throw new NullReferenceException("'answerWS', objeto nulo al deserializar la respuesta del servicio para sincronizar la base de datos local.");

					if (answerWS.Data == null) throw new NullReferenceException("'answerWS.Data', objeto nulo al deserializar la respuesta del servicio para sincronizar la base de datos local.");

					// Owner tables take precedence: when both owner and user tables are present,
					// only the owner branch runs.
					if (answerWS.Data.OwnerTables != null)
					{
						// The flag stays false if anything below throws, so it reads true only
						// after a complete owner sync, including the timestamp step.
						Settings.OwnerTablesSynchronized = false;

						// Collects the property names of the "data.tablesOwner" object in document
						// order. For example,
						// {"tablesOwner":{"Products":[...],"OwnersProducts":[...]}} gives
						// ["Products","OwnersProducts"], so Products is written first. If "data"
						// is missing, SelectToken returns null, the next call throws, and the
						// method returns false.
						string[] orderTables = JToken.Parse(dataFormatJson).SelectToken("data").SelectTokens("tablesOwner").SelectMany(it => it.Children().OfType<JProperty>().Select(it2 => it2.Name)).ToArray();
						SynchronizeTables(answerWS.Data.OwnerTables, orderTables);

						// Only the first device row is used, and it is read after the tables,
						// including OwnersDevices itself, have been refreshed.
						OwnersDevices ownerDevice = SqliteManager.GetOwnersDivices().FirstOrDefault();
						if (ownerDevice != null)
						{
							// With a device row present, the Settings value is cleared and the
							// time is kept on the row instead, as device-local DateTime.Now.
							Settings.LastDateUpdated = string.Empty;
							ownerDevice.LastDateUpdated = DateTime.Now;
							SqliteManager.InsertOrReplaceRegisterTable(ownerDevice);
						}
						else
						{
							// Without a device row, the time goes to Settings as text: the current
							// UTC time is converted to the "America/Bogota" zone and formatted by
							// ToString with the current culture. FindSystemTimeZoneById throws
							// TimeZoneNotFoundException if the system does not know that id, which
							// ends in false with the flag still false.
							Settings.LastDateUpdated
								= TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, TimeZoneInfo.FindSystemTimeZoneById("America/Bogota")).ToString();
						}

						Settings.OwnerTablesSynchronized = true;
					}
					else if (answerWS.Data.UserTables != null)
					{
						// Uses the same order extraction as for owner tables, here from
						// "data.tablesUser", and the user lists then go through the same
						// SynchronizeTables routine.
						string[] orderTables
							= JToken.Parse(dataFormatJson).SelectToken("data").SelectTokens("tablesUser").SelectMany(it => it.Children().OfType<JProperty>().Select(it2 => it2.Name)).ToArray();
						SynchronizeTables(answerWS.Data.UserTables, orderTables);

						// Only the first user-device row gets the new timestamp; if there is none,
						// no time is recorded and Settings is left untouched.
						OwnersUsersOwnersDevices userDevice = SqliteManager.GetOwnersUsersOwnersDevices().FirstOrDefault();
						if (userDevice != null)
						{
							userDevice.LastDateUpdated = DateTime.Now;
							SqliteManager.InsertOrReplaceRegisterTable(userDevice);
						}
					}
				}

				// Reaching here means no exception was thrown. The booleans returned by the table
				// methods are not inspected, so true does not mean every insert or update reported
				// success.
				return true;
			}
			catch (Exception)
			{
				// The exception itself is discarded; callers only see false.
				return false;
			}
		}

		/// <summary>
		/// Function to synchronize the data with the tables
		/// </summary>
		/// <param name="databaseTables">Objects to Synchronize</param>
		/// <param name="syncOrder">Order to synchronize</param>
		/// <returns>Operation result in true or false</returns>
		private static bool SynchronizeTables(OwnerTables databaseTables, string[] syncOrder)
		{
			try
			{
				// Each name from the response is tested against every supported model below, and
				// the list order decides the write order. A name matching no model is skipped
				// silently, and a name listed twice is synchronized twice.
				foreach (string requiredTable in syncOrder)
				{
					#region SyncOwnerTables
					// Each block runs only when the name matches the model's type name and the
					// incoming list for it is not null. A null list leaves that local table as it
					// is, while an empty list goes on to clear it in SynchronizeTable.
					if (ValidateSynchronizationOrder<AccountsTypes>(requiredTable) && databaseTables.AccountsTypes != null)
					{/* Table AccountsTypes */
						SynchronizeTable(databaseTables.AccountsTypes);
					}

					if (ValidateSynchronizationOrder<Agreements>(requiredTable) && databaseTables.Agreements != null)
					{/* Table Agreements */
						SynchronizeTable(databaseTables.Agreements);
					}

					if (ValidateSynchronizationOrder<Authorizers>(requiredTable) && databaseTables.Authorizers != null)
					{/* Table Authorizers */
						SynchronizeTable(databaseTables.Authorizers);
					}

					if (ValidateSynchronizationOrder<Models.SQLite.Tables.Components>(requiredTable) && databaseTables.Components != null)
					{/* Table Components */
						SynchronizeTable(databaseTables.Components);
					}

					if (ValidateSynchronizationOrder<Devices>(requiredTable) && databaseTables.Devices != null)
					{/* Table Devices */
						SynchronizeTable(databaseTables.Devices);
					}

					if (ValidateSynchronizationOrder<DocumentsTypes>(requiredTable) && databaseTables.DocumentsTypes != null)
					{/* Table DocumentsTypes */
						SynchronizeTable(databaseTables.DocumentsTypes);
					}

					if (ValidateSynchronizationOrder<Icons>(requiredTable) && databaseTables.Icons != null)
					{/* Table Icons */
						SynchronizeTable(databaseTables.Icons);
					}

					if (ValidateSynchronizationOrder<Labels>(requiredTable) && databaseTables.Labels != null)
					{/* Table Labels */
						SynchronizeTable(databaseTables.Labels);
					}

					if (ValidateSynchronizationOrder<Models.SQLite.Tables.Messages>(requiredTable) && databaseTables.Messages != null)
					{/* Table Messages */
						SynchronizeTable(databaseTables.Messages);
					}

					if (ValidateSynchronizationOrder<OwnersProductsOwnersAccountsTypesOriginsDestinations>(requiredTable) && databaseTables.OwnersProductsOwnersAccountsTypesOriginsDestinations != null)
					{/* Table OwnersProductsOwnersAccountsTypesOriginsDestinations */
						SynchronizeTable(databaseTables.OwnersProductsOwnersAccountsTypesOriginsDestinations);
					}

					if (ValidateSynchronizationOrder<Owners>(requiredTable) && databaseTables.Owners != null)
					{/* Table Owners */
						SynchronizeTable(databaseTables.Owners);
					}

					if (ValidateSynchronizationOrder<OwnersAccountsTypes>(requiredTable) && databaseTables.OwnersAccountsTypes != null)
					{/* Table OwnersAccountsTypes */
						SynchronizeTable(databaseTables.OwnersAccountsTypes);
					}

					if (ValidateSynchronizationOrder<OwnersDevices>(requiredTable) && databaseTables.OwnersDevices != null)
					{/* Table OwnersDevices */
						SynchronizeTable(databaseTables.OwnersDevices);
					}

					if (ValidateSynchronizationOrder<OwnersDocumentsTypes>(requiredTable) && databaseTables.OwnersDocumentsTypes != null)
					{/* Table OwnersDocumentsTypes */
						SynchronizeTable(databaseTables.OwnersDocumentsTypes);
					}

					if (ValidateSynchronizationOrder<OwnersIcons>(requiredTable) && databaseTables.OwnersIcons != null)
					{/* Table OwnersIcons */
						SynchronizeTable(databaseTables.OwnersIcons);
					}

					if (ValidateSynchronizationOrder<OwnersLabels>(requiredTable) && databaseTables.OwnersLabels != null)
					{/* Table OwnersLabels */
						SynchronizeTable(databaseTables.OwnersLabels);
					}

					if (ValidateSynchronizationOrder<OwnersMessages>(requiredTable) && databaseTables.OwnersMessages != null)
					{/* Table OwnersMessages */
						SynchronizeTable(databaseTables.OwnersMessages);
					}

					if (ValidateSynchronizationOrder<OwnersProducts>(requiredTable) && databaseTables.OwnersProducts != null)
					{/* Table OwnersProducts */
						SynchronizeTable(databaseTables.OwnersProducts);
					}

					if (ValidateSynchronizationOrder<OwnersProductsOwnersAccountsTypes>(requiredTable) && databaseTables.OwnersProductsOwnersAccountsTypes != null)
					{/* Table OwnersProductsOwnersAccountsTypes */
						SynchronizeTable(databaseTables.OwnersProductsOwnersAccountsTypes);
					}

					if (ValidateSynchronizationOrder<Models.Tables.OwnersProductsOwnersAccountsTypesDestinations>(requiredTable) && databaseTables.OwnersProductsOwnersAccountsTypesDestinations != null)
					{/* Table OwnersProductsOwnersAccountsTypesDestinations */
						SynchronizeTable(databaseTables.OwnersProductsOwnersAccountsTypesDestinations);
					}

					if (ValidateSynchronizationOrder<Models.Tables.OwnersProductsOwnersAccountsTypesOrigins>(requiredTable) && databaseTables.OwnersProductsOwnersAccountsTypesOrigins != null)
					{/* Table OwnersProductsOwnersAccountsTypesOrigins */
						SynchronizeTable(databaseTables.OwnersProductsOwnersAccountsTypesOrigins);
					}

					if (ValidateSynchronizationOrder<OwnersProductsOwnersAccountsTypesOwnersServicesSubTypesServicesProviders>(requiredTable) && databaseTables.OwnersProductsOwnersAccountsTypesOwnersServicesSubTypesServicesProviders != null)
					{/* Table OwnersProductsOwnersAccountsTypesOwnersServicesSubTypesServicesProviders */
						SynchronizeTable(databaseTables.OwnersProductsOwnersAccountsTypesOwnersServicesSubTypesServicesProviders);
					}

					if (ValidateSynchronizationOrder<OwnersProductsOwnersAccountsTypesOwnersServicesTypesServicesProviders>(requiredTable) && databaseTables.OwnersProductsOwnersAccountsTypesOwnersServicesTypesServicesProviders != null)
					{/* Table OwnersProductsOwnersAccountsTypesOwnersServicesTypesServicesProviders */
						SynchronizeTable(databaseTables.OwnersProductsOwnersAccountsTypesOwnersServicesTypesServicesProviders);
					}

					if (ValidateSynchronizationOrder<OwnersProductsOwnersAccountsTypesOwnersTransactionsTypes>(requiredTable) && databaseTables.OwnersProductsOwnersAccountsTypesOwnersTransactionsTypes != null)
					{/* Table OwnersProductsOwnersAccountsTypesOwnersTransactionsTypes */
						SynchronizeTable(databaseTables.OwnersProductsOwnersAccountsTypesOwnersTransactionsTypes);
					}

					if (ValidateSynchronizationOrder<OwnersSections>(requiredTable) && databaseTables.OwnersSections != null)
					{/* Table OwnersSections */
						SynchronizeTable(databaseTables.OwnersSections);
					}

					if (ValidateSynchronizationOrder<OwnersServicesSubTypes>(requiredTable) && databaseTables.OwnersServicesSubTypes != null)
					{/* Table OwnersServicesSubTypes */
						SynchronizeTable(databaseTables.OwnersServicesSubTypes);
					}

					if (ValidateSynchronizationOrder<OwnersServicesSubTypesServicesProviders>(requiredTable) && databaseTables.OwnersServicesSubTypesServicesProviders != null)
					{/* Table OwnersServicesSubTypesServicesProviders */
						SynchronizeTable(databaseTables.OwnersServicesSubTypesServicesProviders);
					}

					if (ValidateSynchronizationOrder<OwnersServicesTypes>(requiredTable) && databaseTables.OwnersServicesTypes != null)
					{/* Table OwnersServicesTypes */
						SynchronizeTable(databaseTables.OwnersServicesTypes);
					}

					if (ValidateSynchronizationOrder<OwnersServicesTypesServicesProviders>(requiredTable) && databaseTables.OwnersServicesTypesServicesProviders != null)
					{/* Table OwnersServicesTypesServicesProviders */
						SynchronizeTable(databaseTables.OwnersServicesTypesServicesProviders);
					}

					if (ValidateSynchronizationOrder<OwnersStores>(requiredTable) && databaseTables.OwnersStores != null)
					{/* Table OwnersStores */
						SynchronizeTable(databaseTables.OwnersStores);
					}

					if (ValidateSynchronizationOrder<OwnersTransactionsTypes>(requiredTable) && databaseTables.OwnersTransactionsTypes != null)
					{/* Table OwnersTransactionsTypes */
						SynchronizeTable(databaseTables.OwnersTransactionsTypes);
					}

					if (ValidateSynchronizationOrder<OwnersUrls>(requiredTable) && databaseTables.OwnersUrls != null)
					{/* Table OwnersUrls */
						SynchronizeTable(databaseTables.OwnersUrls);
					}

					if (ValidateSynchronizationOrder<OwnersUsers>(requiredTable) && databaseTables.OwnersUsers != null)
					{/* Table OwnersUsers */
						SynchronizeTable(databaseTables.OwnersUsers);
					}

					// This table is additionally gated on GetOwnersDivices() returning a list; an
					// empty list still passes this check.
					if (ValidateSynchronizationOrder<OwnersUsersOwnersDevices>(requiredTable) && databaseTables.OwnersUsersOwnersDevices != null
						&& SqliteManager.GetOwnersDivices() != null)
					{/* Table OwnersUsersOwnersDevices */
						SynchronizeTable(databaseTables.OwnersUsersOwnersDevices);
					}

					if (ValidateSynchronizationOrder<OwnersViews>(requiredTable) && databaseTables.OwnersViews != null)
					{/* Table OwnersViews */
						SynchronizeTable(databaseTables.OwnersViews);
					}

					if (ValidateSynchronizationOrder<OwnersViewsOwnersIcons>(requiredTable) && databaseTables.OwnersViewsOwnersIcons != null)
					{/* Table OwnersViewsOwnersIcons */
						SynchronizeTable(databaseTables.OwnersViewsOwnersIcons);
					}

					if (ValidateSynchronizationOrder<OwnersViewsOwnersLabels>(requiredTable) && databaseTables.OwnersViewsOwnersLabels != null)
					{/* Table OwnersViewsOwnersLabels */
						SynchronizeTable(databaseTables.OwnersViewsOwnersLabels);
					}

					if (ValidateSynchronizationOrder<OwnersViewsOwnersUrls>(requiredTable) && databaseTables.OwnersViewsOwnersUrls != null)
					{/* Table OwnersViewsOwnersUrls */
						SynchronizeTable(databaseTables.OwnersViewsOwnersUrls);
					}

					if (ValidateSynchronizationOrder<Products>(requiredTable) && databaseTables.Products != null)
					{/* Table Products */
						SynchronizeTable(databaseTables.Products);
					}

					if (ValidateSynchronizationOrder<RegisteredsAccounts>(requiredTable) && databaseTables.RegisteredsAccounts != null)
					{/* Table RegisteredsAccounts */
						SynchronizeTable(databaseTables.RegisteredsAccounts);
					}

					if (ValidateSynchronizationOrder<Models.SQLite.Tables.Sections>(requiredTable) && databaseTables.Sections != null)
					{/* Table Sections */
						SynchronizeTable(databaseTables.Sections);
					}

					if (ValidateSynchronizationOrder<ServicesProviders>(requiredTable) && databaseTables.ServicesProviders != null)
					{/* Table ServicesProviders */
						SynchronizeTable(databaseTables.ServicesProviders);
					}

					if (ValidateSynchronizationOrder<ServicesSubTypes>(requiredTable) && databaseTables.ServicesSubTypes != null)
					{/* Table ServicesSubTypes */
						SynchronizeTable(databaseTables.ServicesSubTypes);
					}

					if (ValidateSynchronizationOrder<ServicesTypes>(requiredTable) && databaseTables.ServicesTypes != null)
					{/* Table ServicesTypes */
						SynchronizeTable(databaseTables.ServicesTypes);
					}

					if (ValidateSynchronizationOrder<Severities>(requiredTable) && databaseTables.Severities != null)
					{/* Table Severities */
						SynchronizeTable(databaseTables.Severities);
					}

					if (ValidateSynchronizationOrder<Models.SQLite.Tables.Stores>(requiredTable) && databaseTables.Stores != null)
					{/* Table Stores */
						SynchronizeTable(databaseTables.Stores);
					}

					if (ValidateSynchronizationOrder<TransactionsTypes>(requiredTable) && databaseTables.TransactionsTypes != null)
					{/* Table TransactionsTypes */
						SynchronizeTable(databaseTables.TransactionsTypes);
					}

					if (ValidateSynchronizationOrder<Models.SQLite.Tables.Views>(requiredTable) && databaseTables.Views != null)
					{/* Table Views */
						SynchronizeTable(databaseTables.Views);
					}
					#endregion
				}

				// Returns true whenever the loop finishes; the per-table results from
				// SynchronizeTable play no part in it.
				return true;
			}
			catch (Exception ex)
			{
				// Exceptions propagate to SynchronizeDatabase, which turns them into false.
				throw ex;
			}
		}

		/// <summary>
		/// Valide the synchronize is in the correct order, foreign keys
		/// </summary>
		/// <typeparam name="Model">Object Model to Typed</typeparam>
		/// <param name="requiredTable">Table to Compare that arrive from the service</param>
		/// <returns>Operation result in true or false</returns>
		private static bool ValidateSynchronizationOrder<Model>(string requiredTable) where Model : new()
		{
			// Compares the model's simple type name, without namespace, ignoring case, so
			// "accountstypes" or "AccountsTypes" both match AccountsTypes. Types from
			// Models.SQLite.Tables and Models.Tables are told apart by name alone.
			return typeof(Model).Name.ToLower() == requiredTable.ToLower();
		}

		/// <summary>
		/// Synchronize the Table
		/// </summary>
		/// <typeparam name="Model">Type of the Model to Synchronize</typeparam>
		/// <param name="newTableData">List of the data</param>
		/// <returns>Operation result in true or false</returns>
		private static bool SynchronizeTable<Model>(List<Model> newTableData) where Model : Helpers.Inheritance.Table, new()
		{
			// Ends up holding the result of the last insert or update only, so it reflects just
			// the final row written.
			bool result = false;
			// A table that does not exist yet is created, empty, before the rows are merged into it.
			List<Model> currentTableData = SqliteManager.GetTable<Model>() ?? (Database.Context.CreateTable<Model>() ? new List<Model>() : null);

			// Delete Register - Syncrhonize Action
			if (currentTableData != null && currentTableData.Count > 0)
			{
				// Example: with local Ids {1,2,3} and incoming Ids {2,3,4}, row 1 is deleted here,
				// then 2 and 3 are updated and 4 is inserted below, and the method returns the
				// result of inserting 4. An empty incoming list deletes every local row.
				foreach (Model dataToDelete in currentTableData)
				{
					if (!newTableData.Any(s => s.Id == dataToDelete.Id))
					{
						SqliteManager.DeleteRegisterTable(dataToDelete);
					}
				}

				// Re-reading after the deletions gives the set that the insert-or-update decision
				// below is made against.
				currentTableData = SqliteManager.GetTable<Model>();
			}

			// Insert and Update Register
			if (newTableData != null && newTableData.Count > 0)
			{
				foreach (Model dataToInsert in newTableData)
				{
					// The match is by Id only. currentTableData is not refreshed inside this loop,
					// so two incoming rows sharing a new Id both take the insert branch.
					if (currentTableData.Any(r => r.Id == dataToInsert.Id))
					{
						result = SqliteManager.UpdateRegisterTable(dataToInsert);
					}
					else
					{
						result = SqliteManager.InsertRegisterTable(dataToInsert);
					}
				}
			}
			else
			{
				// An empty incoming list counts as success, even when it has just emptied the
				// table.
				result = true;
			}

			return result;
		}

		/// <summary>
		/// Synchronize the table users with corporative users to filter
		/// </summary>
		/// <param name="newTableData">Data to Synchronize</param>
		/// <returns>Operation result in true or false</returns>
		private static bool SynchronizeTableUsers(List<OwnersUsers> newTableData)
		{
			// Does the same merge as SynchronizeTable, restricted to OwnersUsers, except that a
			// missing table is not created and there is no empty-list branch. With an empty
			// newTableData, all local rows are deleted and false is returned. newTableData must
			// not be null, since it is enumerated unconditionally below.
			bool result = false;
			// Unlike SynchronizeTable, a null result here is not replaced by a newly created
			// table.
			List<OwnersUsers> currentTableData = SqliteManager.GetTable<OwnersUsers>();

			// Delete Register - Syncrhonize Action
			if (currentTableData != null && currentTableData.Count > 0)
			{
				foreach (OwnersUsers dataToDelete in currentTableData)
				{
					if (!newTableData.Any(s => s.Id == dataToDelete.Id))
					{
						SqliteManager.DeleteRegisterTable(dataToDelete);
					}
				}

				currentTableData = SqliteManager.GetTable<OwnersUsers>();
			}

			// Insert and Update Register
			foreach (OwnersUsers dataToInsert in newTableData)
			{
				// As in SynchronizeTable, only Id decides update versus insert, and the result
				// kept is that of the last row.
				if (currentTableData.Any(r => r.Id == dataToInsert.Id))
				{
					result = SqliteManager.UpdateRegisterTable(dataToInsert);
				}
				else
				{
					result = SqliteManager.InsertRegisterTable(dataToInsert);
				}
			}

			return result;
		}

		#endregion

	}
}
