/*
 * Declares status bar control: hide, show, make translucent, or recolor by string.
 */
namespace BilleteraMovil.Helpers.Interfaces
{
    public interface IEventStatusBar
    {
        void HideStatusBar();
        void ShowStatusBar();
        void Translucent();
        void ChangeColor(string color);
    }
}
