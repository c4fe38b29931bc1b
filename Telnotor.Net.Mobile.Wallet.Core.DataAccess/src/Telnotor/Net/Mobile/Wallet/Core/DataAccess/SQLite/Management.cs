/*
 * Serves the wallet's local SQLite data to the rest of the app and loads synchronized data into
 * it. Most public methods follow one shape: call a static query from QueryManager.Select, copy
 * each returned row into an entity type, write the result to DataBase.ActivityLog and return it.
 * When a query fails, the exception is logged under a label chosen by its type and thrown again.
 * The control query differs: its flat property rows are grouped and assembled into a recursive
 * Node tree by two private static helpers. SynchronizationTables reports progress through
 * DataBase.Event_NotifySyncStatus before and after the JSON merge done by MergeDataJSON.
 */
using System.Collections.Generic;
using System.Linq;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess.Interface;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Model.Select;
using Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.Synchronization;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators;
using Telnotor.Net.Mobile.Wallet.Core.Entities.EventArgs;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Exception;
using Telnotor.Net.Mobile.Wallet.Core.Entities.System;
using Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls;
using static Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.DataSourceConnection.Database;
using LayerSQLite = Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite;
using static Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.QueryManager.Select;
using static Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.DataSourceConnection.Database.SQLite;

namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite
{
    /// <summary>
    /// Holds no fields of its own. Each call reaches storage only through the static
    /// QueryManager.Select, DataSourceConnection and MergeDataJSON helpers, so one instance keeps
    /// no state from one call to the next.
    /// </summary>
    internal class Management : IManagement
    {
        #region GetTableInfo
        /// <summary>
        /// Generic pass-through that returns what GetTable&lt;Model&gt; reads for the table bound
        /// to Model. The class and new() constraints are carried through to that call. Unlike the
        /// mapped selects below, no entity mapping is done and the result is not written to the
        /// activity log; only failures are logged.
        /// </summary>
        public List<Model> GetTableInfo<Model>() where Model : class, new()
        {
            // Catch order matters here and in every method below. AppNotificationException derives
            // from System.Exception, so it must be caught first or the compiler rejects the later
            // clause. Each branch logs under its own label, "Notificación de la App" or
            // "Excepción", before rethrowing.
            try
            {
                // No null check or copy is made here, so the caller gets exactly the list object
                // that GetTable<Model> returns.
                return LayerSQLite.QueryManager.Select.GetTable<Model>();
            }
            catch (AppNotificationException exc)
            {
                //Log the exception
                DataBase.ActivityLog(exc, "Notificación de la App");
                //Throw the original exception    
                throw exc;
            }
            catch (System.Exception exc)
            {
                //Log the exception
                DataBase.ActivityLog(exc, "Excepción");
                //Throw the original exception    
                throw exc;
            }
        }
        #endregion

        #region RemoveDbLocal
        /// <summary>
        /// Deletes the local database by delegating to SQLiteRemove and returns its boolean.
        /// Exceptions from that call are logged and rethrown. A false return is passed on to the
        /// caller without being logged.
        /// </summary>
        public bool RemoveDbLocal()
        {
            try
            {
                // Written with the full LayerSQLite path, although SQLiteRemove is also reachable
                // through the static import of DataSourceConnection.Database.SQLite at the top of
                // the file.
                return LayerSQLite.DataSourceConnection.Database.SQLite.SQLiteRemove();
            }
            catch (AppNotificationException exc)
            {
                //Log the exception   
                DataBase.ActivityLog(exc, "Notificación de la App");
                //Throw the original exception    
                throw exc;
            }
            catch (System.Exception exc)
            {
                //Log the exception          
                DataBase.ActivityLog(exc, "Excepción");
                //Throw the original exception    
                throw exc;
            }
        }
        #endregion

        #region SelectDocumentsTypes

        /// <summary>
        /// Reads the stored document types and copies each row into a DocumentType. This is the
        /// first of the mapped selects, and the later ones repeat its steps: query, build a new
        /// list, copy the rows, log the list, return it.
        /// </summary>
        public List<DocumentType> SelectDocumentsTypes()
        {
            try
            {
                // GetDocumentsTypes takes no argument, so any filtering of the types happens
                // inside the query layer.
                var data = LayerSQLite.QueryManager.Select.GetDocumentsTypes();
                // The list is created before the query result is checked. The method therefore
                // never returns null: zero rows give an empty list.
                List<DocumentType> table = new List<DocumentType>();

                // data?.Count is null when the query returns null, and a lifted comparison null >
                // 0 is false. A null result and an empty result both skip the loop. Example: a
                // null result gives Count null, the test fails, and an empty list is logged and
                // returned. Three rows give Count 3, so three DocumentType objects are built.
                if (data?.Count > 0)
                {
                    foreach (var item in data)
                    {
                        // Columns are renamed during the copy. IdOwnersDocumentsTypes goes to
                        // OwnersDocumentsTypesId, IdDocumentType to Id and NameDocumentType to
                        // Name. Acronym keeps its name.
                        table.Add(new DocumentType()
                        {
                            OwnersDocumentsTypesId = item.IdOwnersDocumentsTypes,
                            Id = item.IdDocumentType,
                            Name = item.NameDocumentType,
                            Acronym = item.Acronym
                        });
                    }
                }

                //Log's
                DataBase.ActivityLog(table, "Tipos de Documento en BD");

                // The same list instance that was passed to ActivityLog is returned, so the caller
                // holds the exact object that was logged, including when it is empty.
                return table;
            }
           
            catch (AppNotificationException exc)
            {
                //Log the exception   
                DataBase.ActivityLog(exc, "Notificación de la App");
                //Throw the original exception    
                throw exc;
            }
            catch (System.Exception exc)
            {
                //Log the exception          
                DataBase.ActivityLog(exc, "Excepción");
                //Throw the original exception    
                throw exc;
            }
        }
        #endregion

        #region ISelectTable

        #region SelectLabelsByView
        /// <summary>
        /// Consulta los Labels asociados a una vista
        /// </summary>
        /// <param name="viewId">Id de la vista</param>
        /// <returns>Lista de Elementos</returns>
        public List<Element> SelectLabelsByView(int viewId)
        {
            try
            {
                // The view id goes to the query unchanged. An id with no labels leads through the
                // Count check to an empty list, not to an exception from this method.
                var data = LayerSQLite.QueryManager.Select.GetLabelsByView(viewId);
                List<Element> table = new List<Element>();

                if (data?.Count > 0)
                {
                    foreach (var item in data)
                    {
                        // Every row becomes an Element typed Element_Prompt, whatever the label.
                        // IdLabel goes to Id, the Name column to Name and the Label column to
                        // Text.
                        table.Add(new Element()
                        {
                            Type = TypeElement.Element_Prompt,
                            Id = item.IdLabel,
                            Name = item.Name,
                            Text = item.Label
                        });
                    }
                }

                //Log's
                DataBase.ActivityLog(table, $"Lista Labels asociados a una vista. (Id Vista {viewId})");

                // The log entry written just before includes the view id, which lets entries for
                // different views be told apart.
                return table;
            }
            catch (AppNotificationException exc)
            {
                //Log the exception   
                DataBase.ActivityLog(exc, "Notificación de la App");
                //Throw the original exception    
                throw exc;
            }
            catch (System.Exception exc)
            {
                //Log the exception          
                DataBase.ActivityLog(exc, "Excepción");
                //Throw the original exception    
                throw exc;
            }
        }
        #endregion

        #region GetNotificationMessage
        /// <summary>
        /// Consulta la notificacion message segun el código dado, y el idioma del dispositivo.
        /// </summary>
        /// <param name="messageId">Id del mensaje</param>
        /// <param name="typeLanguage">Idioma del dispositivo</param>
        /// <returns>Message</returns>
        public Notification SelectNotificationMessage(string messageId, TypeLanguage typeLanguage)
        {
            try
            {
                // The row type is written with its full LayerSQLite.Model.Select path because its
                // name, SelectNotificationMessage, is the same as this method's name.
                LayerSQLite.Model.Select.SelectNotificationMessage data = GetNotificationMessage(messageId, typeLanguage);

                // Unlike the list selects, a missing message gives null rather than an empty
                // object, and nothing is logged in that case. Callers must check the result for
                // null before reading it.
                if (data != null)
                {
                    // MessageId receives data.Message as text through ToString(). Label and Icon
                    // are copied together with their own visibility flags, LabelVisible and
                    // IconVisible.
                    Notification Notification = new Notification()
                    {
                        MessageId = data.Message.ToString(),
                        Text = data.Text,
                        Severity = data.Severity,
                        Component = data.Component,
                        Label = data.Label,
                        LabelIsVisible = data.LabelVisible,
                        Icon = data.Icon,
                        IconIsVisible = data.IconVisible
                    };

                    // Logged only on the found path, with the requested messageId in the entry
                    // text.
                    DataBase.ActivityLog(Notification, $"Notificación asociada a un código. (ID Mensaje {messageId})");
                    return Notification;
                }
                else
                    return null;
            }

            catch (AppNotificationException exc)
            {
                //Log the exception   
                DataBase.ActivityLog(exc, "Notificación de la App");
                //Throw the original exception    
                throw exc;
            }
            catch (System.Exception exc)
            {
                //Log the exception          
                DataBase.ActivityLog(exc, "Excepción");
                //Throw the original exception    
                throw exc;
            }
        }
        #endregion

        #region SelectProductsFromAnOwner
        /// <summary>
        /// Takes no owner argument, so which owner's products come back is decided inside
        /// GetProductsFromAnOwner. Each row keeps its section id and section name, and its
        /// OwnerView column becomes OwnerViewId.
        /// </summary>
        public List<Product> SelectProductsFromAnOwner()
        {
            try
            {
                var data = GetProductsFromAnOwner();
                List<Product> table = new List<Product>();

                // A null or empty result gives an empty product list, which is still written to
                // the log.
                if (data?.Count > 0)
                {
                    foreach (var item in data)
                    {
                        // Label and Icon come from plainly named columns here.
                        // SelectProductsDestinations and
                        // SelectProductsRegisteredInOriginsDestinations read ProductLabel and
                        // ProductIcon instead.
                        table.Add(new Product()
                        {
                            Id = item.ProductId,
                            Name = item.ProductName,
                            Label = item.Label,
                            Icon = item.Icon,
                            SectionId = item.SectionId,
                            SectionName = item.SectionName,
                            OwnerViewId = item.OwnerView
                        });
                    }
                }

                //Log's
                DataBase.ActivityLog(table, $"Lista productos asociados a un propietario");

                return table;
            }
            catch (AppNotificationException exc)
            {
                //Log the exception   
                DataBase.ActivityLog(exc, "Notificación de la App");
                //Throw the original exception    
                throw exc;
            }
            catch (System.Exception exc)
            {
                //Log the exception          
                DataBase.ActivityLog(exc, "Excepción");
                //Throw the original exception    
                throw exc;
            }
        }
        #endregion

        #region SelectPropertiesOfControl
        /// <summary>
        /// Consulta las propiedades asociadas a un control.
        /// </summary>
        /// <param name="typeUserControl">tipo de control de usuario</param>
        /// <param name="typeLanguage">Idioma del dispositivo</param>
        /// <returns>Propiedades del control de usuario</returns>
        public List<Property> SelectPropertiesOfControl(int typeUserControl, TypeLanguage typeLanguage)
        {
            try
            {
                // Both the control type number and the device language are passed to the query,
                // and all filtering happens there. This method does no language matching of its
                // own.
                var data = GetPropertiesOfControlByLanguage(typeUserControl, typeLanguage);
                List<Property> table = new List<Property>();

                if (data?.Count > 0)
                {
                    foreach (var item in data)
                    {
                        // Only the property name, its value and the owning object id are copied
                        // from each row.
                        table.Add(new Property()
                        {
                            Name = item.PropertyName,
                            Value = item.PropertyValue,
                            ObjectId= item.OwnerObjectId
                        });
                    }
                }

                //Log's
                DataBase.ActivityLog(table, $"Lista de propiedades asociadas a un control. (Tipo control {typeUserControl})");

                // The log entry carries the control type number but not the language, so entries
                // for one control in two languages read the same.
                return table;
            }
            catch (AppNotificationException exc)
            {
                //Log the exception   
                DataBase.ActivityLog(exc, "Notificación de la App");
                //Throw the original exception    
                throw exc;
            }
            catch (System.Exception exc)
            {
                //Log the exception          
                DataBase.ActivityLog(exc, "Excepción");
                //Throw the original exception    
                throw exc;
            }
        }
        #endregion

        #region SelectAccountTypeByProduct
        /// <summary>
        /// Consulta los tipos de cuentas asociadas a un producto específico
        /// </summary>
        /// <param name="productId">Id del producto</param>
        /// <returns>Lista de Tipo de cuentas </returns>
        public List<AccountType> SelectAccountTypeByProduct(int productId)
        {
            try
            {
                // Rows are limited to the given product by the query itself.
                var data = GetAccountTypeByProduct(productId);
                List<AccountType> table = new List<AccountType>();

                if (data?.Count > 0)
                {
                    foreach (var item in data)
                    {
                        // ProductId is taken from the row here, while the destination and origin
                        // variants further down fill it from the productId argument.
                        table.Add(new AccountType()
                        {
                            Id = item.AccountTypeId,
                            ProductId = item.ProductId,
                            Name = item.AccountTypeName,
                            ProductAccountId = item.ProductAccountId,
                            Label = item.AccountTypeLabel,
                            Icon = item.AccountTypeIcon
                        });
                    }
                }

                //Log's
                DataBase.ActivityLog(table, $"Lista de tipos de cuenta asociadas a un producto. (Id Producto {productId})");
                return table;
            }
            catch (AppNotificationException exc)
            {
                //Log the exception   
                DataBase.ActivityLog(exc, "Notificación de la App");
                //Throw the original exception    
                throw exc;
            }
            catch (System.Exception exc)
            {
                //Log the exception          
                DataBase.ActivityLog(exc, "Excepción");
                //Throw the original exception    
                throw exc;
            }
        }
        #endregion

        #region SelectAccountsTypesByProductAndService
        /// <summary>
        /// Consulta los tipos de cuentas asociadas a un producto y un servicio específicos
        /// </summary>
        /// <param name="productId">Id del producto</param>
        /// <param name="ServiceId">Id del Servicio</param>
        /// <returns>Lista de Tipo de cuentas </returns>
        public List<AccountType> SelectAccountsTypesByProductAndService(int productId, int ServiceId)
        {
            try
            {
                // Both the product id and the service id are passed to the query, which applies
                // the filters.
                var data = GetAccountsTypesByProductAndService(productId, ServiceId);
                List<AccountType> table = new List<AccountType>();

                if (data?.Count > 0)
                {
                    foreach (var item in data)
                    {
                        // ProductId is not set in this mapping, so it keeps the default value of
                        // AccountType even though a product id was used to filter.
                        table.Add(new AccountType()
                        {
                            Id = item.AccountTypeId,
                            Name = item.AccountTypeName,
                            ProductAccountId = item.ProductAccountId,
                            Label = item.AccountTypeLabel,
                            Icon = item.AccountTypeIcon
                        });
                    }
                }

                //Log's
                DataBase.ActivityLog(table, $"Lista de tipos de cuenta asociadas a un producto y un servicio. (Id Producto {productId}, Id Tipo Servicio{ServiceId})");
                return table;
            }
            catch (AppNotificationException exc)
            {
                //Log the exception   
                DataBase.ActivityLog(exc, "Notificación de la App");
                //Throw the original exception    
                throw exc;
            }
            catch (System.Exception exc)
            {
                //Log the exception          
                DataBase.ActivityLog(exc, "Excepción");
                //Throw the original exception    
                throw exc;
            }
        }
        #endregion

        #region SelectSections
        /// <summary>
        /// Consulta los sectores, para mostrar los servicios en pantalla.
        /// </summary>
        /// <returns>Lista Sector</returns>
        public List<Section> SelectSections()
        {
            try
            {
                // GetSections takes no argument. Every row it returns is mapped.
                var data = GetSections();
                List<Section> table = new List<Section>();

                if (data?.Count > 0)
                {
                    foreach (var item in data)
                    {
                        // Order is copied as stored, and no sorting is applied here, so the list
                        // keeps the order in which the query returns the rows. The View column
                        // becomes ViewId.
                        table.Add(new Section()
                        {
                            Id = item.Id,
                            Name = item.Name,
                            Order = item.Order,
                            Label = item.Label,
                            Icon = item.Icon,
                            ViewId = item.View
                        });
                    }
                }

                //Log's
                DataBase.ActivityLog(table, "lista de secciones a mostrar en pantalla.");
                return table;
            }
            catch (AppNotificationException exc)
            {
                //Log the exception   
                DataBase.ActivityLog(exc, "Notificación de la App");
                //Throw the original exception    
                throw exc;
            }
            catch (System.Exception exc)
            {
                //Log the exception          
                DataBase.ActivityLog(exc, "Excepción");
                //Throw the original exception    
                throw exc;
            }
        }
        #endregion

        #region SelectOptionBySections
        /// <summary>
        /// Consulta las opciones relacionadas a un sector. (Sección)
        /// </summary>
        ///<param name="sectionId">Id del sector</param>
        /// <returns>Lista de OptionsSection</returns>
        public List<OptionsSection> SelectOptionBySections(int sectionId)
        {
            try
            {
                // The section id selects which options are read. An unknown id gives an empty
                // list.
                var data = GetOptionsBySection(sectionId);
                List<OptionsSection> table = new List<OptionsSection>();

                if (data?.Count > 0)
                {
                    foreach (var item in data)
                    {
                        // OptionId becomes OptionsId. The section's own id and name are copied
                        // onto every option, so each entry names the section it belongs to.
                        table.Add(new OptionsSection()
                        {
                            OptionsId = item.OptionId,
                            OptionName = item.OptionName,
                            Icon = item.Icon,
                            Label = item.Label,
                            SectionId = item.SectionId,
                            SectionName = item.SectionName
                        });
                    }
                }

                //Log's
                DataBase.ActivityLog(table, $"lista de servicios a mostrar en pantalla asociados a un sector.(Id del sector: {sectionId}).");
                return table;
            }
            catch (AppNotificationException exc)
            {
                //Log the exception   
                DataBase.ActivityLog(exc, "Notificación de la App");
                //Throw the original exception    
                throw exc;
            }
            catch (System.Exception exc)
            {
                //Log the exception          
                DataBase.ActivityLog(exc, "Excepción");
                //Throw the original exception    
                throw exc;
            }
        }
        #endregion

        #region SelectServicesByLavelAndSection
        /// <summary>
        /// Consulta los servicios relacionados a un sector. (Sección)
        /// </summary>
        ///<param name="lavelId">Nivel del servicio</param>
        ///<param name="sectionId">Id del sector</param>
        /// <returns>Lista de OptionsSection</returns>
        public List<OptionsSection> SelectServicesByLavelAndSection(int lavelId, int sectionId)
        {
            try
            {
                // Level and section are both passed to the query. The log entry that follows
                // records only the section id.
                var data = GetServicesByLavelAndSection(lavelId,sectionId);
                List<OptionsSection> table = new List<OptionsSection>();

                if (data?.Count > 0)
                {
                    foreach (var item in data)
                    {
                        // Only four fields are filled: the service id (placed in OptionsId), icon,
                        // label and section id. OptionName and SectionName stay at their defaults,
                        // unlike the rows built by SelectOptionBySections for the same type.
                        table.Add(new OptionsSection()
                        {
                            OptionsId = item.ServiceId,
                            Icon = item.Icon,
                            Label = item.Label,
                            SectionId = item.SectionId
                        });
                    }
                }

                //Log's
                DataBase.ActivityLog(table, $"lista de servicios a mostrar en pantalla asociados a un sector.(Id del sector: {sectionId}).");
                return table;
            }
            catch (AppNotificationException exc)
            {
                //Log the exception   
                DataBase.ActivityLog(exc, "Notificación de la App");
                //Throw the original exception    
                throw exc;
            }
            catch (System.Exception exc)
            {
                //Log the exception          
                DataBase.ActivityLog(exc, "Excepción");
                //Throw the original exception    
                throw exc;
            }
        }
        #endregion

        #region SelectServicesByLevel
        /// <summary>
        /// Consulta los servicios relacionados a un nivel.
        /// </summary>
        ///<param name="lavelId">Nivel del servicio</param>
        /// <returns>Lista de Service</returns>
        public List<Service> SelectServicesByLevel(int lavelId)
        {
            try
            {
                // The level is the only filter. The result keeps each service's section id and
                // name, so a caller can group the services by section afterwards.
                var data = GetServicesByLevel(lavelId);
                List<Service> table = new List<Service>();

                if (data?.Count > 0)
                {
                    foreach (var item in data)
                    {
                        // ServiceId and ServiceName become Id and Name. Label, Icon, SectionId and
                        // SectionName are copied as read.
                        table.Add(new Service()
                        {
                            Id = item.ServiceId,
                            Name = item.ServiceName,
                            Label = item.Label,
                            Icon = item.Icon,
                            SectionId = item.SectionId,
                            SectionName = item.SectionName
                        });
                    }
                }

                //Log's
                DataBase.ActivityLog(table, $"lista de servicios a mostrar en pantalla.");
                return table;
            }
            catch (AppNotificationException exc)
            {
                //Log the exception   
                DataBase.ActivityLog(exc, "Notificación de la App");
                //Throw the original exception    
                throw exc;
            }
            catch (System.Exception exc)
            {
                //Log the exception          
                DataBase.ActivityLog(exc, "Excepción");
                //Throw the original exception    
                throw exc;
            }
        }

        #endregion

        #region SelectServicesChildsByService
        /// <summary>
        /// Consulta los servicios hijos asociados a un servicio
        /// </summary>
        ///<param name="parentId">Id del servicio padre</param>
        /// <returns>Lista de Service</returns>
        public List<Service> SelectServicesChildsByService(int parentId)
        {
            try
            {
                // The parent service id selects the children. A service with no children gives an
                // empty list.
                var data = GetServicesChildsByService(parentId);
                List<Service> table = new List<Service>();

                if (data?.Count > 0)
                {
                    foreach (var item in data)
                    {
                        // Child services carry only id, name, label and icon. SectionId and
                        // SectionName stay at their defaults, unlike SelectServicesByLevel.
                        table.Add(new Service()
                        {
                            Id = item.ServiceId,
                            Name = item.ServiceName,
                            Label = item.Label,
                            Icon = item.Icon
                        });
                    }
                }

                //Log's
                DataBase.ActivityLog(table, $"lista de servicios asociados a un servicio. (Id del servicio padre: {parentId}).");
                return table;
            }
            catch (AppNotificationException exc)
            {
                //Log the exception   
                DataBase.ActivityLog(exc, "Notificación de la App");
                //Throw the original exception    
                throw exc;
            }
            catch (System.Exception exc)
            {
                //Log the exception          
                DataBase.ActivityLog(exc, "Excepción");
                //Throw the original exception    
                throw exc;
            }
        }
        #endregion

        #region SelectServiceProvidersByService
        /// <summary>
        /// Consulta los proveedores relacionados a un servicio
        /// </summary>
        ///<param name="serviceId">Id del servicio</param>
        /// <returns>Lista de Provider</returns>
        public List<Provider> SelectAllServicesProvidersByService(int serviceId)
        {
            try
            {
                // The service id is the only filter passed to the query.
                var data = GetAllServicesProvidersByService(serviceId);
                List<Provider> table = new List<Provider>();

                if (data?.Count > 0)
                {
                    foreach (var item in data)
                    {
                        // ServicesProviderId is copied into both Id and ServicesProviderId, so in
                        // this list the two properties always hold the same value. ServiceId is
                        // taken from the row.
                        table.Add(new Provider()
                        {
                            Id = item.ServicesProviderId,
                            Name = item.ServicesProviderName,
                            Label = item.Label,
                            Icon = item.Icon,
                            ServiceId = item.ServiceId,
                            ServicesProviderId = item.ServicesProviderId
                        });
                    }
                }

                //Log's
                DataBase.ActivityLog(table, $"lista de proveedores asociados a un servicio. (Id servicio: {serviceId}).");
                return table;
            }
            catch (AppNotificationException exc)
            {
                //Log the exception   
                DataBase.ActivityLog(exc, "Notificación de la App");
                //Throw the original exception    
                throw exc;
            }
            catch (System.Exception exc)
            {
                //Log the exception          
                DataBase.ActivityLog(exc, "Excepción");
                //Throw the original exception    
                throw exc;
            }
        }
        #endregion

        #region SelectProductsDestinations
        /// <summary>
        /// consulta el catalogo de productos parametrizados como destino
        /// </summary>
        /// <returns>Lista de productos</returns>
        public List<Product> SelectProductsDestinations()
        {
            try
            {
                // Takes no argument. What counts as a destination is decided by
                // GetProductsDestinations.
                var data = GetProductsDestinations();
                List<Product> table = new List<Product>();

                if (data?.Count > 0)
                {
                    foreach (var item in data)
                    {
                        // ProductLabel and ProductIcon become Label and Icon. Section data and
                        // OwnerViewId are not filled for destination products.
                        table.Add(new Product()
                        {
                            Id = item.ProductId,
                            Name = item.ProductName,
                            Label = item.ProductLabel,
                            Icon = item.ProductIcon
                        });
                    }
                }

                //Log's
                DataBase.ActivityLog(table, $"lista de productos parametrizados como destino.");
                return table;
            }
            catch (AppNotificationException exc)
            {
                //Log the exception   
                DataBase.ActivityLog(exc, "Notificación de la App");
                //Throw the original exception    
                throw exc;
            }
            catch (System.Exception exc)
            {
                //Log the exception          
                DataBase.ActivityLog(exc, "Excepción");
                //Throw the original exception    
                throw exc;
            }
        }
        #endregion

        #region SelectAccountsTypesDestinationByProduct
        /// <summary>
        /// Consulta los tipos de cuenta parametrizadas como destino, filtrado a partir de un producto
        /// </summary>
        /// <param name="productId">Id del producto</param>
        /// <returns>Lista de Tipo de cuentas </returns>
        public List<AccountType> SelectAccountsTypesDestinationByProduct(int productId)
        {
            try
            {
                // The product id filters the destination account types in the query.
                var data = GetAccountsTypesDestinationByProduct(productId);
                List<AccountType> table = new List<AccountType>();

                if (data?.Count > 0)
                {
                    foreach (var item in data)
                    {
                        // ProductId comes from the argument, not from the row, so every returned
                        // account type carries the product id that was requested.
                        table.Add(new AccountType()
                        {
                            Id = item.AccountTypeId,
                            ProductId = productId,
                            Name = item.AccountTypeName,
                            ProductAccountId = item.ProductAccountId,
                            Label = item.AccountTypeLabel,
                            Icon = item.AccountTypeIcon
                        });
                    }
                }

                //Log's
                DataBase.ActivityLog(table, $"Lista de tipos de cuenta parametrizadas como destino, asociadas a un producto. (Id Producto {productId})");
                return table;
            }
            catch (AppNotificationException exc)
            {
                //Log the exception   
                DataBase.ActivityLog(exc, "Notificación de la App");
                //Throw the original exception    
                throw exc;
            }
            catch (System.Exception exc)
            {
                //Log the exception          
                DataBase.ActivityLog(exc, "Excepción");
                //Throw the original exception    
                throw exc;
            }
        }
        #endregion

        #region SelectRegisteredAccountsByUser
        /// <summary>
        /// Consulta las cuentas registradas por un usuario específico
        /// </summary>
        /// <param name="idOwnerUser">Id del OwnerUser</param>
        /// <returns>Lista de RegisteredAccount </returns>
        public List<RegisteredAccount> SelectRegisteredAccountsByUser(int idOwnerUser)
        {
            try
            {
                // The owner user id is the only filter. An owner user with no registered accounts
                // gives an empty list.
                var data = GetRegisteredAccountsByUser(idOwnerUser);
                List<RegisteredAccount> table = new List<RegisteredAccount>();

                if (data?.Count > 0)
                {
                    foreach (var item in data)
                    {
                        // The account nickname becomes Name. The internal account identification
                        // and the destination link id are copied so later steps can find the
                        // account's product and account type.
                        table.Add(new RegisteredAccount()
                        {
                            Id = item.RegisteredAccountId,
                            Name = item.RegisteredAccountNickname,
                            Icon = item.RegisteredAccountIcon,
                            Label = item.RegisteredAccountLabel,
                            ProductAccountId = item.ProductAccountId,
                            InternalAccountIdentification = item.RegisteredAccountInternalAccountIdentification,
                            OwnerProductOwnerAccountTypeDestinationId = item.OwnerProductOwnerAccountTypeDestinationId
                        });
                    }
                }

                //Log's
                DataBase.ActivityLog(table, $"Lista de cuentas registradas por un usuario especifico. (Id OwnerUser {idOwnerUser})");
                return table;
            }
            catch (AppNotificationException exc)
            {
                //Log the exception   
                DataBase.ActivityLog(exc, "Notificación de la App");
                //Throw the original exception    
                throw exc;
            }
            catch (System.Exception exc)
            {
                //Log the exception          
                DataBase.ActivityLog(exc, "Excepción");
                //Throw the original exception    
                throw exc;
            }
        }
        #endregion

        #region SelectProductsRegisteredInOriginsDestinations
        /// <summary>
        /// Consulta los productos registrados en la tabla OriginsDestinations
        /// </summary>
        /// <returns>Lista de Producto </returns>
        public List<Product> SelectProductsRegisteredInOriginsDestinations()
        {
            try
            {
                // Takes no argument. Which products appear depends on the OriginsDestinations rows
                // that the query reads.
                var data = GetProductsRegisteredInOriginsDestinations();
                List<Product> table = new List<Product>();

                if (data?.Count > 0)
                {
                    foreach (var item in data)
                    {
                        // Only id, name, label and icon are filled, like
                        // SelectProductsDestinations. Section data stays at its defaults.
                        table.Add(new Product()
                        {
                            Id = item.ProductId,
                            Name = item.ProductName,
                            Label = item.ProductLabel,
                            Icon = item.ProductIcon
                        });
                    }
                }

                //Log's
                DataBase.ActivityLog(table, $"Lista de productos registrados en la tabla OriginsDestinations");
                return table;
            }
            catch (AppNotificationException exc)
            {
                //Log the exception   
                DataBase.ActivityLog(exc, "Notificación de la App");
                //Throw the original exception    
                throw exc;
            }
            catch (System.Exception exc)
            {
                //Log the exception          
                DataBase.ActivityLog(exc, "Excepción");
                //Throw the original exception    
                throw exc;
            }
        }
        #endregion

        #region SelectAccountTypeRegisteredInOriginsDestinationsByProduct
        /// <summary>
        /// Consulta los tipos de cuenta registradas en la tabla OriginsDestinations segun el IdProducto
        /// </summary>
        /// <param name="productId">Id del producto</param>
        /// <returns>Lista de Tipo de cuentas </returns>
        public List<AccountType> SelectAccountTypeRegisteredInOriginsDestinationsByProduct(int productId)
        {
            try
            {
                // The product id filters the account types the query reads from
                // OriginsDestinations.
                var data = GetAccountTypeRegisteredInOriginsDestinationsByProduct(productId);
                List<AccountType> table = new List<AccountType>();

                if (data?.Count > 0)
                {
                    foreach (var item in data)
                    {
                        // ProductId comes from the argument. This is the only account-type mapping
                        // in this class that fills OwnerProductOwnerAccountTypeOriginId.
                        table.Add(new AccountType()
                        {
                            Id = item.AccountTypeId,
                            Name = item.AccountTypeName,
                            Icon = item.AccountTypeIcon,
                            Label = item.AccountTypeLabel,
                            ProductId = productId,                            
                            ProductAccountId = item.ProductAccountId,
                            OwnerProductOwnerAccountTypeOriginId = item.OwnerProductOwnerAccountTypeOriginId
                        });
                    }
                }

                //Log's
                DataBase.ActivityLog(table, $"Lista de productos registrados en la tabla OriginsDestinations");
                return table;
            }
            catch (AppNotificationException exc)
            {
                //Log the exception   
                DataBase.ActivityLog(exc, "Notificación de la App");
                //Throw the original exception    
                throw exc;
            }
            catch (System.Exception exc)
            {
                //Log the exception          
                DataBase.ActivityLog(exc, "Excepción");
                //Throw the original exception    
                throw exc;
            }
        }
        #endregion

        #region SelectAccountsRegisteredInOriginsDestinationsByUser
        /// <summary>
        /// Consulta las cuentas registradas como cuentas origen por un usuario específico
        /// </summary>
        /// <param name="idOwnerUser">Id del OwnerUser</param>
        /// <param name="idOwnerProductOwnerAccountTypeOrigin">Id del idOwnerProductOwnerAccountTypeOrigin</param>
        /// <returns>Lista de RegisteredAccount </returns>
        public List<RegisteredAccount> SelectAccountsRegisteredInOriginsDestinationsByUser(int idOwnerUser, int idOwnerProductOwnerAccountTypeOrigin)
        {
            try
            {
                // Both the owner user id and the origin link id are passed to the query as
                // filters.
                var data = GetAccountsRegisteredInOriginsDestinationsByUser(idOwnerUser, idOwnerProductOwnerAccountTypeOrigin);
                List<RegisteredAccount> table = new List<RegisteredAccount>();

                if (data?.Count > 0)
                {
                    foreach (var item in data)
                    {
                        // The origin link id is only a filter input and is not stored on the
                        // results. Each result carries the row's
                        // OwnerProductOwnerAccountTypeDestinationId, with the same mapping as
                        // SelectRegisteredAccountsByUser.
                        table.Add(new RegisteredAccount()
                        {
                            Id = item.RegisteredAccountId,
                            Name = item.RegisteredAccountNickname,
                            Icon = item.RegisteredAccountIcon,
                            Label = item.RegisteredAccountLabel,
                            ProductAccountId = item.ProductAccountId,
                            InternalAccountIdentification = item.RegisteredAccountInternalAccountIdentification,
                            OwnerProductOwnerAccountTypeDestinationId = item.OwnerProductOwnerAccountTypeDestinationId
                        });
                    }
                }

                //Log's
                DataBase.ActivityLog(table, $"Lista de cuentas registradas como cuentas origen por un usuario especifico. (Id OwnerUser {idOwnerUser}), Id OwnerProductOwnerAccountTypeOrigin {idOwnerProductOwnerAccountTypeOrigin}");
                return table;
            }
            catch (AppNotificationException exc)
            {
                //Log the exception   
                DataBase.ActivityLog(exc, "Notificación de la App");
                //Throw the original exception    
                throw exc;
            }
            catch (System.Exception exc)
            {
                //Log the exception          
                DataBase.ActivityLog(exc, "Excepción");
                //Throw the original exception    
                throw exc;
            }
        }
        #endregion

        #region SelectUrlsByView
        /// <summary>
        /// Consulta los las UrlsByView, segun la vista o pantalla en curso.
        /// </summary>
        /// <param name="viewName">Name de la vista o pantalla</param>
        /// <returns>Lista de Url</returns>
        public List<Url> SelectUrlsByView(string viewName)
        {
            try
            {
                // The view is looked up by name, not by id, so the exact string the caller passes
                // decides the match.
                var data = GetUrlsByView(viewName);
                List<Url> table = new List<Url>();

                if (data?.Count > 0)
                {
                    foreach (var item in data)
                    {
                        // The Url column goes to Description and UrlName to Name, so the address
                        // text is found in Description.
                        table.Add(new Url()
                        {
                            Id = item.UrlId,
                            Name = item.UrlName,
                            Description = item.Url
                        });
                    }
                }

                //Log's
                DataBase.ActivityLog(table, $"Lista de urls relacionadas a una vista o pantalla. (View Name {viewName})");

                return table;
            }
            catch (AppNotificationException exc)
            {
                //Log the exception   
                DataBase.ActivityLog(exc, "Notificación de la App");
                //Throw the original exception    
                throw exc;
            }
            catch (System.Exception exc)
            {
                //Log the exception          
                DataBase.ActivityLog(exc, "Excepción");
                //Throw the original exception    
                throw exc;
            }
        }
        #endregion

        #region SelectAuthorizerByProduct
        /// <summary>
        /// Consulta el autorizador segun el producto
        /// </summary>
        /// <param name="productId">Id del producto</param>
        /// <returns>Authorizer</returns>
        public Authorizer SelectAuthorizerByProduct(int productId)
        {
            try
            {
                // The query behind this method is GetInstitutionIdByProduct. It gives back a
                // single record, not a list.
                var data = GetInstitutionIdByProduct(productId);
                // An Authorizer is always returned, even when no record matches: data?. leaves
                // Name and InstitutionId null in that case. Callers have to test the properties
                // rather than the object.
                Authorizer table = new Authorizer()
                {
                    Name = data?.AuthorizerName,
                    InstitutionId = data?.AuthorizerInstitutionId
                };                

                //Log's
                DataBase.ActivityLog(table, $"Autorizador segun un producto especificado. (Id Producto {productId})");
                // The logged Authorizer is the same object that is returned, so an entry with null
                // fields shows that no record matched.
                return table;
            }
            catch (AppNotificationException exc)
            {
                //Log the exception   
                DataBase.ActivityLog(exc, "Notificación de la App");
                //Throw the original exception    
                throw exc;
            }
            catch (System.Exception exc)
            {
                //Log the exception          
                DataBase.ActivityLog(exc, "Excepción");
                //Throw the original exception    
                throw exc;
            }
        }
        #endregion

        #region SelectWalletIdByControlNameProperty
        /// <summary>
        /// Consulta el Wallet Id segun el Id Control Name Property
        /// </summary>
        ///<param name="controlNameProperty">Id del Control Name Property</param>
        /// <returns>Wallet Id</returns>
        public int SelectWalletIdByControlNameProperty(string controlNameProperty)
        {
            try
            {
                // The query looks up the record by the control's name property text.
                var data = GetWalletIdByControlNameProperty(controlNameProperty);

                // 0 is the not-found value. A stored WalletId of 0 would be returned the same way,
                // and nothing is logged on this path.
                if (data != null)
                {
                    // The whole row read from the query is logged, not only the id that is
                    // returned.
                    DataBase.ActivityLog(data, $"Wallet Id del control {controlNameProperty}");
                    return data.WalletId;
                }
                else return 0;

            }
            catch (AppNotificationException exc)
            {
                //Log the exception   
                DataBase.ActivityLog(exc, "Notificación de la App");
                //Throw the original exception    
                throw exc;
            }
            catch (System.Exception exc)
            {
                //Log the exception          
                DataBase.ActivityLog(exc, "Excepción");
                //Throw the original exception    
                throw exc;
            }
        }
        #endregion

        #region SelectOwnersObjectsControlsProperties
        /// <summary>
        /// Consulta la lista de controles a mostrar en pantalla.
        /// </summary>
        /// <param name="parent">Id del padre</param>
        /// <returns>Lista de Node</returns>
        public List<Node> SelectOwnersObjectsControlsProperties(int parent)
        {
            try
            {
                // Rows are flat, with one property per row. Rows that share Wallet, Parent and
                // Control are merged into one node later.
                var data = GetOwnersObjectsControlsProperties(parent);
                // Rows are copied field by field into OwnersObjectsControlsProperties objects, the
                // input type that GetHirarchListControls expects. All eight columns it reads are
                // carried over.
                List<OwnersObjectsControlsProperties> table = new List<OwnersObjectsControlsProperties>();

                if (data?.Count > 0)
                {
                    foreach (var item in data)
                    {
                        table.Add(new OwnersObjectsControlsProperties()
                        {
                            Wallet = item.Wallet,
                            Parent = item.Parent,
                            Control = item.Control,
                            IdOwnersObjectsControlsProperties = item.IdOwnersObjectsControlsProperties,
                            OwnerObject = item.OwnerObject,
                            ControlProperty = item.ControlProperty,
                            PropertyValue = item.PropertyValue,
                            PropertyName = item.PropertyName
                        });
                    }
                }

                //Log's
                DataBase.ActivityLog(table, "lista de controles a mostrar en pantalla.");
                // The flat list is what gets logged, but the caller receives the tree built from
                // it. An empty list gives an empty tree.
                return GetHirarchListControls(table);
            }
            catch (AppNotificationException exc)
            {
                //Log the exception   
                DataBase.ActivityLog(exc, "Notificación de la App");
                //Throw the original exception    
                throw exc;
            }
            catch (System.Exception exc)
            {
                //Log the exception          
                DataBase.ActivityLog(exc, "Excepción");
                //Throw the original exception    
                throw exc;
            }
        }

        /// <summary>
        /// Turns flat property rows into nodes by grouping them on Wallet, Parent and Control. Each
        /// group becomes one Node: its Parent holds the Wallet value, its Grandpa holds the rows'
        /// Parent value, and its Properties list has one PropertyControl per row. Example: two rows
        /// with Wallet 20, Parent 10 and Control 5 become one node with Parent 20, Grandpa 10 and
        /// two properties.
        /// </summary>
        private static List<Node> GetHirarchListControls(List<OwnersObjectsControlsProperties> OwnersObjectsControlsProperties)
        {
            var TypeOwnersObjectsControlsProperties = (from d in OwnersObjectsControlsProperties
                                                       group d by new { d.Wallet, d.Parent, d.Control }
                                    into n
                                                       select new Node
                                                       {
                                                           // The key shifts one generation. A node's own id is
                                                           // the Wallet column and its link upward is the
                                                           // Parent column. That is why GetCreateList attaches
                                                           // children by matching their Grandpa to a node's
                                                           // Parent.
                                                           Parent = n.Key.Wallet,
                                                           Grandpa = n.Key.Parent,
                                                           Control = n.Key.Control,
                                                           Properties = n.ToList().Select(p => new PropertyControl
                                                           {
                                                               IdOwnersObjectsControlsProperties = p.IdOwnersObjectsControlsProperties,
                                                               OwnerObject = p.OwnerObject,
                                                               ControlProperty = p.ControlProperty,
                                                               Value = p.PropertyValue,
                                                               Name = p.PropertyName
                                                           }).ToList()
                                                       }).ToList();

            // The root level is taken from the Grandpa of a group whose Grandpa matches no other
            // group's Parent, falling back to the first group. An empty list gives an empty tree.
            if (TypeOwnersObjectsControlsProperties.Count == 0)
                return new List<Node>();
            // Example: nodes A (Parent 10, Grandpa 1), B (Parent 20, Grandpa 10) and C (Parent 30,
            // Grandpa 10). B and C are passed over because 10 is A's Parent. A is picked because
            // no node has Parent 1, so the tree is built from Grandpa value 1.
            var root = TypeOwnersObjectsControlsProperties.FirstOrDefault(r => !TypeOwnersObjectsControlsProperties.Any(p => p.Parent == r.Grandpa))
                       ?? TypeOwnersObjectsControlsProperties.First();
            // Only nodes under the chosen root's Grandpa value are returned. Groups whose chain
            // never reaches that value, such as a second unrelated root, are left out of the
            // result.
            return GetCreateList(root.Grandpa, TypeOwnersObjectsControlsProperties);
        }

        /// <summary>
        /// Builds one level recursively. It selects the nodes whose Grandpa equals the given value
        /// and, for each one, builds a new Node from it and from the list returned by calling
        /// itself with that node's Parent. In the example, the call with 1 yields A, the call with
        /// 10 yields B and C, and the calls with 20 and 30 return empty lists, ending the
        /// recursion. Groups with equal Wallet and Parent but different Control share a Parent
        /// value, so each of them gets the same child list.
        /// </summary>
        private static List<Node> GetCreateList(int grandpa, IList<Node> list)
        {
            //busco un padre principal
            return list.Where(item => item.Grandpa == grandpa)
                       .Select(item => new Node(item, GetCreateList(item.Parent, list)))
                       .ToList();
        }
        #endregion

        #region SelectInstitutionIdByProduct
        /// <summary>
        /// Consulta el InstitutionId segun el proveedor de servicio
        /// </summary>
        /// <param name="serviceProviderId">Id del proveedor de servicio</param>
        /// <returns>Authorizer</returns>
        public Authorizer SelectInstitutionIdByServicesProvider(int serviceProviderId)
        {
            try
            {
                // The service provider id selects the record. As in SelectAuthorizerByProduct, a
                // missing record is tolerated through data?.
                var data = GetInstitutionIdByServicesProvider(serviceProviderId);
                // Only InstitutionId is filled, and Name keeps its default. A missing record
                // leaves InstitutionId null while the Authorizer object itself is still returned.
                Authorizer table = new Authorizer()
                {
                    InstitutionId = data?.AuthorizerInstitutionId
                };

                //Log's
                DataBase.ActivityLog(table, $"Autorizador segun el proveedor de servicio. (Id Proveedor del Servicio {serviceProviderId})");
                return table;
            }
            catch (AppNotificationException exc)
            {
                //Log the exception   
                DataBase.ActivityLog(exc, "Notificación de la App");
                //Throw the original exception    
                throw exc;
            }
            catch (System.Exception exc)
            {
                //Log the exception          
                DataBase.ActivityLog(exc, "Excepción");
                //Throw the original exception    
                throw exc;
            }
        }
        #endregion

        #endregion

        #region Sync

        /// <summary>
        /// Sincornización de los datos a las tablas receptoras
        /// </summary>
        /// <param name="dataFormatToSynchronized">Formato en que se reciben los datos</param>
        /// <param name="dataToSync">Datos a Sincronizar</param>
        /// <param name="fullSynchronization">Indica si la sincronización es completa</param>
        /// <returns>True/False</returns>
        public bool SynchronizationTables(DataBase.DataFormatToSynchronized dataFormatToSynchronized, string dataToSync, bool fullSynchronization = false)

        {
            // Declared outside the try block so it can be returned after the catch blocks. Any
            // path that reaches the return has passed the assignment inside try, because both
            // catch blocks rethrow.
            bool result;
            try
            {
                // Starts as false, so success depends only on what the JSON merge returns.
                result = false;

                // The first progress update is sent before any validation, at 0.2 with both flags
                // false whatever fullSynchronization says. The null-conditional Invoke skips it
                // when no handler is attached, and null is passed as the sender.
                DataBase.Event_NotifySyncStatus?.Invoke(null, new SyncProgressEventArgs
                {
                    SynchronizationCompleted = false,
                    FullSynchronization = false,
                    Progress = 0.2
                });


                // An empty string is rejected the same way as null. Because this check comes after
                // the 0.2 update, listeners can see progress start for a request that then fails.
                if (string.IsNullOrEmpty(dataToSync))
                {
                    // Source and Observations describe the failure for whoever catches the
                    // exception. This method does not log it itself.
                    throw new AppNotificationException("Object null prototype dataToSync")
                    {
                        Source = "Management() => SynchronizationTables(); ",
                        Observations = "La propiedad, dataToSync, que define los datos a sincronizar, es nula"
                    };
                }

                // Json is the only format handled. Any other DataFormatToSynchronized value
                // reaches NotImplementedException, and fullSynchronization is used only by the
                // JSON merge.
                if (dataFormatToSynchronized == DataBase.DataFormatToSynchronized.Json)
                {
                    // SyncLocalData does the merge into the local tables from the string and the
                    // full-sync flag, and its boolean becomes the method's result.
                    result = MergeDataJSON.SyncLocalData(dataToSync, fullSynchronization);
                }
                else
                {
                    throw new System.NotImplementedException();
                }

                // The closing update is sent only when no exception occurred. Progress is 1 on
                // success and 0 on failure, and SynchronizationCompleted and FullSynchronization
                // both carry the merge result. Example: a false merge sends Progress 0 with both
                // flags false.
                DataBase.Event_NotifySyncStatus?.Invoke(null, new SyncProgressEventArgs
                {
                    SynchronizationCompleted = result,
                    FullSynchronization = result,
                    Progress = result ? 1 : 0
                });
            }
            catch (AppNotificationException Ex)
            {               
                // Unlike the select methods, nothing is logged here before rethrowing. The closing
                // progress event is not sent, so the last update listeners saw is the 0.2 one.
                throw Ex;
            }
            catch (System.Exception Ex)
            {               
                // Same as the clause above: no logging, and no final progress event before the
                // exception leaves the method.
                throw Ex;
            }

            // Reached only when the try block completes, so it returns the merge outcome. A false
            // from SyncLocalData comes back as false rather than as an exception.
            return result;
        }

        #endregion        
    }
}
