/*
 * Shows a help popup that slides the img1 image left and right to demonstrate a swipe, and closes
 * it when its button is tapped. Closing also marks the device as no longer new in the cache.
 */
using BilleteraMovil.Helpers.Utilities.Cache;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;



namespace BilleteraMovil.Views.HelpPopup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class PopUpHelpSwipeLeftOrRight : PopupPage
    {
        

        public PopUpHelpSwipeLeftOrRight()
        {
            
            // Must run first, because img1 is created from the XAML here.
            InitializeComponent();
            // Each ContinueWith starts the next 3000 ms move once the previous one ends. That
            // gives seven moves, about 21 seconds in all, ending back at x = 0. The constructor
            // does not wait for them.
            img1.TranslateTo(150, 0, 3000, Easing.BounceIn).ContinueWith(async responseTask1 =>
            {
                await img1.TranslateTo(-150, 0, 3000, Easing.BounceIn).ContinueWith(async responseTask2 =>
                {
                    await img1.TranslateTo(150, 0, 3000, Easing.BounceIn).ContinueWith(async responseTask3 =>
                    {
                        await img1.TranslateTo(-150, 0, 3000, Easing.BounceIn).ContinueWith(async responseTask4 =>
                        {
                            await img1.TranslateTo(150, 0, 3000, Easing.BounceIn).ContinueWith(async responseTask5 =>
                            {
                                await img1.TranslateTo(-150, 0, 3000, Easing.BounceIn).ContinueWith(async responseTask6 =>
                                {
                                    await img1.TranslateTo(0, 0, 3000, Easing.BounceIn);
                                });
                            });
                        });
                    });
                });
            });


        }

       

  

     
        private async void Button_Clicked(object sender, EventArgs e)
        {
            // Guard so PopAsync is only called when a popup is open.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
               await PopupNavigation.Instance.PopAsync();
            }
            // Cleared even when nothing was popped.
            CachedData.New_Device = false;
        }
    }
}
