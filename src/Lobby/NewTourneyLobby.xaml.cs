/*
 * Builds the tourney lobby page in code, binding the lists and the loader to Items, IsRefreshing,
 * RefreshCommand and IsBusy.
 */
using DLToolkit.Forms.Controls;
using RalriBex.NativeControls;
using RalriBex.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Lobby
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewTourneyLobby : ContentPage, System.IDisposable
	{
		#region " === Layout

		/// <summary>
		/// Grid children added later draw on top, so the gray-out box, the filter and the menus
		/// cover the lists.
		/// </summary>
		private void InitializeComponent()
		{
			ContentPageLobby = this;
			ContentPageLobby.StyleId = "ContentPageLobby";

			Resources = new ResourceDictionary();
			Resources.Add("TourneyNameColor", new GameLobbyColorConverter());
			Resources.Add("AssignStarImage", new VIPStarImgConverter());
			Resources.Add("AssignRImage", new ConvertTourmentRImage());
			Resources.Add("UTCTimeConverter", new UTCDateTimeToDeviceDateTimeConverterClubMTT());
			Resources.Add("AssignLate", new ConvertTourmentLateImage());
			Resources.Add("SetTourneyHeaderImage", new TourneyListHeaderImageFromURL());
			Resources.Add("InverseBoolConverter", new TournamentsStatusConverterTournament());
			Resources.Add("StartTimeVisibility", new StartTimeVisibility());

			//Because of NavigationBarTemplate
			this.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
			this.BackgroundColor = new Color(0, 0, 0, 1);
			ControlTemplate = (ControlTemplate)Application.Current.Resources["NavigationBarTemplate"];

			var rootLayout = new MR.Gestures.RelativeLayout();
			rootLayout.Rotated += Cell_Rotated;

			MainGrid = new Grid();
			MainGrid.SetValue(Grid.RowSpacingProperty, 0.0);
			MainGrid.SetValue(Grid.ColumnSpacingProperty, 0.0);
			MainGrid.SetValue(Xamarin.Forms.RelativeLayout.HeightConstraintProperty, Constraint.RelativeToParent((parent) =>
				{
					return parent.Height;
				}));

			MainGrid.SetValue(Xamarin.Forms.RelativeLayout.WidthConstraintProperty, Constraint.RelativeToParent((parent) =>
				{
					return parent.Width;
				}));

			var TapImageBG = new TapGestureRecognizer();
			TapImageBG.Tapped += OnImageBGTap;
			MainGrid.GestureRecognizers.Add(TapImageBG);

			#region "Create Background Image"
			var BackImage = new Image
			{
				Aspect = Aspect.Fill
			};
			BackImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.GameLobbyBG));
			BackImage.SetValue(Grid.RowProperty, 0);
			BackImage.SetValue(Grid.RowSpanProperty, 4);
			BackImage.SetValue(Grid.ColumnProperty, 0);
			BackImage.SetValue(Grid.ColumnSpanProperty, 3);
			BackImage.SetValue(Xamarin.Forms.RelativeLayout.WidthConstraintProperty, Constraint.RelativeToParent((parent) =>
			{
				return parent.Width;
			}));
			BackImage.SetValue(Xamarin.Forms.RelativeLayout.HeightConstraintProperty, Constraint.RelativeToParent((parent) =>
			{
				return parent.Height;
			}));

			#region "Image BackGround"

			MainGrid.Children.Add(BackImage);

			#endregion

			#endregion


			#region "Grid 3x4"
			if (MainGrid.ColumnDefinitions.Count == 0)
			{
				MainGrid.ColumnDefinitions.Add(new ColumnDefinition
				{
					Width = new GridLength(50, GridUnitType.Star)
				});
				MainGrid.ColumnDefinitions.Add(new ColumnDefinition
				{
					Width = new GridLength(20, GridUnitType.Star)
				});
				MainGrid.ColumnDefinitions.Add(new ColumnDefinition
				{
					Width = new GridLength(30, GridUnitType.Star)
				});
			}
			if (MainGrid.RowDefinitions.Count == 0)
			{
				MainGrid.RowDefinitions.Add(new RowDefinition
				{
					Height = new GridLength(2, GridUnitType.Star)
				});
				MainGrid.RowDefinitions.Add(new RowDefinition
				{
					Height = new GridLength(4.5, GridUnitType.Star)
				});
				MainGrid.RowDefinitions.Add(new RowDefinition
				{
					Height = new GridLength(80, GridUnitType.Star)
				});
			}

			#region "Game types"

			#region "All type at design time"

			var GameType = new Grid
			{
				ColumnSpacing = 0,
				RowSpacing = 0
			};
			GameType.SetValue(Grid.RowProperty, 0);
			GameType.SetValue(Grid.RowSpanProperty, 2);
			GameType.SetValue(Grid.ColumnProperty, 0);
			GameType.SetValue(Grid.ColumnSpanProperty, 3);
			GameType.VerticalOptions = LayoutOptions.Center;
			GameType.HorizontalOptions = LayoutOptions.Center;
			GameType.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("26.66*")
			});
			GameType.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("26.66*")
			});
			GameType.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("26.66*")
			});
			GameType.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("25*")
			});
			GameType.RowDefinitions.Add(new RowDefinition
			{
				Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("35")
			});

			BtnAllGames = new Image();
			BtnAllGames.Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("btnAll_1");
			BtnAllGames.Opacity = 0;
			BtnAllGames.SetValue(Grid.RowProperty, 0);
			BtnAllGames.SetValue(Grid.ColumnProperty, 0);
			BtnAllGames.Aspect = Aspect.Fill;

			var TapAllType = new TapGestureRecognizer();
			TapAllType.Tapped += OnAllTab_Tapped;
			BtnAllGames.GestureRecognizers.Add(TapAllType);
			GameType.Children.Add(BtnAllGames);

			BtnAllGames_Over = new Image();
			BtnAllGames_Over.Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("btnAll_2");
			BtnAllGames_Over.Opacity = 1;
			BtnAllGames_Over.SetValue(Grid.RowProperty, 0);
			BtnAllGames_Over.SetValue(Grid.ColumnProperty, 0);
			BtnAllGames_Over.Aspect = Aspect.Fill;
			var TapAllType_1 = new TapGestureRecognizer();
			TapAllType_1.Tapped += OnAllTab_Tapped;
			BtnAllGames_Over.GestureRecognizers.Add(TapAllType_1);
			GameType.Children.Add(BtnAllGames_Over);

			BtnTexas = new Image();
			BtnTexas.Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("btnTexas1");
			BtnTexas.Opacity = 1;
			BtnTexas.SetValue(Grid.RowProperty, 0);
			BtnTexas.SetValue(Grid.ColumnProperty, 1);
			BtnTexas.Aspect = Aspect.Fill;
			var TapTexasType = new TapGestureRecognizer();
			TapTexasType.Tapped += OnBtnTexasTab_Tapped;
			BtnTexas.GestureRecognizers.Add(TapTexasType);
			GameType.Children.Add(BtnTexas);
			
			BtnTexas_Over = new Image();
			BtnTexas_Over.Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("btnTexas2");
			BtnTexas_Over.Opacity = 0;
			BtnTexas_Over.SetValue(Grid.RowProperty, 0);
			BtnTexas_Over.SetValue(Grid.ColumnProperty, 1);
			BtnTexas_Over.Aspect = Aspect.Fill;
			var TapTexasType_1 = new TapGestureRecognizer();
			TapTexasType_1.Tapped += OnBtnTexasTab_Tapped;
			BtnTexas_Over.GestureRecognizers.Add(TapTexasType_1);
			GameType.Children.Add(BtnTexas_Over);

			BtnOmaha = new Image();
			BtnOmaha.Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("btnOmaha_1");
			BtnOmaha.Opacity = 1;
			BtnOmaha.SetValue(Grid.RowProperty, 0);
			BtnOmaha.SetValue(Grid.ColumnProperty, 2);
			BtnOmaha.Aspect = Aspect.Fill;
			var TapOmahaType = new TapGestureRecognizer();
			TapOmahaType.Tapped += OnBtnOmahaTab_Tapped;
			BtnOmaha.GestureRecognizers.Add(TapOmahaType);
			GameType.Children.Add(BtnOmaha);

			BtnOmaha_Over = new Image();
			BtnOmaha_Over.Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("btnOmaha_2");
			BtnOmaha_Over.Opacity = 0;
			BtnOmaha_Over.SetValue(Grid.RowProperty, 0);
			BtnOmaha_Over.SetValue(Grid.ColumnProperty, 2);
			BtnOmaha_Over.Aspect = Aspect.Fill;
			var TapOmahaType_1 = new TapGestureRecognizer();
			TapOmahaType_1.Tapped += OnBtnOmahaTab_Tapped;
			BtnOmaha_Over.GestureRecognizers.Add(TapOmahaType_1);

			GameType.Children.Add(BtnOmaha_Over);
			#endregion
			#region "Filter btn"
			BtnFilter = new Image();
			BtnFilter.Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("GameLobbyBtnFilterOff");
			BtnFilter.SetValue(Grid.RowProperty, 0);
			BtnFilter.SetValue(Grid.ColumnProperty, 3);
			BtnFilter.Aspect = Aspect.AspectFill;
			var TapTourneyFilterType = new TapGestureRecognizer();
			TapTourneyFilterType.Tapped += OnBtnTourneyFilter_Tapped;
			BtnFilter.GestureRecognizers.Add(TapTourneyFilterType);
			GameType.Children.Add(BtnFilter);
			#endregion

			MainGrid.Children.Add(GameType);
			#endregion

			#region "Tourney List"
		
			TourneyList = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate);
			TourneyList.BackgroundColor = Color.Transparent;
			TourneyList.SetValue(Grid.RowProperty, 2);
			TourneyList.SetValue(Grid.ColumnProperty, 0);
			TourneyList.SetValue(Grid.ColumnSpanProperty, 3);
			TourneyList.SetValue(ListView.IsVisibleProperty, true);
			TourneyList.SetBinding(ListView.ItemsSourceProperty, "Items");
			TourneyList.SetValue(ListView.IsPullToRefreshEnabledProperty, true);
			TourneyList.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
			TourneyList.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
			TourneyList.ItemTapped += Handle_ItemTapped;
			TourneyList.SeparatorVisibility = SeparatorVisibility.Default;
			TourneyList.SeparatorColor = Color.Transparent;
			TourneyList.HasUnevenRows = true;
			TourneyList.Margin = new Thickness(2, 10, 2, 00);

			var TourneyListTemplate = new TourneyListItemTemplate();
			TourneyListTemplate.parentValues = new object[] { TourneyList, MainGrid, rootLayout, this };
			TourneyList.ItemTemplate = new DataTemplate(TourneyListTemplate.LoadDataTemplate);
			MainGrid.Children.Add(TourneyList);

			#endregion

			#endregion

			#region " FlowList "

			TourneyCards = new FlowListView();
			TourneyCards.BackgroundColor = Color.Transparent;
			TourneyCards.SetValue(Grid.RowProperty, 2);
			TourneyCards.SetValue(Grid.ColumnProperty, 0);
			TourneyCards.SetValue(Grid.ColumnSpanProperty, 3);
			TourneyCards.SetValue(ListView.IsVisibleProperty, false);
			TourneyCards.SeparatorVisibility = SeparatorVisibility.None;
			TourneyCards.HasUnevenRows = true;
			TourneyCards.FlowColumnCount = 2;
			TourneyCards.FlowItemTapped += Handle_ItemTapped;
			TourneyCards.SetValue(ListView.IsPullToRefreshEnabledProperty, true);
			TourneyCards.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
			TourneyCards.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");

			TourneyCards.FlowColumnTemplate = new DataTemplate(CreateTourneyCell);

			MainGrid.Children.Add(TourneyCards);
			#endregion
			#region " Activity Indicator"
			ActPageLoder = new ActivityIndicator();
			ActPageLoder.SetValue(Grid.RowProperty, 0);
			ActPageLoder.SetValue(Grid.RowSpanProperty, 3);
			ActPageLoder.SetValue(Grid.ColumnProperty, 0);
			ActPageLoder.SetValue(Grid.ColumnSpanProperty, 3);
			ActPageLoder.HorizontalOptions = LayoutOptions.Center;
			ActPageLoder.VerticalOptions = LayoutOptions.Center;
			ActPageLoder.Color = Color.White;
			ActPageLoder.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
			ActPageLoder.SetBinding(ActivityIndicator.IsVisibleProperty, "IsBusy");
			MainGrid.Children.Add(ActPageLoder);
			#endregion
			#region " Loader to gray out background screen "
			FrameTourn = new BoxView();
			FrameTourn.IsVisible = false;
			FrameTourn.SetValue(Grid.RowProperty, 0);
			FrameTourn.SetValue(Grid.ColumnProperty, 0);
			FrameTourn.SetValue(Grid.ColumnSpanProperty, 3);
			FrameTourn.SetValue(Grid.RowSpanProperty, 4);
			FrameTourn.BackgroundColor = new Color(7.0 / 255.0, 8.0 / 255.0, 10.0 / 255.0, 0.6);
			MainGrid.Children.Add(FrameTourn);
			#endregion
			#region "NoDataFoundImage"
			ImgNoDataFound = new Image();
			ImgNoDataFound.SetValue(Grid.RowProperty, 2);
			ImgNoDataFound.SetValue(Grid.ColumnProperty, 0);
			ImgNoDataFound.SetValue(Grid.ColumnSpanProperty, 3);
			ImgNoDataFound.Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("NoDataFound");
			ImgNoDataFound.IsVisible = false;
			ImgNoDataFound.WidthRequest = 336;
			ImgNoDataFound.HeightRequest = 110;
			ImgNoDataFound.HorizontalOptions = LayoutOptions.Center;
			ImgNoDataFound.VerticalOptions = LayoutOptions.Center;
			MainGrid.Children.Add(ImgNoDataFound);

			#endregion
			#region "Filter Tourney"
			TourneyFilterOption = new RalriBex.Views.Menu.TourneyFilters();
			TourneyFilterOption.SetValue(Grid.RowProperty, 2);
			TourneyFilterOption.HeightRequest = 700;
			TourneyFilterOption.SetValue(Grid.ColumnProperty, 1);
			TourneyFilterOption.SetValue(Grid.ColumnSpanProperty, 2);
			TourneyFilterOption.HorizontalOptions = LayoutOptions.End;
			TourneyFilterOption.VerticalOptions = LayoutOptions.StartAndExpand;
			TourneyFilterOption.IsVisible = false;
			TourneyFilterOption.ItemClicked_Reset += ItemClicked_Reset;
			TourneyFilterOption.Margin = new Thickness(0, -10, 0, 10);
			MainGrid.Children.Add(TourneyFilterOption);
		

			#endregion

			#region "Menu As requested design"

			#region "Lobby Menu"
			MenuOption = new RalriBex.Views.Menu.MenuOption();
			MenuOption.SetValue(Grid.RowProperty, 0);
			MenuOption.SetValue(Grid.RowSpanProperty, 3);
			MenuOption.SetValue(Grid.ColumnProperty, 0);
			MenuOption.SetValue(Grid.ColumnSpanProperty, 2);
			MenuOption.HorizontalOptions = LayoutOptions.Start;
			MenuOption.VerticalOptions = LayoutOptions.Start;

			MenuOption.Margin = new Thickness(0, 0, 0, 50);
			MenuOption.IsVisible = false;
			MenuOption.OnMenuClicked += MenuOption_OnMenuClicked;
			MainGrid.Children.Add(MenuOption);
			#endregion
			#region "IPhone Language Lobby Menu"
			IPhoneMenuOption = new RalriBex.Views.IPhone.IPhoneMenuOption();
			IPhoneMenuOption.SetValue(Grid.RowProperty, 0);
			IPhoneMenuOption.SetValue(Grid.RowSpanProperty, 3);
			IPhoneMenuOption.SetValue(Grid.ColumnProperty, 0);
			IPhoneMenuOption.SetValue(Grid.ColumnSpanProperty, 2);
			IPhoneMenuOption.HeightRequest = 100;
			IPhoneMenuOption.WidthRequest = 650;
			IPhoneMenuOption.HorizontalOptions = LayoutOptions.Start;
			IPhoneMenuOption.VerticalOptions = LayoutOptions.Start;
			IPhoneMenuOption.IsVisible = false;
			IPhoneMenuOption.OnMenuClicked += MenuOption_OnMenuClicked;

			MainGrid.Children.Add(IPhoneMenuOption);
			#endregion

			#endregion

			#region " Drag down for change view  "
			lblGeastureLable = new NativeLabel();
			lblGeastureLable.SetValue(Grid.RowProperty, 2);
			lblGeastureLable.SetValue(Grid.ColumnProperty, 0);
			lblGeastureLable.SetValue(Grid.ColumnSpanProperty, 3);
			lblGeastureLable.Text = "Drag down to change view";
			lblGeastureLable.TextColor = Color.White;
			lblGeastureLable.FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("15");
			lblGeastureLable.Margin = new Thickness(0, -150, 0, 0);
			lblGeastureLable.HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");
			lblGeastureLable.VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");
			lblGeastureLable.SetBinding(NativeLabel.IsVisibleProperty, "IsVisibleGestureAnimation");
			MainGrid.Children.Add(lblGeastureLable);


			IconSwipeDownGesture = new Image();
			IconSwipeDownGesture.SetValue(Grid.RowProperty, 2);
			IconSwipeDownGesture.SetValue(Grid.ColumnProperty, 0);
			IconSwipeDownGesture.SetValue(Grid.ColumnSpanProperty, 3);
			IconSwipeDownGesture.Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("Navigator_DragDown.png");
			IconSwipeDownGesture.WidthRequest = 120;
			IconSwipeDownGesture.HeightRequest = 120;
			IconSwipeDownGesture.HorizontalOptions = LayoutOptions.Center;
			IconSwipeDownGesture.VerticalOptions = LayoutOptions.Center;
			IconSwipeDownGesture.SetBinding(NativeLabel.IsVisibleProperty, "IsVisibleGestureAnimation");
			MainGrid.Children.Add(IconSwipeDownGesture);
			#endregion

			((System.Collections.Generic.ICollection<View>)rootLayout.Children).Add(MainGrid);
			Content = rootLayout;
		}
		#endregion
	}
}
