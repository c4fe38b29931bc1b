/*
 * Builds, in code, the visual for one account card: a white rounded frame holding a two-column
 * grid, with an icon down the left and the title, account number and balance stacked on the right.
 * Every value shown comes from bindings to Icon, Title, CardNumber and AvailableDalance on
 * whatever binding context the returned view is given, so the method supplies no data itself. The
 * balance passes through a currency converter taken from the page's resources, or from the
 * application's resources when the page lacks it.
 */
using BilleteraMovil.Resources.Img;
using BilleteraMovil.ViewModels._2_HomeNavigation;
using Plugin.Settings.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.Product.DebitAccountsByProduct
{
    public partial class PageAccountsByProductShowCard : ContentPage
    {
        private object LoadAccountCardTemplate()
        {
            // Corners are rounded to 15 only on iOS and Android; any other platform gets square
            // corners.
            var cardFrame = new Frame
            {
                Padding = new Thickness(0, 12),
                BorderColor = Color.White,
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android ? 15f : 0f,
                HasShadow = false
            };

            // Zero row spacing keeps the three text rows packed tightly together.
            var cardGrid = new Grid
            {
                RowSpacing = 0
            };
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Star widths split the width in proportion, so on a 400-unit wide card the icon
            // column gets 60 and the text column gets 340.
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.85, GridUnitType.Star) });

            var iconImage = new Image();
            Grid.SetRow(iconImage, 0);
            // Spanning all three rows lets the icon center vertically against the whole text
            // block.
            Grid.SetRowSpan(iconImage, 3);
            Grid.SetColumn(iconImage, 0);
            iconImage.WidthRequest = 30;
            iconImage.VerticalOptions = LayoutOptions.CenterAndExpand;
            iconImage.HorizontalOptions = LayoutOptions.CenterAndExpand;
            iconImage.SetBinding(Image.SourceProperty, "Icon");
            cardGrid.Children.Add(iconImage);

            var titleLabel = new Label();
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 1);
            titleLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            titleLabel.TextColor = Color.DimGray;
            titleLabel.HorizontalTextAlignment = TextAlignment.Start;
            titleLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            titleLabel.FontFamily = "CompanyCompLightCompFont";
            titleLabel.SetBinding(Label.TextProperty, "Title");
            cardGrid.Children.Add(titleLabel);

            var accountLabel = new Label();
            Grid.SetRow(accountLabel, 1);
            Grid.SetColumn(accountLabel, 1);
            accountLabel.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));
            accountLabel.TextColor = Color.DimGray;
            accountLabel.HorizontalTextAlignment = TextAlignment.Start;
            accountLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            accountLabel.FontFamily = "CompanyCompLightCompFont";
            // Only the number span is bound, while the "Cuenta:" prefix and the separating space
            // stay fixed, so the label reads as that prefix, a space, then the bound CardNumber.
            var accountText = new FormattedString();
            accountText.Spans.Add(new Span { Text = "Cuenta:" });
            accountText.Spans.Add(new Span { Text = " " });
            var cardNumberSpan = new Span();
            cardNumberSpan.SetBinding(Span.TextProperty, "CardNumber");
            accountText.Spans.Add(cardNumberSpan);
            accountLabel.FormattedText = accountText;
            cardGrid.Children.Add(accountLabel);

            var balanceLabel = new Label();
            Grid.SetRow(balanceLabel, 2);
            Grid.SetColumn(balanceLabel, 1);
            balanceLabel.FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label));
            balanceLabel.TextColor = Color.DimGray;
            balanceLabel.HorizontalTextAlignment = TextAlignment.Start;
            balanceLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            object currencyConverter;
            // The page dictionary is checked first, so a page-level converter takes precedence.
            // The fallback indexer throws if the key is also missing from the application
            // dictionary, and the cast below throws if the resource is not an IValueConverter.
            if (!Resources.TryGetValue("CurrencyConverter", out currencyConverter))
            {
                currencyConverter = Application.Current.Resources["CurrencyConverter"];
            }
            balanceLabel.SetBinding(Label.TextProperty, new Binding("AvailableDalance", converter: (IValueConverter)currencyConverter));
            cardGrid.Children.Add(balanceLabel);

            cardFrame.Content = cardGrid;

            // The outer 2-unit padding keeps a small gap around the frame, and this wrapper is
            // what the method returns, typed as object.
            var cardView = new ContentView
            {
                Padding = new Thickness(2),
                Content = cardFrame
            };
            return cardView;
        }
    }
}
