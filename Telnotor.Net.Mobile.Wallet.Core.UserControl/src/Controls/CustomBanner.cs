/*
 * Shows a list of banners in a Syncfusion rotator, each drawn by an item template built in code
 * that stacks four layouts and shows one of them according to the banner's type. Setting
 * BannerItems, SelectItemCommand or OnClickButtonBannerCommand runs OnBannerItemsChanged. That
 * handler wraps every banner in a new ItemBannerDataViewModel carrying the control's two commands
 * and hands the list to the rotator as ItemsSource. The template binds text, images and commands
 * to that view model, while fonts, colors, margin and corner radius are bound straight to this
 * control's own properties. Taps on an item and clicks on its button therefore run the commands
 * set on the control, with the item's view model as parameter.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators;
using Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls;
using Telnotor.Net.Mobile.Wallet.Core.UserControl.LocalResources.Entities;
using FFImageLoading.Forms;
using Syncfusion.SfRotator.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;

namespace Telnotor.Net.Mobile.Wallet.Core.UserControl.Controls
{
    public partial class CustomBanner
    {
        /// <summary>
        /// Resource key of the converter that drives each layout grid's visibility.
        /// GetTypeBannerToIsVisibleConverter looks it up in this control's Resources first and in
        /// the application's resources second.
        /// </summary>
        private const string TypeBannerToIsVisibleConverterKey = "TypeBannerToIsVisibleConverter";

        /// <summary>
        /// Tap rotation is on by default, while auto and looping rotation start off.
        /// </summary>
        public static readonly BindableProperty EnableTapRotateProperty = BindableProperty.Create(nameof(EnableTapRotate), typeof(bool), typeof(CustomBanner), true);
        public static readonly BindableProperty EnableAutoRotateProperty = BindableProperty.Create(nameof(EnableAutoRotate), typeof(bool), typeof(CustomBanner), false);
        public static readonly BindableProperty EnableLoopingRotateProperty = BindableProperty.Create(nameof(EnableLoopingRotate), typeof(bool), typeof(CustomBanner), false);
        public static readonly BindableProperty ItemIndicatorColorProperty = BindableProperty.Create(nameof(ItemIndicatorColor), typeof(Color), typeof(CustomBanner), Color.LightGray);
        public static readonly BindableProperty ItemIndicatorBorderColorProperty = BindableProperty.Create(nameof(ItemIndicatorBorderColor), typeof(Color), typeof(CustomBanner), Color.Default);
        public static readonly BindableProperty ItemSelectedIndicatorColorProperty = BindableProperty.Create(nameof(ItemSelectedIndicatorColor), typeof(Color), typeof(CustomBanner), Color.Gray);
        /// <summary>
        /// Milliseconds each banner stays shown while EnableAutoRotate is set.
        /// </summary>
        public static readonly BindableProperty IndicatorRotationDelayProperty = BindableProperty.Create(nameof(IndicatorRotationDelay), typeof(int), typeof(CustomBanner), 2000);
        public static readonly BindableProperty IndicatorPositionProperty = BindableProperty.Create(nameof(IndicatorPosition), typeof(NavigationStripPosition), typeof(CustomBanner), NavigationStripPosition.Bottom);
        public static readonly BindableProperty ItemsNavigationDirectionProperty = BindableProperty.Create(nameof(ItemsNavigationDirection), typeof(NavigationDirection), typeof(CustomBanner), NavigationDirection.Horizontal);
        /// <summary>
        /// The three font sizes default to 14. Like the colors, margin and corner radius below,
        /// they reach the item views through bindings whose source is this control, so changing one
        /// restyles every shown item without rebuilding ItemsSource.
        /// </summary>
        public static readonly BindableProperty FontSizeTitleProperty = BindableProperty.Create(nameof(FontSizeTitle), typeof(double), typeof(CustomBanner), 14d);
        public static readonly BindableProperty FontSizeDescriptionProperty = BindableProperty.Create(nameof(FontSizeDescription), typeof(double), typeof(CustomBanner), 14d);
        public static readonly BindableProperty FontSizeButtonProperty = BindableProperty.Create(nameof(FontSizeButton), typeof(double), typeof(CustomBanner), 14d);
        public static readonly BindableProperty TitleTextColorProperty = BindableProperty.Create(nameof(TitleTextColor), typeof(Color), typeof(CustomBanner), Color.Default);
        public static readonly BindableProperty DescriptionTextColorProperty = BindableProperty.Create(nameof(DescriptionTextColor), typeof(Color), typeof(CustomBanner), Color.Default);
        public static readonly BindableProperty ButtonTextColorProperty = BindableProperty.Create(nameof(ButtonTextColor), typeof(Color), typeof(CustomBanner), Color.Default);
        public static readonly BindableProperty ButtonBorderColorProperty = BindableProperty.Create(nameof(ButtonBorderColor), typeof(Color), typeof(CustomBanner), Color.Default);
        public static readonly BindableProperty ButtonBackgroundColorProperty = BindableProperty.Create(nameof(ButtonBackgroundColor), typeof(Color), typeof(CustomBanner), Color.Default);
        /// <summary>
        /// Both default to zero on every side and corner.
        /// </summary>
        public static readonly BindableProperty ButtonMarginProperty = BindableProperty.Create(nameof(ButtonMargin), typeof(Thickness), typeof(CustomBanner), default(Thickness));
        public static readonly BindableProperty ButtonCornerRadiusProperty = BindableProperty.Create(nameof(ButtonCornerRadius), typeof(CornerRadius), typeof(CustomBanner), default(CornerRadius));
        /// <summary>
        /// The three below are copied onto the items, so each change rebuilds them.
        /// </summary>
        public static readonly BindableProperty SelectItemCommandProperty = BindableProperty.Create(nameof(SelectItemCommand), typeof(ICommand), typeof(CustomBanner), null, propertyChanged: OnBannerItemsChanged);
        public static readonly BindableProperty OnClickButtonBannerCommandProperty = BindableProperty.Create(nameof(OnClickButtonBannerCommand), typeof(ICommand), typeof(CustomBanner), null, propertyChanged: OnBannerItemsChanged);
        /// <summary>
        /// Only assigning a new value runs OnBannerItemsChanged. The handler does not subscribe to
        /// the collection's own change events, so the contents are read once per assignment.
        /// </summary>
        public static readonly BindableProperty BannerItemsProperty = BindableProperty.Create(nameof(BannerItems), typeof(ObservableCollection<Banner>), typeof(CustomBanner), null, propertyChanged: OnBannerItemsChanged);

        public bool EnableTapRotate { get => (bool)GetValue(EnableTapRotateProperty); set => SetValue(EnableTapRotateProperty, value); }
        public bool EnableAutoRotate { get => (bool)GetValue(EnableAutoRotateProperty); set => SetValue(EnableAutoRotateProperty, value); }
        public bool EnableLoopingRotate { get => (bool)GetValue(EnableLoopingRotateProperty); set => SetValue(EnableLoopingRotateProperty, value); }
        public Color ItemIndicatorColor { get => (Color)GetValue(ItemIndicatorColorProperty); set => SetValue(ItemIndicatorColorProperty, value); }
        public Color ItemIndicatorBorderColor { get => (Color)GetValue(ItemIndicatorBorderColorProperty); set => SetValue(ItemIndicatorBorderColorProperty, value); }
        public Color ItemSelectedIndicatorColor { get => (Color)GetValue(ItemSelectedIndicatorColorProperty); set => SetValue(ItemSelectedIndicatorColorProperty, value); }
        public int IndicatorRotationDelay { get => (int)GetValue(IndicatorRotationDelayProperty); set => SetValue(IndicatorRotationDelayProperty, value); }
        public NavigationStripPosition IndicatorPosition { get => (NavigationStripPosition)GetValue(IndicatorPositionProperty); set => SetValue(IndicatorPositionProperty, value); }
        public NavigationDirection ItemsNavigationDirection { get => (NavigationDirection)GetValue(ItemsNavigationDirectionProperty); set => SetValue(ItemsNavigationDirectionProperty, value); }
        public double FontSizeTitle { get => (double)GetValue(FontSizeTitleProperty); set => SetValue(FontSizeTitleProperty, value); }
        public double FontSizeDescription { get => (double)GetValue(FontSizeDescriptionProperty); set => SetValue(FontSizeDescriptionProperty, value); }
        public double FontSizeButton { get => (double)GetValue(FontSizeButtonProperty); set => SetValue(FontSizeButtonProperty, value); }
        public Color TitleTextColor { get => (Color)GetValue(TitleTextColorProperty); set => SetValue(TitleTextColorProperty, value); }
        public Color DescriptionTextColor { get => (Color)GetValue(DescriptionTextColorProperty); set => SetValue(DescriptionTextColorProperty, value); }
        public Color ButtonTextColor { get => (Color)GetValue(ButtonTextColorProperty); set => SetValue(ButtonTextColorProperty, value); }
        public Color ButtonBorderColor { get => (Color)GetValue(ButtonBorderColorProperty); set => SetValue(ButtonBorderColorProperty, value); }
        public Color ButtonBackgroundColor { get => (Color)GetValue(ButtonBackgroundColorProperty); set => SetValue(ButtonBackgroundColorProperty, value); }
        public Thickness ButtonMargin { get => (Thickness)GetValue(ButtonMarginProperty); set => SetValue(ButtonMarginProperty, value); }
        public CornerRadius ButtonCornerRadius { get => (CornerRadius)GetValue(ButtonCornerRadiusProperty); set => SetValue(ButtonCornerRadiusProperty, value); }
        public ICommand SelectItemCommand { get => (ICommand)GetValue(SelectItemCommandProperty); set => SetValue(SelectItemCommandProperty, value); }
        public ICommand OnClickButtonBannerCommand { get => (ICommand)GetValue(OnClickButtonBannerCommandProperty); set => SetValue(OnClickButtonBannerCommandProperty, value); }
        public ObservableCollection<Banner> BannerItems { get => (ObservableCollection<Banner>)GetValue(BannerItemsProperty); set => SetValue(BannerItemsProperty, value); }

        private CustomBanner @this;
        /// <summary>
        /// The rotator whose ItemsSource OnBannerItemsChanged replaces. The handler dereferences
        /// it, so it has to refer to the rotator before any of the three item-related properties
        /// changes.
        /// </summary>
        private global::Syncfusion.SfRotator.XForms.SfRotator SfRotator;

        public CustomBanner()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the rotator with a copy of each banner that carries this control's commands, so
        /// the item template's SelectItemCommand and OnClickButtonCommand bindings reach the owner.
        /// </summary>
        private static void OnBannerItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // oldValue and newValue are ignored: whichever of the three properties changed, the
            // current values of all three are read, so the result is the same whichever one fired.
            var banner = (CustomBanner)bindable;
            // A null BannerItems sets ItemsSource to null. Otherwise ToList runs the projection at
            // once, so each change yields a fresh set of view models rather than a lazy query that
            // would be re-run on every enumeration.
            banner.SfRotator.ItemsSource = banner.BannerItems?.Select(item =>
            {
                // The template binds to this view model, not to the Banner, so any Banner field
                // the layouts should show has to be copied here.
                var itemViewModel = new ItemBannerDataViewModel
                {
                    Id = item.Id,
                    Title = item.Title,
                    Description = item.Description,
                    DescriptionButton = item.DescriptionButton,
                    ImageDescription = item.ImageDescription,
                    TypeItemBanner = item.TypeItemBanner,
                    NavigationView = item.NavigationView,
                    SelectedItemId = item.SelectedItemId,
                    OwnerObjectId = item.OwnerObjectId,
                    SurveyNavigationView = item.SurveyNavigationView
                };
                // When the control has no command set, the view model keeps whatever command it
                // already holds instead of being given null. Example: with SelectItemCommand set
                // and OnClickButtonBannerCommand null, each item gets the control's select command
                // and keeps its own existing OnClickButtonCommand value.
                itemViewModel.SelectItemCommand = banner.SelectItemCommand ?? itemViewModel.SelectItemCommand;
                itemViewModel.OnClickButtonCommand = banner.OnClickButtonBannerCommand ?? itemViewModel.OnClickButtonCommand;
                return itemViewModel;
            }).ToList();
        }

        /// <summary>
        /// Loader of the rotator's item template set up by InitializeComponent.
        /// </summary>
        private sealed class d
        {
            internal object[] parentValues;
            internal CustomBanner root;

            /// <summary>
            /// Each call builds a new DataTemplate from root and immediately creates its content,
            /// so every call returns a separate view tree whose control-bound properties point at
            /// root.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateItemTemplate().CreateContent();
        }

        /// <summary>
        /// The factory runs once per created item. The views are built inside it because a view can
        /// have only one parent, so items cannot share controls.
        /// </summary>
        private DataTemplate CreateItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // All four layout grids go into the same single cell and overlap; which of them
                // shows is left to each grid's IsVisible binding set in CreateTypeGrid.
                var itemGrid = new Grid();
                // The outer grid gets its own select gesture in addition to the one CreateTypeGrid
                // puts on each layout grid.
                itemGrid.GestureRecognizers.Add(CreateSelectItemGesture());
                itemGrid.Children.Add(CreateButtonImageDescriptionLayout());
                itemGrid.Children.Add(CreateImageTopLayout());
                itemGrid.Children.Add(CreateImageLeftLayout());
                itemGrid.Children.Add(CreateImageRightLayout());
                return itemGrid;
            });
        }

        /// <summary>
        /// Puts the image in column 0 across all rows, the title and description stacked in column
        /// 1, and the action button below them in row 2, the tallest row.
        /// </summary>
        private Grid CreateButtonImageDescriptionLayout()
        {
            var grid = CreateTypeGrid(EnumTypeItemBanner.ButtonImageDescription);
            AddRows(grid, 1, 1, 1.5);
            AddColumns(grid, 1, 1.5);

            grid.Children.Add(CreateDescriptionImage());

            var title = CreateTitleLabel();
            Grid.SetRow(title, 0);
            Grid.SetColumn(title, 1);
            grid.Children.Add(title);

            // Three lines are allowed here because row 2 holds the button. In the other layouts
            // the description spans two rows and gets five lines.
            var description = CreateDescriptionLabel(3);
            Grid.SetRow(description, 1);
            Grid.SetColumn(description, 1);
            grid.Children.Add(description);

            // CreateActionButton and CreateDescriptionImage set their own row and column, so none
            // are set here.
            grid.Children.Add(CreateActionButton());
            return grid;
        }

        private Grid CreateImageTopLayout()
        {
            // Uses the same two-column split as the button layout, but with three equal rows: the
            // title takes the top third and the description, spanning rows 1 and 2, the remaining
            // two thirds.
            var grid = CreateTypeGrid(EnumTypeItemBanner.ImageTop);
            AddRows(grid, 1, 1, 1);
            AddColumns(grid, 1, 1.5);

            grid.Children.Add(CreateDescriptionImage());

            var title = CreateTitleLabel();
            Grid.SetRow(title, 0);
            Grid.SetColumn(title, 1);
            grid.Children.Add(title);

            var description = CreateDescriptionLabel(5);
            Grid.SetRow(description, 1);
            Grid.SetRowSpan(description, 2);
            Grid.SetColumn(description, 1);
            grid.Children.Add(description);

            return grid;
        }

        private Grid CreateImageLeftLayout()
        {
            // Uses a single full-width column with the title in the top third and the five-line
            // description across the lower two thirds; no image is added.
            var grid = CreateTypeGrid(EnumTypeItemBanner.ImageLeft);
            AddRows(grid, 1, 1, 1);
            AddColumns(grid, 1);

            var title = CreateTitleLabel();
            Grid.SetRow(title, 0);
            grid.Children.Add(title);

            var description = CreateDescriptionLabel(5);
            Grid.SetRow(description, 1);
            Grid.SetRowSpan(description, 2);
            grid.Children.Add(description);

            return grid;
        }

        private Grid CreateImageRightLayout()
        {
            var grid = CreateTypeGrid(EnumTypeItemBanner.ImageRight);

            // No rows or columns are defined, so the image fills the whole grid. AspectFill scales
            // it to cover the area and crops what overflows, whereas the other layouts use
            // AspectFit to show the whole image.
            var image = new CachedImage
            {
                RetryCount = 5,
                Aspect = Aspect.AspectFill,
                DownsampleToViewSize = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            image.SetBinding(CachedImage.SourceProperty, "ImageDescription");
            grid.Children.Add(image);

            return grid;
        }

        /// <summary>
        /// Each layout grid is shown or hidden by the converter, which receives the item's
        /// TypeItemBanner as value and this grid's own type as parameter. The grid also gets a
        /// select gesture, so taps anywhere on it reach SelectItemCommand.
        /// </summary>
        private Grid CreateTypeGrid(EnumTypeItemBanner typeItemBanner)
        {
            var grid = new Grid();
            grid.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("TypeItemBanner", converter: GetTypeBannerToIsVisibleConverter(), converterParameter: typeItemBanner));
            grid.GestureRecognizers.Add(CreateSelectItemGesture());
            return grid;
        }

        /// <summary>
        /// If neither dictionary yields an IValueConverter, or Application.Current is null, the
        /// result is null and the IsVisible binding is made without a converter.
        /// </summary>
        private IValueConverter GetTypeBannerToIsVisibleConverter()
        {
            if (Resources != null && Resources.TryGetValue(TypeBannerToIsVisibleConverterKey, out var converter))
            {
                return converter as IValueConverter;
            }

            return Application.Current?.Resources[TypeBannerToIsVisibleConverterKey] as IValueConverter;
        }

        /// <summary>
        /// A new recognizer is built on each call so every view gets its own instance. The command
        /// binds by path to SelectItemCommand on the item's binding context, and the "." path
        /// passes that whole context, the ItemBannerDataViewModel built in OnBannerItemsChanged, as
        /// the parameter.
        /// </summary>
        private static TapGestureRecognizer CreateSelectItemGesture()
        {
            var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "SelectItemCommand");
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            return tapGesture;
        }

        private static CachedImage CreateDescriptionImage()
        {
            // Fills column 0 down all three rows with a requested height of 150.
            // DownsampleToViewSize lets the image be decoded at its shown size rather than at full
            // resolution.
            var image = new CachedImage
            {
                RetryCount = 5,
                Aspect = Aspect.AspectFit,
                HeightRequest = 150d,
                DownsampleToViewSize = true,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(image, 0);
            Grid.SetRowSpan(image, 3);
            Grid.SetColumn(image, 0);
            image.SetBinding(CachedImage.SourceProperty, "ImageDescription");
            return image;
        }

        private Label CreateTitleLabel()
        {
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // Text comes from the item, while font size and color come from this control through
            // source: this, so a control-level change reaches every item's title at once.
            label.SetBinding(Label.TextProperty, "Title");
            label.SetBinding(Label.FontSizeProperty, new Binding("FontSizeTitle", source: this));
            label.SetBinding(Label.TextColorProperty, new Binding("TitleTextColor", source: this));
            return label;
        }

        private Label CreateDescriptionLabel(int maxLines)
        {
            // maxLines caps the description, and anything longer is cut with a trailing ellipsis.
            // Size and color bind to the control, the same as the title.
            var label = new Label
            {
                MaxLines = maxLines,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            label.SetBinding(Label.TextProperty, "Description");
            label.SetBinding(Label.FontSizeProperty, new Binding("FontSizeDescription", source: this));
            label.SetBinding(Label.TextColorProperty, new Binding("DescriptionTextColor", source: this));
            return label;
        }

        private SfButton CreateActionButton()
        {
            // Placed at row 2, column 1, below the title and description. Its text and command
            // bind to the item view model, so a click runs whatever OnBannerItemsChanged put in
            // OnClickButtonCommand, with the view model itself as parameter; every visual setting
            // binds to this control.
            var button = new SfButton
            {
                StyleId = "SfButtonCancel",
                HeightRequest = 40d,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(button, 2);
            Grid.SetColumn(button, 1);
            button.SetBinding(View.MarginProperty, new Binding("ButtonMargin", source: this));
            // Border width and shadow are fixed values here, not exposed as control properties.
            button.SetValue(SfButton.BorderWidthProperty, 1d);
            button.SetValue(SfBorder.HasShadowProperty, false);
            button.SetBinding(SfButton.CommandParameterProperty, ".");
            button.SetBinding(SfButton.TextProperty, "DescriptionButton");
            button.SetBinding(SfButton.CommandProperty, "OnClickButtonCommand");
            button.SetBinding(SfButton.FontSizeProperty, new Binding("FontSizeButton", source: this));
            button.SetBinding(SfButton.TextColorProperty, new Binding("ButtonTextColor", source: this));
            button.SetBinding(SfButton.BorderColorProperty, new Binding("ButtonBorderColor", source: this));
            button.SetBinding(SfBorder.CornerRadiusProperty, new Binding("ButtonCornerRadius", source: this));
            button.SetBinding(SfButton.BackgroundColorProperty, new Binding("ButtonBackgroundColor", source: this));
            return button;
        }

        private static void AddRows(Grid grid, params double[] starHeights)
        {
            // Each value becomes a proportional star row in the order given. With 1, 1, 1.5 the
            // total is 3.5, so the rows take about 29%, 29% and 43% of the height. Rows are
            // appended, so a second call on the same grid adds more rows rather than replacing
            // them.
            foreach (var height in starHeights)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height, GridUnitType.Star) });
            }
        }

        private static void AddColumns(Grid grid, params double[] starWidths)
        {
            // Works like AddRows, but for columns. The values 1 and 1.5 split the width 40% to
            // 60%, and a single value gives one column that takes the full width.
            foreach (var width in starWidths)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
            }
        }
    }
}
