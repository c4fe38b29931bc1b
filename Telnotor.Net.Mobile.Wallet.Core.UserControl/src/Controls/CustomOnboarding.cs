/*
 * Builds an onboarding view: a Syncfusion SfRotator of images stacked above a ProgressBar. The
 * constructor binds each child property to one of this control's bindable properties (Binding with
 * source: this), so a value set on the control, in XAML or code, flows to the child that uses it.
 * ValueProgress is the exception: it has no binding and its change callback writes the bar's
 * Progress directly. Each rotator item becomes an Image whose source comes from the item and whose
 * aspect comes from the control.
 */
using System.Collections.ObjectModel;
using Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls;
using Syncfusion.SfRotator.XForms;
using Xamarin.Forms;

namespace Telnotor.Net.Mobile.Wallet.Core.UserControl.Controls
{
    /// <summary>
    /// Onboarding of the app's start: a rotator of the onboarding images, with a progress bar
    /// below it that shows ValueProgress (0 to 100).
    /// </summary>
    public class CustomOnboarding : ContentView
    {
        /// <summary>
        /// AspectFill by default, so each image fills the rotator and is cropped rather than
        /// letterboxed.
        /// </summary>
        public static readonly BindableProperty AspectImageProperty = BindableProperty.Create(nameof(AspectImage), typeof(Aspect), typeof(CustomOnboarding), Aspect.AspectFill);
        public static readonly BindableProperty CarouselViewsProperty = BindableProperty.Create(nameof(CarouselViews), typeof(ObservableCollection<Onboarding>), typeof(CustomOnboarding), null);
        public static readonly BindableProperty ColorProgressProperty = BindableProperty.Create(nameof(ColorProgress), typeof(Color), typeof(CustomOnboarding), Color.Default);
        public static readonly BindableProperty TrackColorProgressProperty = BindableProperty.Create(nameof(TrackColorProgress), typeof(Color), typeof(CustomOnboarding), Color.Default);
        public static readonly BindableProperty EnableAutoRotateProperty = BindableProperty.Create(nameof(EnableAutoRotate), typeof(bool), typeof(CustomOnboarding), false);
        public static readonly BindableProperty EnableTapRotateProperty = BindableProperty.Create(nameof(EnableTapRotate), typeof(bool), typeof(CustomOnboarding), true);
        public static readonly BindableProperty EnableLoopingRotateProperty = BindableProperty.Create(nameof(EnableLoopingRotate), typeof(bool), typeof(CustomOnboarding), false);
        public static readonly BindableProperty VisibleProgressProperty = BindableProperty.Create(nameof(VisibleProgress), typeof(bool), typeof(CustomOnboarding), true);
        /// <summary>
        /// -1 is the Xamarin.Forms value for "no height request", so by default the bar keeps its
        /// natural height.
        /// </summary>
        public static readonly BindableProperty HeightProgressProperty = BindableProperty.Create(nameof(HeightProgress), typeof(double), typeof(CustomOnboarding), -1d);
        /// <summary>
        /// Milliseconds each image stays shown while EnableAutoRotate is set.
        /// </summary>
        public static readonly BindableProperty IndicatorRotationDelayProperty = BindableProperty.Create(nameof(IndicatorRotationDelay), typeof(int), typeof(CustomOnboarding), 2000);
        /// <summary>
        /// The callback runs only when the value changes, and it divides by 100d, not 100, so 45
        /// gives 0.45 instead of 0. The Forms ProgressBar clamps Progress to 0..1, so 150 shows a
        /// full bar and -5 an empty one. The 0 default matches the bar's own 0, so no first call is
        /// needed.
        /// </summary>
        public static readonly BindableProperty ValueProgressProperty = BindableProperty.Create(nameof(ValueProgress), typeof(int), typeof(CustomOnboarding), 0,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomOnboarding)bindable).progress.Progress = (int)newValue / 100d);

        public Aspect AspectImage { get => (Aspect)GetValue(AspectImageProperty); set => SetValue(AspectImageProperty, value); }
        public ObservableCollection<Onboarding> CarouselViews { get => (ObservableCollection<Onboarding>)GetValue(CarouselViewsProperty); set => SetValue(CarouselViewsProperty, value); }
        public Color ColorProgress { get => (Color)GetValue(ColorProgressProperty); set => SetValue(ColorProgressProperty, value); }
        public Color TrackColorProgress { get => (Color)GetValue(TrackColorProgressProperty); set => SetValue(TrackColorProgressProperty, value); }
        public bool EnableAutoRotate { get => (bool)GetValue(EnableAutoRotateProperty); set => SetValue(EnableAutoRotateProperty, value); }
        public bool EnableTapRotate { get => (bool)GetValue(EnableTapRotateProperty); set => SetValue(EnableTapRotateProperty, value); }
        public bool EnableLoopingRotate { get => (bool)GetValue(EnableLoopingRotateProperty); set => SetValue(EnableLoopingRotateProperty, value); }
        public bool VisibleProgress { get => (bool)GetValue(VisibleProgressProperty); set => SetValue(VisibleProgressProperty, value); }
        public double HeightProgress { get => (double)GetValue(HeightProgressProperty); set => SetValue(HeightProgressProperty, value); }
        public int IndicatorRotationDelay { get => (int)GetValue(IndicatorRotationDelayProperty); set => SetValue(IndicatorRotationDelayProperty, value); }
        public int ValueProgress { get => (int)GetValue(ValueProgressProperty); set => SetValue(ValueProgressProperty, value); }

        /// <summary>
        /// Held in a field because the ValueProgress callback must reach it after construction; the
        /// rotator needs no field because only its bindings touch it.
        /// </summary>
        private readonly ProgressBar progress = new ProgressBar();

        public CustomOnboarding()
        {
            // FillAndExpand lets the rotator take all the StackLayout height the progress bar
            // leaves free.
            var rotator = new SfRotator
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = new DataTemplate(() =>
                {
                    var image = new Image();
                    // This binding has no source, so "ImageDescription" is read from each item's
                    // binding context, which is its element of CarouselViews.
                    image.SetBinding(Image.SourceProperty, "ImageDescription");
                    // This binding's source is the control, not the item, so every image shares
                    // one aspect and all of them follow a change to AspectImage.
                    image.SetBinding(Image.AspectProperty, new Binding(nameof(AspectImage), source: this));
                    return image;
                })
            };
            rotator.SetBinding(SfRotator.ItemsSourceProperty, new Binding(nameof(CarouselViews), source: this));
            rotator.SetBinding(SfRotator.EnableAutoPlayProperty, new Binding(nameof(EnableAutoRotate), source: this));
            // The EnableTapRotate value turns swiping between images on or off.
            rotator.SetBinding(SfRotator.EnableSwipingProperty, new Binding(nameof(EnableTapRotate), source: this));
            rotator.SetBinding(SfRotator.EnableLoopingProperty, new Binding(nameof(EnableLoopingRotate), source: this));
            // The rotator's delay between images is taken from IndicatorRotationDelay.
            rotator.SetBinding(SfRotator.NavigationDelayProperty, new Binding(nameof(IndicatorRotationDelay), source: this));

            progress.SetBinding(ProgressBar.ProgressColorProperty, new Binding(nameof(ColorProgress), source: this));
            // TrackColorProgress fills the bar's background, which is the part the progress has
            // not yet covered.
            progress.SetBinding(BackgroundColorProperty, new Binding(nameof(TrackColorProgress), source: this));
            progress.SetBinding(HeightRequestProperty, new Binding(nameof(HeightProgress), source: this));
            // A hidden bar takes no room in the StackLayout, so the rotator grows into its space.
            progress.SetBinding(IsVisibleProperty, new Binding(nameof(VisibleProgress), source: this));

            // Children are added in order, so the rotator sits above the bar.
            Content = new StackLayout { Children = { rotator, progress } };
        }
    }
}
