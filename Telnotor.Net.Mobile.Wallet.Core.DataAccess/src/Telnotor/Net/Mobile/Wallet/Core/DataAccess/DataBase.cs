using Telnotor.Net.Mobile.Wallet.Core.DataAccess.Interface;
using EventArg = Telnotor.Net.Mobile.Wallet.Core.Entities.EventArgs;
using System;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess
{
    public sealed class DataBase
    {
        /// <summary>
        /// Tipo de dato(Formato) de Sincronización.
        /// </summary>
        public enum DataFormatToSynchronized
        {
            /// <summary>
            /// Formato Json
            /// </summary>
            Json = 1,
        }

        /// <summary>
        /// Tipo fuente de datos.
        /// </summary>
        public enum TypeDataSource
        {
            /// <summary>
            /// Data Base SQLite
            /// </summary>
            SQLite = 1,
        }

        /// <summary>
        /// Evento para notificar el estado de la sincronización de datos.
        /// </summary>
        public static EventHandler<EventArg.SyncProgressEventArgs> Event_NotifySyncStatus;

        /// <summary>
        /// Shared by every caller until Init clears it.
        /// </summary>
        private static IManagement _instance;

        private DataBase() { }

        internal static bool IsVisibleiActivityLogWindowsOutPut { get; set; }
        /// <summary>
        /// Retorna la instancia de acceso a la fuente de datos.
        /// </summary>
        /// <param name="typeDataSource">Fuente de datos, por defecto SQLite</param>
        /// <param name="isVisibleiActivityLogWindowsOutPut">Visualizar mensaje de trazabilidad en windows output</param>
        public static IManagement Getcontext(TypeDataSource typeDataSource, bool isVisibleiActivityLogWindowsOutPut = false)
        {
            // The first call fixes the backend and the trace flag; later calls return the cached
            // instance and ignore both arguments, even a different data source. There is no
            // locking, so two first calls at once can each build a Management.
            if (_instance == null)
            {
                IsVisibleiActivityLogWindowsOutPut = isVisibleiActivityLogWindowsOutPut;

                if (typeDataSource == TypeDataSource.SQLite)
                {
                    _instance = new SQLite.Management();
                }
                else
                {
                    // Any enum value other than SQLite, including an undefined cast, reaches here.
                    throw new NotImplementedException();
                }
            }

            return _instance;
        }

        /// <summary>
        /// Permite inicializar las instancias de acceso a la fuente de datos.
        /// </summary>
        public static void Init()
        {
            // Only clears the cached instance; the next Getcontext call builds a new one and sets
            // the trace flag again.
            _instance = null;
        }

        /// <summary>
        /// Escribe los datos serializados y su descripción en la salida de depuración cuando
        /// IsVisibleiActivityLogWindowsOutPut está activo.
        /// </summary>
        internal static void ActivityLog<Model>(Model data, string dataDescription = null) where Model : class
        {
            if (IsVisibleiActivityLogWindowsOutPut)
            {
                System.Diagnostics.Debug.WriteLine(dataDescription + ": " + Newtonsoft.Json.JsonConvert.SerializeObject(data));
            }
        }
    }
}
