using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.CodeDom.Compiler;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;


namespace BilleteraMovil.Views.Home
{
    /// <summary>
    /// Clase ModelPopUp
    /// </summary>       
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModelPopUp : PopupPage
    {
        /// <summary>
        /// Constructor de clase con parametro
        /// </summary>
        /// <param name="SectionSelected"></param>
        public ModelPopUp(Models.BindingObject.Sections SectionSelected)
        {
            /// inicializando objetos
            InitializeComponent();
            /// cargando modelo
            BindingContext = new ViewModels.Home.ModelPopUpViewModel(SectionSelected);
        }

        /// <summary>
        /// Metodo para cerrar modal
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SwipeGestureRecognizer_Swiped(object sender, SwipedEventArgs e)
        {
            // PopAsync is not awaited, so this try only catches exceptions thrown before the task
            // is returned, and they are discarded. The swipe is attached to the whole outer
            // layout, including the transparent 280-unit top margin, so a downward swipe anywhere
            // on the page closes the popup.
            try
            {
                /// cerrando modal
                PopupNavigation.Instance.PopAsync();
            }
            catch (System.Exception)
            {

            }
        }

    }
}
