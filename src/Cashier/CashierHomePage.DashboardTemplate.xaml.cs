/*
 * Builds, in code, the row template for the cashier page's list. Each row is a single 60-unit grid
 * row holding a date badge, an amount, a type and a reference, all in white text and bound to
 * properties of the row's item. The constructor loads the XAML before it assigns the template. The
 * date binding's converter comes from FindConverter, which looks in the page's resources and then
 * in the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashierHomePage : ContentPage
    {
        public CashierHomePage()
        {
            InitializeComponent();

            listView.ItemTemplate = new DataTemplate(() =>
            {
                #region Grid

                var grid = new Grid {ColumnSpacing = 0, RowSpacing = 0, Padding = 0};

                // Star widths split the row in the ratio 1:20:32:15:31:1. These add up to 100, so
                // each one reads as a percentage: the amount column, for example, gets 32% of the
                // width. The two 1-star columns act as side margins.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(31, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });

                // The image and the date label share cell (1, 0). The label is added afterwards,
                // so its text is drawn over the background image.
                grid.Children.Add(new Image { Source = "date_bg", VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, WidthRequest = 75, HeightRequest = 34 }, 1, 0);

                var dateLabel = new Label { FontSize = 10, TextColor = Color.White, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
                // The converter is looked up each time a row is created. If no converter is found,
                // the binding gets null and shows the raw value.
                dateLabel.SetBinding(Label.TextProperty, new Binding("DATE", converter: FindConverter("dateTimeToDateConverter")));
                grid.Children.Add(dateLabel, 1, 0);

                var amountLabel = new Label { FontSize = 12, TextColor = Color.White, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.CenterAndExpand };
                // The F2 format always shows two decimals, so 12.5 is displayed as "12.50".
                amountLabel.SetBinding(Label.TextProperty, new Binding("Amount", stringFormat: "{0:F2}"));
                grid.Children.Add(amountLabel, 2, 0);

                var typeLabel = new Label { FontSize = 12, TextColor = Color.White, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.StartAndExpand };
                typeLabel.SetBinding(Label.TextProperty, "TYPE");
                grid.Children.Add(typeLabel, 3, 0);

                var referenceLabel = new Label { FontSize = 12, TextColor = Color.White, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.StartAndExpand };
                referenceLabel.SetBinding(Label.TextProperty, "REFERENCE");
                grid.Children.Add(referenceLabel, 4, 0);

                #endregion

                return new ViewCell { View = grid };
            });
        }

        /// <summary>
        /// Page resources take precedence over application resources. An entry found under the key
        /// that is not an IValueConverter returns null and does not fall through to the next
        /// lookup.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var local))
            {
                return local as IValueConverter;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var global))
            {
                return global as IValueConverter;
            }

            return null;
        }
    }
}
