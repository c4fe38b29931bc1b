using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Synchronization;
using Xamarin.Essentials;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.DataSourceConnection
{
    /// <summary>
    /// Conexión a la base de datos local de la aplicación.
    /// </summary>
    internal static class Database
    {
        /// <summary>
        /// Base de datos SQLite en la carpeta de datos de la aplicación.
        /// </summary>
        internal static class SQLite
        {
            internal const string DatabaseName = "CONTOSOWallet.db";

            private static global::SQLite.SQLiteConnection connection;

            private static string DatabasePath => Path.Combine(FileSystem.AppDataDirectory, DatabaseName);

            /// <summary>
            /// Abre la base de datos y se asegura de que exista cada tabla del modelo; una base
            /// de datos nueva recibe los datos iniciales por la sincronización.
            /// </summary>
            internal static global::SQLite.SQLiteConnection Connection
            {
                get
                {
                    if (connection == null)
                    {
                        bool isNew = !File.Exists(DatabasePath);
                        connection = new global::SQLite.SQLiteConnection(DatabasePath);
                        foreach (var table in typeof(Model.Table.Table).Assembly.GetTypes()
                                     .Where(t => t.IsSubclassOf(typeof(Model.Table.Table)) && !t.IsAbstract))
                        {
                            connection.CreateTable(table);
                        }
                        if (isNew)
                        {
                            MergeDataJSON.SyncLocalData(ReadSeed());
                        }
                    }
                    return connection;
                }
            }

            /// <summary>
            /// Cierra la conexión y elimina el archivo de la base de datos.
            /// </summary>
            internal static bool SQLiteRemove()
            {
                connection?.Close();
                connection = null;
                if (File.Exists(DatabasePath))
                {
                    File.Delete(DatabasePath);
                }
                return true;
            }

            private static string ReadSeed()
            {
                var assembly = typeof(Database).GetTypeInfo().Assembly;
                using (var stream = assembly.GetManifestResourceStream("Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.DataSourceConnection.SeedDatabase.json"))
                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
