namespace BilleteraMovil.ViewModels
{
    /// <summary>
    /// Base de los modelos de vista que notifican sus cambios a la vista.
    /// </summary>
    public class NotifyChangeInProperty : ExtendedBindableObject
    {
    }
}
