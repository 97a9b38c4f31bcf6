/*
 * Builds in code the row template for a list of sessions. Each row is a four-column grid of labels
 * bound to a session's start date, id, hand count and balance, wrapped in a NativeViewCell.
 * Converters for the date text and the balance colour are looked up by key, first in the page's
 * resources and then in the application's.
 */
using RalriBex.NativeControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Career {

	[XamlCompilation (XamlCompilationOptions.Compile)]
	[XamlFilePath ("D:\\Xamarin\\RALRIBEX\\RalriBex\\RalriBex\\Views\\Career\\Career.xaml")]
	public partial class Career : global::Xamarin.Forms.ContentPage {
		private global::Xamarin.Forms.StackLayout mainLayout;
		private global::Xamarin.Forms.Grid Cardcontainer;

		private DataTemplate CreateSessionTemplate ()
		{
			return new DataTemplate (() => {
				var grid = new Grid {
					RowSpacing = 0,
					ColumnSpacing = 0,
					Padding = new Thickness (0)
				};
				// Four equal star columns each take a quarter of the row width, over a single row
				// fixed at 35 units high.
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (25, GridUnitType.Star) });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (25, GridUnitType.Star) });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (25, GridUnitType.Star) });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (25, GridUnitType.Star) });
				grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (35) });

				var startDateLabel = new Label {
					TextColor = Color.White,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
					FontSize = 12
				};
				// FindResource runs each time a row is built; when neither dictionary has the key,
				// the cast yields a null converter.
				startDateLabel.SetBinding (Label.TextProperty, new Binding ("StartDate",
					converter: (IValueConverter)FindResource ("ReportDateAndTime"),
					converterParameter: "Date"));
				grid.Children.Add (startDateLabel, 0, 0);

				var sessionLabel = new Label {
					TextColor = Color.White,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
					FontSize = 12
				};
				sessionLabel.SetBinding (Label.TextProperty, new Binding ("Sessionid"));
				grid.Children.Add (sessionLabel, 1, 0);

				var handsLabel = new Label {
					TextColor = Color.White,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
					FontSize = 14
				};
				handsLabel.SetBinding (Label.TextProperty, new Binding ("HandsCount"));
				grid.Children.Add (handsLabel, 2, 0);

				var balanceLabel = new Label {
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
					FontSize = 12
				};
				// Two decimals are shown, so a balance of 12.5 reads "12.50". The label sets no
				// TextColor of its own, so the colour comes only from the second binding on the
				// same property.
				balanceLabel.SetBinding (Label.TextProperty, new Binding ("Balance", stringFormat: "{0:F2}"));
				balanceLabel.SetBinding (Label.TextColorProperty, new Binding ("Balance",
					converter: (IValueConverter)FindResource ("ReportChipsColor")));
				grid.Children.Add (balanceLabel, 3, 0);

				return new NativeViewCell { View = grid };
			});
		}

		/// <summary>
		/// Page resources are checked first, so a page key shadows an application key with the same
		/// name.
		/// </summary>
		private object FindResource (string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue (key, out value))
				return value;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
				return value;
			return null;
		}
	}
}
