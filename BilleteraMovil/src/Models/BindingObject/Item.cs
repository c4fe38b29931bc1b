namespace BilleteraMovil.Models.BindingObject
{
    /// <summary>
    /// Opción del home o de una sección.
    /// </summary>
    public class Item
    {
        /// <summary>
        /// Origen de la imagen de la opción guardado en la base de datos.
        /// </summary>
        public enum TypeImageInBD
        {
            MaterialDesing
        }

        public int Id { get; set; }
        public int Order { get; set; }
        public int SelectedItemId { get; set; }
        public int IconSize { get; set; }
        public string NavigationView { get; set; }
        public string ImageSource { get; set; }
        public string SelectedItemType { get; set; }
        public string IconColor { get; set; }
        public string LabelColor { get; set; }
        public string LabelSize { get; set; }
        public string Name { get; set; }
        public string NameShow { get; set; }
        public string SurveyNavigationView { get; set; }
        public TypeImageInBD TypeImageSource { get; set; }
        public bool IsVisible { get; set; }
        public bool IsVisibleSeeMoreOptions { get; set; }
    }
}
