/*
 * Builds the row layout for a list of cashier transactions and holds a helper that toggles the
 * view model's loader flag. CreateTransactionItemTemplate returns a DataTemplate whose factory
 * makes one grid per item, binding its TYPE, Amount, DATE and REFERENCE properties to four labels
 * in column order. A thin divider is laid over the bottom of each row.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalriBex.UtilityClasses;

namespace RalriBex.Views.Cashier
{
    public partial class CashierHomePage : ContentPage
    {
        /// <summary>
        /// Sets IsShowLoadrPage to true and then to false in the same synchronous step with nothing
        /// awaited, and any exception is only written to the trace log rather than rethrown.
        /// </summary>
        async Task ShowLoadrPageTillTimeDelay()
        {
            try
            {
                vm.IsShowLoadrPage = true;
                vm.IsShowLoadrPage = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-WithdrawConfirmation_PopupConfirm " + ex.Message.ToString());
            }
        }

        private DataTemplate CreateTransactionItemTemplate()
        {
            // The factory runs once for each item view the list creates, so each item gets its own
            // controls and the converter lookup below is repeated per item.
            return new DataTemplate(() =>
            {
                // Width left after the fixed 60-unit date column is split 20:20:35; with 435
                // units, the 375 remaining become 100, 100 and 175.
                var grid = new Grid
                {
                    ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("20*,20*,60,35*"),
                    RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("55*"),
                    Margin = new Thickness(2d)
                };

                var typeLabel = new Label
                {
                    FontSize = 11,
                    TextColor = Color.White,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                typeLabel.SetBinding(Label.TextProperty, new Binding("TYPE"));
                Grid.SetColumn(typeLabel, 0);
                grid.Children.Add(typeLabel);

                var amountLabel = new Label
                {
                    TextColor = Color.White,
                    FontSize = 11,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // F2 always shows two decimals, so 12.5 displays as 12.50.
                amountLabel.SetBinding(Label.TextProperty, new Binding("Amount", stringFormat: "{0:F2}"));
                Grid.SetRow(amountLabel, 0);
                Grid.SetColumn(amountLabel, 1);
                grid.Children.Add(amountLabel);

                object dateConverter;
                // Page resources are checked before application resources; if neither holds the
                // key, or the object found is not an IValueConverter, the binding gets a null
                // converter.
                if (!Resources.TryGetValue("utcdateTimeToDateConverter", out dateConverter))
                    Application.Current.Resources.TryGetValue("utcdateTimeToDateConverter", out dateConverter);

                var dateLabel = new Label
                {
                    FontSize = 10,
                    TextColor = Color.White,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // The colons in the time part are escaped so they appear literally; the result is
                // the abbreviated month, two-digit day, year, then 12-hour time with AM or PM.
                dateLabel.SetBinding(Label.TextProperty, new Binding("DATE", converter: dateConverter as IValueConverter, stringFormat: "{0:MMM dd, yyyy - hh\\:mm tt}"));
                Grid.SetColumn(dateLabel, 2);
                grid.Children.Add(dateLabel);

                var referenceLabel = new Label
                {
                    FontSize = 10,
                    TextColor = Color.White,
                    MaxLines = 3,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                referenceLabel.SetBinding(Label.TextProperty, new Binding("REFERENCE"));
                Grid.SetColumn(referenceLabel, 3);
                grid.Children.Add(referenceLabel);

                // End alignment keeps the divider at the bottom of the single row, on top of the
                // label cells.
                var divider = new BoxView
                {
                    HeightRequest = 1d,
                    Opacity = 0.7,
                    BackgroundColor = Color.DarkSlateGray,
                    VerticalOptions = LayoutOptions.End
                };
                // Spanning all four columns stretches the divider across the full row width.
                Grid.SetColumnSpan(divider, 4);
                grid.Children.Add(divider);

                return grid;
            });
        }
    }
}
