/*
 * Runs the SQLite local database as the app does: NewDatabase gives each test a database holding
 * only its seed rows, SynchronizationTables merges JSON sync replies into it, and the selects and
 * GetTableInfo show what came of them. Every test uses the same fixed folder, so each must begin
 * with NewDatabase.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess.Interface;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Table;
using Telnotor.Net.Mobile.Wallet.Core.Entities.EventArgs;
using Xunit;

namespace BilleteraMovil.Tests.DataAccess
{
    /// <summary>
    /// The app's local database as the app uses it: a new database, a tables/owner sync reply
    /// merged into it, and the selects the app reads.
    /// </summary>
    public class LocalDatabaseTests
    {
        /// <summary>
        /// A full sync reply in which each key under tablesOwner names a table and holds its rows.
        /// The values give the selects something to sort and join: product 3 has Order 2, label 1
        /// and section 1 while product 4 has Order 1 and label 2; services 2 and 3 sit under
        /// service 1; wallet rows 2 and 3 sit under row 1 and row 4 under row 2.
        /// </summary>
        const string OwnerReply = """
        {"succeeded":true,"message":"ok","data":{"tablesOwner":{
          "Labels":[{"Id":"1","Name":"lblSavings","Label":"Ahorros"},{"Id":"2","Name":"lblCredit","Label":"Crédito"}],
          "OwnersLabels":[{"Id":"1","Owner":1,"Label":1},{"Id":"2","Owner":1,"Label":2}],
          "Sections":[{"Id":"1","Name":"Productos"}],
          "OwnersSections":[{"Id":"1","Owner":1,"Section":1,"Order":1}],
          "Products":[{"Id":"3","Name":"Cuenta de ahorros"},{"Id":"4","Name":"Tarjeta de crédito"}],
          "OwnersProducts":[{"Id":"1","Owner":1,"Product":3,"Order":2,"OwnerLabel":1,"OwnerSection":1},{"Id":"2","Owner":1,"Product":4,"Order":1,"OwnerLabel":2}],
          "DocumentsTypes":[{"Id":"1","Acronym":"CC","Name":"Cédula de ciudadanía"},{"Id":"2","Acronym":"CE","Name":"Cédula de extranjería"}],
          "OwnersDocumentsTypes":[{"Id":"1","Owner":1,"DocumentType":1},{"Id":"2","Owner":1,"DocumentType":2}],
          "Views":[{"Id":"1","Name":"PageRegisterUser"}],
          "OwnersViews":[{"Id":"1","Owner":1,"View":1}],
          "OwnersUrls":[{"Id":"1","Name":"Register","Owner":1,"Url":"http://localhost:5080/register"}],
          "OwnersViewsOwnersUrls":[{"Id":"1","OwnerView":1,"OwnerUrl":1,"Order":1}],
          "Services":[{"Id":"1","Name":"Recargas"},{"Id":"2","Parent":1,"Name":"Celular"},{"Id":"3","Parent":1,"Name":"Paquetes"}],
          "OwnersServices":[{"Id":"1","Owner":1,"Service":1,"Order":1},{"Id":"2","Owner":1,"Service":2,"Order":2},{"Id":"3","Owner":1,"Service":3,"Order":1}],
          "Controls":[{"Id":"1","Name":"Page"},{"Id":"2","Name":"Item"}],
          "Properties":[{"Id":"1","Name":"Name"},{"Id":"2","Name":"Title"}],
          "ControlsProperties":[{"Id":"1","Control":1,"Property":1},{"Id":"2","Control":2,"Property":1},{"Id":"3","Control":2,"Property":2}],
          "Wallet":[{"Id":"1","OwnerObject":1},{"Id":"2","Parent":1,"OwnerObject":2},{"Id":"3","Parent":1,"OwnerObject":3},{"Id":"4","Parent":2,"OwnerObject":4}],
          "OwnersObjectsControlsProperties":[
            {"Id":"1","OwnerObject":1,"ControlProperty":1,"Language":5,"Value":"Onboarding"},
            {"Id":"2","OwnerObject":2,"ControlProperty":2,"Language":5,"Value":"Item1"},
            {"Id":"3","OwnerObject":2,"ControlProperty":3,"Language":5,"Value":"Bienvenido"},
            {"Id":"4","OwnerObject":3,"ControlProperty":3,"Language":5,"Value":"Paga"},
            {"Id":"5","OwnerObject":4,"ControlProperty":3,"Language":5,"Value":"Detalle"}]
        }}}
        """;

        /// <summary>
        /// Removes any earlier database from the shared folder; the first test reads seed rows
        /// straight after this call, so the removal leaves the seeded database rather than an empty
        /// one.
        /// </summary>
        static IManagement NewDatabase()
        {
            Xamarin.Essentials.FileSystem.DeviceFolder = Path.Combine(Path.GetTempPath(), "billeteramovil-tests", "database");
            var database = DataBase.Getcontext(DataBase.TypeDataSource.SQLite);
            database.RemoveDbLocal();
            return database;
        }

        [Fact]
        public void NewDatabaseHoldsTheSeedAndTheOwnerSyncFillsWhatTheAppReads()
        {
            var database = NewDatabase();

            // Seed rows: store 1 at major version 3, and exactly one Owner row.
            var store = database.GetTableInfo<OwnerStore>().Single(s => s.Store == 1);
            Assert.Equal(3, store.DataBaseMajorVersion);
            Assert.Equal("00:05:00", database.GetTableInfo<Owner>().Single().SessionTimeOut);

            // The third argument asks for a full synchronization.
            Assert.True(database.SynchronizationTables(DataBase.DataFormatToSynchronized.Json, OwnerReply, true));

            var products = database.SelectProductsFromAnOwner();
            // Sorted by the owner's Order, product 4 (Order 1) comes before product 3 (Order 2),
            // so index 1 is product 3, joined to label 1 and section 1.
            Assert.Equal(new[] { 4, 3 }, products.Select(p => p.Id));
            Assert.Equal("Ahorros", products[1].Label);
            Assert.Equal("Productos", products[1].SectionName);

            Assert.Equal(new[] { "CC", "CE" }, database.SelectDocumentsTypes().Select(d => d.Acronym));
            Assert.Equal("http://localhost:5080/register", database.SelectUrlsByView("PageRegisterUser").Single().Description);
            // Children of service 1 also follow Order: Paquetes (1) before Celular (2), the
            // reverse of their Ids.
            Assert.Equal(new[] { "Paquetes", "Celular" }, database.SelectServicesChildsByService(1).Select(s => s.Name));

            // The wallet row whose object has the value "Onboarding" is row 1, via object 1.
            int walletId = database.SelectWalletIdByControlNameProperty("Onboarding");
            var nodes = database.SelectOwnersObjectsControlsProperties(walletId);
            // The nodes are wallet rows 2 and 3. An Item's Name value becomes the node Name and
            // not a property, so row 2 keeps only its Title; row 4 is its only child, and the leaf
            // row 3 has ChildNodes null, not empty.
            Assert.Equal(2, nodes.Count);
            Assert.Equal("Item1", nodes[0].Name);
            Assert.Equal("Bienvenido", nodes[0].Properties.Single().Value);
            Assert.Equal("Detalle", nodes[0].ChildNodes.Single().Properties.Single().Value);
            Assert.Equal("Paga", nodes[1].Properties.Single().Value);
            Assert.Null(nodes[1].ChildNodes);
        }

        [Fact]
        public void PartialSyncMergesByIdAndFullSyncReplacesTheTables()
        {
            var database = NewDatabase();
            database.SynchronizationTables(DataBase.DataFormatToSynchronized.Json, OwnerReply, true);

            // Without the third argument only DocumentsTypes is sent: row 1 renamed and a new row
            // 3.
            database.SynchronizationTables(DataBase.DataFormatToSynchronized.Json, """
                {"succeeded":true,"data":{"tablesOwner":{"DocumentsTypes":[
                  {"Id":"1","Acronym":"CC","Name":"Cédula"},{"Id":"3","Acronym":"PA","Name":"Pasaporte"}]}}}
                """);
            var documents = database.GetTableInfo<DocumentType>().OrderBy(d => d.Id).ToList();
            // Afterwards the table holds exactly rows 1 and 3, while Products, absent from the
            // reply, keeps its two rows.
            Assert.Equal(new[] { "1", "3" }, documents.Select(d => d.Id));
            Assert.Equal("Cédula", documents[0].Name);
            Assert.Equal(2, database.GetTableInfo<Product>().Count);

            var reported = new List<SyncProgressEventArgs>();
            // The handler is static, so finally clears it; left set, it would collect reports from
            // every later sync.
            DataBase.Event_NotifySyncStatus = (sender, progress) => reported.Add(progress);
            try
            {
                database.SynchronizationTables(DataBase.DataFormatToSynchronized.Json,
                    """{"succeeded":true,"data":{"tablesOwner":{"Products":[{"Id":"5","Name":"Billetera"}]}}}""", true);
            }
            finally
            {
                DataBase.Event_NotifySyncStatus = null;
            }
            // The full sync leaves only the product it sent, and at least one report is flagged
            // FullSynchronization.
            Assert.Equal("Billetera", database.GetTableInfo<Product>().Single().Name);
            Assert.Contains(reported, p => p.FullSynchronization);
        }

        [Fact]
        public void FailedReplyOrUnknownTableStopsTheSync()
        {
            var database = NewDatabase();

            // A reply with succeeded false throws with the reply's message in its text.
            var refused = Assert.ThrowsAny<System.Exception>(() => database.SynchronizationTables(DataBase.DataFormatToSynchronized.Json,
                """{"succeeded":false,"message":"Dispositivo no registrado","data":{}}"""));
            Assert.Contains("Dispositivo no registrado", refused.Message);

            // An unknown table name throws even when the reply succeeded.
            Assert.ThrowsAny<System.Exception>(() => database.SynchronizationTables(DataBase.DataFormatToSynchronized.Json,
                """{"succeeded":true,"data":{"tablesOwner":{"Unknown":[]}}}"""));
        }
    }
}
