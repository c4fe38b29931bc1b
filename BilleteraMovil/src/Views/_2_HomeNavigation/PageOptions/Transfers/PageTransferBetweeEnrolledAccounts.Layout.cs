/*
 * Builds the transfer page in code: a header, a form whose three tappable selector frames run
 * view-model commands, a currency-converted amount entry whose validator message shows beneath it,
 * and a transfer button bound to the view model's command.
 */
using BilleteraMovil.Resources.Img;
using BilleteraMovil.ViewModels._2_HomeNavigation;
using Telnotor.AppMovil.CoreWallet.Controls.CustomControls;
using Telnotor.AppMovil.CoreWallet.Helpers.Behaviors;
using Telnotor.AppMovil.CoreWallet.Helpers.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.Transfers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageTransferBetweeEnrolledAccounts : ContentPage
    {
        private const string LightFontFamily = "CompanyCompLightCompFont";
        private const string ArrowDownImage = "BilleteraMovil.Resources.Img.ic_arrow_down.png";
        private const string CardImage = "BilleteraMovil.Resources.Img.ic_action_card.png";

        /// <summary>
        /// Set only at the end of InitializeComponent, so null until it has run.
        /// </summary>
        private CustomStandardEntry txtTransferAmount;
        private BehaviorEntryValidator EntryTransferAmount;
        private Button buttonContinuePocketCollection;

        private void InitializeComponent()
        {
            Color fieldColor = Color.FromRgb(252, 246, 242);

            // The colors are in the dictionary App.xaml merges by Source, which the indexer does
            // not search; TryGetValue does.
            Color ResourceColor(string key)
            {
                Application.Current.Resources.TryGetValue(key, out object color);
                return (Color)color;
            }

            ImageSource ResourceImage(string source) =>
                (ImageSource)new ImageResources { Source = source }.ProvideValue(null);

            Label CreateCaption(int row, string text)
            {
                var caption = new Label
                {
                    Margin = new Thickness(20, 15),
                    FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Text = text,
                    FontFamily = LightFontFamily,
                    TextColor = ResourceColor("TextTitleFormColor")
                };
                Grid.SetRow(caption, row);
                return caption;
            }

            Frame CreateSelectorFrame(int row, string commandPath, Image icon, string textPath)
            {
                var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);

                icon.WidthRequest = 27;
                icon.VerticalOptions = LayoutOptions.CenterAndExpand;
                icon.HorizontalOptions = LayoutOptions.CenterAndExpand;

                var text = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    Margin = new Thickness(10, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Center,
                    FontFamily = LightFontFamily,
                    TextColor = ResourceColor("TextTitleFormColor")
                };
                text.SetBinding(Label.TextProperty, textPath, BindingMode.TwoWay);

                var arrow = new Image
                {
                    WidthRequest = 25,
                    VerticalOptions = LayoutOptions.Center,
                    Source = ResourceImage(ArrowDownImage)
                };

                var content = new Grid { Margin = new Thickness(10, 0) };
                content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
                content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                content.Children.Add(icon, 0, 0);
                content.Children.Add(text, 1, 0);
                content.Children.Add(arrow, 2, 0);

                var frame = new Frame
                {
                    Margin = new Thickness(1),
                    Padding = new Thickness(0),
                    HeightRequest = 50,
                    BackgroundColor = fieldColor,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    CornerRadius = Device.RuntimePlatform == Device.iOS ? 24f : 30f,
                    HasShadow = false,
                    Content = content
                };
                frame.GestureRecognizers.Add(tap);
                Grid.SetRow(frame, row);
                return frame;
            }

            var currencyConverter = new CurrencyConverter();
            BackgroundColor = Color.White;
            Resources.Add("CurrencyConverter", currencyConverter);
            BindingContext = new VMPageTransferBetweeEnrolledAccounts();

            // Title bar with the back action
            var backTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            backTap.Tapped += TapGestureRecognizer_Tapped;
            var titleView = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            titleView.GestureRecognizers.Add(backTap);
            titleView.Children.Add(new Label { Text = "Volver", TextColor = Color.White });
            NavigationPage.SetTitleView(this, titleView);

            // Header
            var headerGrid = new Grid
            {
                RowSpacing = 0,
                Padding = new Thickness(12, 15, 17, 12),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var headerTitle = new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.WhiteSmoke,
                Text = "Transfiere entre cuentas",
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                FontFamily = LightFontFamily,
                FontSize = 22
            };
            Grid.SetRow(headerTitle, 0);
            headerGrid.Children.Add(headerTitle);

            var headerSubtitle = new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.WhiteSmoke,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                FontFamily = LightFontFamily,
                Text = "Transferir dinero entre cuentas inscritas",
                FontSize = 16
            };
            Grid.SetRow(headerSubtitle, 1);
            headerGrid.Children.Add(headerSubtitle);

            var header = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = ResourceColor("colorPrimary")
            };
            header.Children.Add(headerGrid);
            Grid.SetRow(header, 0);

            // Form
            var form = new Grid
            {
                RowSpacing = 0,
                Margin = new Thickness(20, 15)
            };
            for (int i = 0; i < 9; i++)
            {
                form.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            form.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            form.Children.Add(CreateCaption(0, "Selecciona producto origen"));

            var productIcon = new Image();
            productIcon.SetBinding(Image.SourceProperty, "ImgSelectedProduct");
            form.Children.Add(CreateSelectorFrame(1, "TapGestureRecognizer_SelectedProduct", productIcon, "SelectedProduct"));

            form.Children.Add(CreateCaption(2, "Selecciona cuenta origen"));

            var accountIcon = new Image();
            accountIcon.SetBinding(Image.SourceProperty, "ImgSelectedAccount");
            form.Children.Add(CreateSelectorFrame(3, "TapGestureRecognizer_SelectedAccount", accountIcon, "SelectedAccount"));

            form.Children.Add(CreateCaption(4, "Selecciona cuenta destino"));

            var destinationIcon = new Image { Source = ResourceImage(CardImage) };
            form.Children.Add(CreateSelectorFrame(5, "TapGestureRecognizer_SelectedDestinationAccount", destinationIcon, "SelectedDestinationAccount"));

            form.Children.Add(CreateCaption(6, "Indica valor a transferir"));

            var amountValidator = new BehaviorEntryValidator
            {
                MinimumLength = 4,
                ValidFieldColor = Color.FromRgb(255, 102, 0),
                InvalidFieldColor = Color.FromRgb(0, 0, 0),
                DescripcionCampo = " Monto de transferencia"
            };

            var amountEntry = new CustomStandardEntry
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Entry)),
                MaxLength = 15,
                Keyboard = Keyboard.Numeric,
                BackgroundColor = fieldColor,
                Placeholder = "$1.000,00",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontFamily = LightFontFamily
            };
            amountEntry.SetValue(CustomStandardEntry.CornerRadiusProperty, 15);
            amountEntry.SetValue(CustomStandardEntry.BorderThicknessProperty, 1);
            amountEntry.SetValue(CustomStandardEntry.BorderColorProperty, fieldColor);
            amountEntry.SetBinding(Entry.TextProperty, new Binding("TransferAmount", converter: currencyConverter));
            amountEntry.Behaviors.Add(amountValidator);

            var amountFrame = new Frame
            {
                Margin = new Thickness(1),
                Padding = new Thickness(15, 0),
                HeightRequest = 50,
                BackgroundColor = fieldColor,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                CornerRadius = Device.RuntimePlatform == Device.iOS ? 24f : 30f,
                HasShadow = false,
                Content = amountEntry
            };
            Grid.SetRow(amountFrame, 7);
            form.Children.Add(amountFrame);

            var messageLabel = new Label
            {
                Margin = new Thickness(27, 0),
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontFamily = LightFontFamily
            };
            messageLabel.SetDynamicResource(Label.TextColorProperty, "terciaroTextColorAlternativo");
            messageLabel.SetBinding(Label.TextProperty, new Binding("InformationalMessage", source: amountValidator));
            Grid.SetRow(messageLabel, 8);
            form.Children.Add(messageLabel);

            var transferButton = new Button
            {
                Margin = new Thickness(20),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Button)),
                CornerRadius = 15,
                Text = "Transferir",
                TextColor = Color.WhiteSmoke,
                BorderColor = Color.WhiteSmoke,
                BackgroundColor = Color.FromRgb(232, 75, 7),
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            transferButton.SetBinding(Button.CommandProperty, "OnClick_TransferMoney");
            Grid.SetRow(transferButton, 9);
            form.Children.Add(transferButton);

            var scroll = new ScrollView { Content = form };
            Grid.SetRow(scroll, 1);

            var root = new Grid
            {
                RowSpacing = 0,
                BackgroundColor = Color.White
            };
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            root.Children.Add(header);
            root.Children.Add(scroll);

            // Named elements
            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("txtTransferAmount", amountEntry);
            if (amountEntry.StyleId == null)
            {
                amountEntry.StyleId = "txtTransferAmount";
            }
            nameScope.RegisterName("EntryTransferAmount", amountValidator);
            nameScope.RegisterName("buttonContinuePocketCollection", transferButton);
            if (transferButton.StyleId == null)
            {
                transferButton.StyleId = "buttonContinuePocketCollection";
            }
            txtTransferAmount = amountEntry;
            EntryTransferAmount = amountValidator;
            buttonContinuePocketCollection = transferButton;

            Content = root;
        }
	}
}
