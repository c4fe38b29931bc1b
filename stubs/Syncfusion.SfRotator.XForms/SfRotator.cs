// Stand-in for Syncfusion.SfRotator.XForms.SfRotator: shows one item of ItemsSource at a time
// through ItemTemplate, with a row of dots for the items below it. It moves to the next or the
// previous item on a swipe (EnableSwiping) and every NavigationDelay milliseconds
// (EnableAutoPlay), going round from the last item to the first when EnableLooping is set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfRotator.XForms
{
    public enum DotPlacement { Default, OutSide }

    /// <summary>
    /// This stub offers only Dots; Syncfusion's NavigationStripMode also has Thumbnail.
    /// </summary>
    public enum NavigationStripMode { Dots }

    /// <summary>
    /// Only Bottom exists here; Syncfusion can also place the strip at Top, Left or Right.
    /// </summary>
    public enum NavigationStripPosition { Bottom }

    /// <summary>
    /// Only Horizontal exists here, and the constructor listens for left and right swipes whatever
    /// this holds; Syncfusion also has Vertical.
    /// </summary>
    public enum NavigationDirection { Horizontal }

    public class SfRotator : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfRotator), null, propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfRotator), null, propertyChanged: OnShownChanged);

        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfRotator), 0, BindingMode.TwoWay, propertyChanged: OnShownChanged);

        public static readonly BindableProperty EnableSwipingProperty =
            BindableProperty.Create(nameof(EnableSwiping), typeof(bool), typeof(SfRotator), true);

        public static readonly BindableProperty EnableAutoPlayProperty =
            BindableProperty.Create(nameof(EnableAutoPlay), typeof(bool), typeof(SfRotator), false, propertyChanged: OnAutoPlayChanged);

        public static readonly BindableProperty EnableLoopingProperty =
            BindableProperty.Create(nameof(EnableLooping), typeof(bool), typeof(SfRotator), false);

        public static readonly BindableProperty NavigationDelayProperty =
            BindableProperty.Create(nameof(NavigationDelay), typeof(int), typeof(SfRotator), 2000, propertyChanged: OnAutoPlayChanged);

        public static readonly BindableProperty SelectedDotColorProperty =
            BindableProperty.Create(nameof(SelectedDotColor), typeof(Color), typeof(SfRotator), Color.Gray, propertyChanged: OnShownChanged);

        public static readonly BindableProperty UnselectedDotColorProperty =
            BindableProperty.Create(nameof(UnselectedDotColor), typeof(Color), typeof(SfRotator), Color.LightGray, propertyChanged: OnShownChanged);

        /// <summary>
        /// DotsBorderColor, DotPlacement, NavigationStripMode, NavigationStripPosition and
        /// NavigationDirection are only stored in this stub. Show draws plain, borderless dots
        /// below the item whatever they hold, unlike Syncfusion, where these properties change the
        /// strip's look and position.
        /// </summary>
        public static readonly BindableProperty DotsBorderColorProperty =
            BindableProperty.Create(nameof(DotsBorderColor), typeof(Color), typeof(SfRotator), Color.Default);

        public static readonly BindableProperty DotPlacementProperty =
            BindableProperty.Create(nameof(DotPlacement), typeof(DotPlacement), typeof(SfRotator), DotPlacement.Default);

        public static readonly BindableProperty NavigationStripModeProperty =
            BindableProperty.Create(nameof(NavigationStripMode), typeof(NavigationStripMode), typeof(SfRotator), NavigationStripMode.Dots);

        public static readonly BindableProperty NavigationStripPositionProperty =
            BindableProperty.Create(nameof(NavigationStripPosition), typeof(NavigationStripPosition), typeof(SfRotator), NavigationStripPosition.Bottom);

        public static readonly BindableProperty NavigationDirectionProperty =
            BindableProperty.Create(nameof(NavigationDirection), typeof(NavigationDirection), typeof(SfRotator), NavigationDirection.Horizontal);

        readonly ContentView itemHolder = new ContentView();
        readonly StackLayout dots = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };
        INotifyCollectionChanged observedItems;
        int autoPlayRun;

        public SfRotator()
        {
            Content = new StackLayout { Children = { itemHolder, dots } };
            foreach (var direction in new[] { SwipeDirection.Left, SwipeDirection.Right })
            {
                var swipe = new SwipeGestureRecognizer { Direction = direction };
                swipe.Swiped += (sender, e) =>
                {
                    if (EnableSwiping)
                        Move(e.Direction == SwipeDirection.Left ? 1 : -1);
                };
                GestureRecognizers.Add(swipe);
            }
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public bool EnableSwiping
        {
            get => (bool)GetValue(EnableSwipingProperty);
            set => SetValue(EnableSwipingProperty, value);
        }

        public bool EnableAutoPlay
        {
            get => (bool)GetValue(EnableAutoPlayProperty);
            set => SetValue(EnableAutoPlayProperty, value);
        }

        public bool EnableLooping
        {
            get => (bool)GetValue(EnableLoopingProperty);
            set => SetValue(EnableLoopingProperty, value);
        }

        /// <summary>Milliseconds each item stays shown while EnableAutoPlay is set.</summary>
        public int NavigationDelay
        {
            get => (int)GetValue(NavigationDelayProperty);
            set => SetValue(NavigationDelayProperty, value);
        }

        public Color SelectedDotColor
        {
            get => (Color)GetValue(SelectedDotColorProperty);
            set => SetValue(SelectedDotColorProperty, value);
        }

        public Color UnselectedDotColor
        {
            get => (Color)GetValue(UnselectedDotColorProperty);
            set => SetValue(UnselectedDotColorProperty, value);
        }

        public Color DotsBorderColor
        {
            get => (Color)GetValue(DotsBorderColorProperty);
            set => SetValue(DotsBorderColorProperty, value);
        }

        public DotPlacement DotPlacement
        {
            get => (DotPlacement)GetValue(DotPlacementProperty);
            set => SetValue(DotPlacementProperty, value);
        }

        public NavigationStripMode NavigationStripMode
        {
            get => (NavigationStripMode)GetValue(NavigationStripModeProperty);
            set => SetValue(NavigationStripModeProperty, value);
        }

        public NavigationStripPosition NavigationStripPosition
        {
            get => (NavigationStripPosition)GetValue(NavigationStripPositionProperty);
            set => SetValue(NavigationStripPositionProperty, value);
        }

        public NavigationDirection NavigationDirection
        {
            get => (NavigationDirection)GetValue(NavigationDirectionProperty);
            set => SetValue(NavigationDirectionProperty, value);
        }

        List<object> Items => ItemsSource?.Cast<object>().ToList() ?? new List<object>();

        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var rotator = (SfRotator)bindable;
            if (rotator.observedItems != null)
                rotator.observedItems.CollectionChanged -= rotator.OnItemsChanged;
            rotator.observedItems = newValue as INotifyCollectionChanged;
            if (rotator.observedItems != null)
                rotator.observedItems.CollectionChanged += rotator.OnItemsChanged;
            rotator.Show();
        }

        static void OnShownChanged(BindableObject bindable, object oldValue, object newValue) => ((SfRotator)bindable).Show();

        static void OnAutoPlayChanged(BindableObject bindable, object oldValue, object newValue) => ((SfRotator)bindable).StartAutoPlay();

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Show();

        void Move(int step)
        {
            var count = Items.Count;
            if (count == 0)
                return;
            var next = SelectedIndex + step;
            if (next < 0 || next >= count)
            {
                if (!EnableLooping)
                    return;
                next = (next + count) % count;
            }
            SelectedIndex = next;
        }

        /// <summary>Shows the selected item through the template and colours its dot.</summary>
        void Show()
        {
            var items = Items;
            var index = SelectedIndex;
            object item = index >= 0 && index < items.Count ? items[index] : null;
            View view = null;
            if (item != null && ItemTemplate != null)
            {
                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                view = template.CreateContent() as View;
                if (view != null)
                    view.BindingContext = item;
            }
            itemHolder.Content = view;

            dots.Children.Clear();
            for (int i = 0; i < items.Count; i++)
                dots.Children.Add(new BoxView { WidthRequest = 8, HeightRequest = 8, CornerRadius = 4, Color = i == index ? SelectedDotColor : UnselectedDotColor });
        }

        void StartAutoPlay()
        {
            var run = ++autoPlayRun;
            if (!EnableAutoPlay || NavigationDelay <= 0)
                return;
            Device.StartTimer(TimeSpan.FromMilliseconds(NavigationDelay), () =>
            {
                if (run != autoPlayRun || !EnableAutoPlay)
                    return false;
                Move(1);
                return true;
            });
        }
    }
}
