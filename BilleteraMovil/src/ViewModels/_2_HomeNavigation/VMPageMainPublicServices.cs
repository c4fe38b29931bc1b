/*
 * Builds the option list for the public services page. It holds one item, id 3, labelled "Pago de
 * servicios", with an icon loaded from an embedded resource.
 */
using BilleteraMovil.Resources.Img;
using Telnotor.AppMovil.CoreWallet.Models.PopUp;
using System.Collections.ObjectModel;
using System.Reflection;
using Xamarin.Forms;

namespace BilleteraMovil.ViewModels._2_HomeNavigation
{
    public class VMPageMainPublicServices : NotifyChangeInProperty
    {
        #region Atributos
        private ObservableCollection<ItemIconDescription> _listPublicServicesOptions;
        #endregion

        #region Propiedades
        /// <summary>
        /// Lista de items que contiene la información de las opciones de los servicios públicos
        /// </summary>
        public ObservableCollection<ItemIconDescription> ListPublicServicesOptions
        {
            get { return _listPublicServicesOptions; }
            set { _listPublicServicesOptions = value; OnPropertyChanged(nameof(ListPublicServicesOptions)); }
        }
        #endregion

        #region Constructor
        public VMPageMainPublicServices()
        {
            // The icon is resolved from the assembly that defines ImageResources, so the resource
            // name must match a file embedded in that assembly.
            ListPublicServicesOptions = new ObservableCollection<ItemIconDescription>()
            {
                new ItemIconDescription(){IdElement=3, DescriptionElement="Pago de servicios", ImgElement= ImageSource.FromResource("BilleteraMovil.Resources.Img.ic_action_pay_services.png", typeof(ImageResources).GetTypeInfo().Assembly)}
            };
        }
        #endregion
    }
}
