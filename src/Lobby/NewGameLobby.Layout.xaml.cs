/*
 * Builds the lobby page's control tree in code and wires taps to page handlers.
 */
namespace RalriBex.Views.Lobby {
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class NewGameLobby : global::Xamarin.Forms.ContentPage, global::System.IDisposable {
        
        /// <summary>
        /// The list and the two-column grid share row 3; only the list starts visible.
        /// </summary>
        private void InitializeComponent() {
            var resources = new ResourceDictionary();
            var rootLayout = new global::MR.Gestures.RelativeLayout();
            var mainGrid = new Grid();
            var backgroundImage = new Image();
            var advertiseBanner = new WebView();
            var filterBarGrid = new Grid();
            var gameMenuBG = new Image();
            var btnAllGames = new Image();
            var btnTexasGames = new Image();
            var btnPLOGames = new Image();
            var btn5CardsGames = new Image();
            var btn6CardsGames = new Image();
            var btn7CardsGames = new Image();
            var btnFilterGames = new Image();
            var headerGrid = new Grid();
            var hideFilterGrid = new Grid();
            var hideTblImage = new Image();
            var hideTblImage1 = new Image();
            var hideFullLabel = new Label();
            var hideFullBox = new BoxView();
            var hideEmptyTblImage = new Image();
            var hideEmptyTblImage1 = new Image();
            var hideEmptyLabel = new Label();
            var hideEmptyBox = new BoxView();
            var infoLegend = new Image();
            var tableColumnHeader = new Grid();
            var tableNameLabel = new Label();
            var typeLabel = new Label();
            var blindsStack = new StackLayout();
            var blindsLabel = new Label();
            var blindsArrow = new Image();
            var buyInStack = new StackLayout();
            var buyInLabel = new Label();
            var buyInArrow = new Image();
            var playersLabel = new Label();
            var gameTableList = new ListView(ListViewCachingStrategy.RecycleElement);
            var gameTableListTemplate = new DataTemplate();
            var gameTableGrid = new global::DLToolkit.Forms.Controls.FlowListView();
            var gameTableGridTemplate = new DataTemplate();
            var bgFrame = new BoxView();
            var noDataFoundImage = new Image();
            var filterOption = new global::RalriBex.Views.Menu.MainLobbyFilters();
            var infoLegendIcons = new global::LanmeRen.Views.Lobby.infoLegendicons();
            var menuOption = new global::RalriBex.Views.Menu.MenuOption();
            var iPhoneMenuOption = new global::RalriBex.Views.IPhone.IPhoneMenuOption();
            var pageLoader = new ActivityIndicator();
            var gestureLabel = new global::RalriBex.NativeControls.NativeLabel();
            var swipeDownIcon = new Image();

            global::Xamarin.Forms.Internals.INameScope scope = global::Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(this, scope);
            void Register(string name, Element element) {
                scope.RegisterName(name, element);
                if (element.StyleId == null) {
                    element.StyleId = name;
                }
            }
            Register("ContentPageLobby", this);
            Register("MainGrid", mainGrid);
            Register("BackgroungBG", backgroundImage);
            Register("CV_TopAdvertiseBanner", advertiseBanner);
            Register("GameMenuBG", gameMenuBG);
            Register("BtnAllGames", btnAllGames);
            Register("BtnTexasGames", btnTexasGames);
            Register("BtnPLOGames", btnPLOGames);
            Register("Btn5CardsGames", btn5CardsGames);
            Register("Btn6CardsGames", btn6CardsGames);
            Register("Btn7CardsGames", btn7CardsGames);
            Register("BtnFilterGames", btnFilterGames);
            Register("grdHideFilter", hideFilterGrid);
            Register("RB_HideTblImage", hideTblImage);
            Register("RB_HideTblImage1", hideTblImage1);
            Register("RB_HideEmpttblImage", hideEmptyTblImage);
            Register("RB_HideEmpttblImage1", hideEmptyTblImage1);
            Register("Info_Legend", infoLegend);
            Register("TableColumnHeader", tableColumnHeader);
            Register("GameTableList", gameTableList);
            Register("GameTableGrid", gameTableGrid);
            Register("BGFrame", bgFrame);
            Register("lblGameLobbyNoDataFound", noDataFoundImage);
            Register("FilterOption", filterOption);
            Register("InfoLegendIcons", infoLegendIcons);
            Register("MenuOption", menuOption);
            Register("IPhoneMenuOption", iPhoneMenuOption);
            Register("ActPageLoder", pageLoader);
            Register("lblGeastureLable", gestureLabel);
            Register("IconSwipeDownGesture", swipeDownIcon);

            this.ContentPageLobby = this;
            this.MainGrid = mainGrid;
            this.BackgroungBG = backgroundImage;
            this.CV_TopAdvertiseBanner = advertiseBanner;
            this.GameMenuBG = gameMenuBG;
            this.BtnAllGames = btnAllGames;
            this.BtnTexasGames = btnTexasGames;
            this.BtnPLOGames = btnPLOGames;
            this.Btn5CardsGames = btn5CardsGames;
            this.Btn6CardsGames = btn6CardsGames;
            this.Btn7CardsGames = btn7CardsGames;
            this.BtnFilterGames = btnFilterGames;
            this.grdHideFilter = hideFilterGrid;
            this.RB_HideTblImage = hideTblImage;
            this.RB_HideTblImage1 = hideTblImage1;
            this.RB_HideEmpttblImage = hideEmptyTblImage;
            this.RB_HideEmpttblImage1 = hideEmptyTblImage1;
            this.Info_Legend = infoLegend;
            this.TableColumnHeader = tableColumnHeader;
            this.GameTableList = gameTableList;
            this.GameTableGrid = gameTableGrid;
            this.BGFrame = bgFrame;
            this.lblGameLobbyNoDataFound = noDataFoundImage;
            this.FilterOption = filterOption;
            this.InfoLegendIcons = infoLegendIcons;
            this.MenuOption = menuOption;
            this.IPhoneMenuOption = iPhoneMenuOption;
            this.ActPageLoder = pageLoader;
            this.lblGeastureLable = gestureLabel;
            this.IconSwipeDownGesture = swipeDownIcon;

            resources.Add("TableNameColor", new global::RalriBex.UtilityClasses.GameLobbyColorConverter());
            resources.Add("AssignStarImage", new global::RalriBex.UtilityClasses.VIPStarImgConverter());
            resources.Add("ConverterDict2Img", new global::RalriBex.UtilityClasses.ConverterDict2Img());
            resources.Add("SetProfileImage", new global::RalriBex.UtilityClasses.ProfileImageFromURL());
            resources.Add("GameIDToGameTypeIconConverter", new global::RalriBex.UtilityClasses.GameIDToGameTypeIconConverter());
            resources.Add("BigNumberToKMBConverter", new global::RalriBex.UtilityClasses.BigNumberToKMBConverter());
            this.Resources = resources;
            this.BackgroundColor = new Color(0D, 0D, 0D, 1D);
            this.SetValue(global::Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            this.ControlTemplate = (ControlTemplate)Application.Current.Resources["NavigationBarTemplate"];

            rootLayout.Rotated += this.Cell_Rotated;

            mainGrid.RowSpacing = 0D;
            mainGrid.ColumnSpacing = 0D;
            global::Xamarin.Forms.RelativeLayout.SetWidthConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Width));
            global::Xamarin.Forms.RelativeLayout.SetHeightConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Height));
            var mainGridTap = new TapGestureRecognizer();
            mainGridTap.Tapped += this.OnImageBGTap;
            mainGrid.GestureRecognizers.Add(mainGridTap);
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(77, GridUnitType.Star) });

            backgroundImage.SetBinding(Image.SourceProperty, new Binding(".", source: global::RalriBex.UtilityClasses.AnimationCLS.GameLobbyBG));
            backgroundImage.Aspect = Aspect.Fill;
            Grid.SetRow(backgroundImage, 0);
            Grid.SetRowSpan(backgroundImage, 4);
            Grid.SetColumn(backgroundImage, 0);
            Grid.SetColumnSpan(backgroundImage, 3);
            global::Xamarin.Forms.RelativeLayout.SetWidthConstraint(backgroundImage, Constraint.RelativeToParent(parent => parent.Width));
            global::Xamarin.Forms.RelativeLayout.SetHeightConstraint(backgroundImage, Constraint.RelativeToParent(parent => parent.Height));
            mainGrid.Children.Add(backgroundImage);

            advertiseBanner.BackgroundColor = new Color(0.062745101749897D, 0.062745101749897D, 0.062745101749897D, 1D);
            advertiseBanner.IsEnabled = false;
            advertiseBanner.HorizontalOptions = LayoutOptions.FillAndExpand;
            advertiseBanner.VerticalOptions = LayoutOptions.FillAndExpand;
            advertiseBanner.Margin = new Thickness(0D, 0D, 0D, 2D);
            Grid.SetRow(advertiseBanner, 0);
            Grid.SetColumn(advertiseBanner, 0);
            Grid.SetColumnSpan(advertiseBanner, 3);
            mainGrid.Children.Add(advertiseBanner);

            filterBarGrid.ColumnSpacing = 0D;
            filterBarGrid.RowSpacing = 0D;
            Grid.SetRow(filterBarGrid, 1);
            Grid.SetColumn(filterBarGrid, 0);
            Grid.SetColumnSpan(filterBarGrid, 3);
            filterBarGrid.Margin = new Thickness(0D, 0D, 0D, 0D);
            var filterBarTap = new TapGestureRecognizer();
            filterBarTap.Tapped += this.OnImageBGTap;
            filterBarGrid.GestureRecognizers.Add(filterBarTap);
            filterBarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            for (int i = 0; i < 6; i++) {
                filterBarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18.66, GridUnitType.Star) });
            }
            filterBarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16.66, GridUnitType.Star) });
            filterBarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            filterBarGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });

            gameMenuBG.Source = ImageSource.FromFile("Menubarbg");
            Grid.SetRow(gameMenuBG, 0);
            Grid.SetColumn(gameMenuBG, 0);
            Grid.SetColumnSpan(gameMenuBG, 9);
            gameMenuBG.VerticalOptions = LayoutOptions.Center;
            gameMenuBG.Aspect = Aspect.Fill;
            filterBarGrid.Children.Add(gameMenuBG);

            void SetupTabButton(Image button, string sourcePath, int column, EventHandler tapped) {
                button.SetBinding(Image.SourceProperty, sourcePath);
                button.VerticalOptions = LayoutOptions.Center;
                Grid.SetRow(button, 0);
                Grid.SetColumn(button, column);
                button.Aspect = Aspect.Fill;
                var tap = new TapGestureRecognizer();
                tap.Tapped += tapped;
                button.GestureRecognizers.Add(tap);
                filterBarGrid.Children.Add(button);
            }
            SetupTabButton(btnAllGames, "ImageAllSource", 1, this.OnTabAll_Tapped);
            SetupTabButton(btnTexasGames, "ImageTexasSource", 2, this.OnTabTexas_Tapped);
            SetupTabButton(btnPLOGames, "ImagePLOSource", 3, this.OnTabPLO_Tapped);
            SetupTabButton(btn5CardsGames, "Image5CardsSource", 4, this.OnTab5Card_Tapped);
            SetupTabButton(btn6CardsGames, "Image6CardsSource", 5, this.OnTab6Card_Tapped);
            SetupTabButton(btn7CardsGames, "Image7CardsSource", 6, this.OnTab7Card_Tapped);
            SetupTabButton(btnFilterGames, "ImageFilterSource", 7, this.OnTabFilter_Tapped);
            mainGrid.Children.Add(filterBarGrid);

            headerGrid.ColumnSpacing = 5D;
            headerGrid.RowSpacing = 2D;
            Grid.SetRow(headerGrid, 2);
            Grid.SetColumn(headerGrid, 0);
            Grid.SetColumnSpan(headerGrid, 3);
            headerGrid.ColumnDefinitions = new ColumnDefinitionCollection {
                new ColumnDefinition { Width = new GridLength(10) },
                new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(10) }
            };
            headerGrid.RowDefinitions = new RowDefinitionCollection {
                new RowDefinition { Height = new GridLength(7.5, GridUnitType.Star) },
                new RowDefinition { Height = new GridLength(4, GridUnitType.Star) }
            };

            Grid.SetRow(hideFilterGrid, 0);
            Grid.SetColumn(hideFilterGrid, 1);
            Grid.SetColumnSpan(hideFilterGrid, 3);
            hideFilterGrid.VerticalOptions = LayoutOptions.CenterAndExpand;
            hideFilterGrid.ColumnDefinitions = new ColumnDefinitionCollection {
                new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
            };

            void SetupCheckImage(Image image, int column, string source, double opacity) {
                Grid.SetRow(image, 0);
                Grid.SetColumn(image, column);
                image.HorizontalOptions = LayoutOptions.Start;
                image.VerticalOptions = LayoutOptions.CenterAndExpand;
                image.Source = ImageSource.FromFile(source);
                image.Opacity = opacity;
                image.HeightRequest = 16D;
                image.WidthRequest = 16D;
                image.Margin = new Thickness(0D, 2D, 0D, 0D);
                hideFilterGrid.Children.Add(image);
            }
            void SetupHideLabel(Label label, int column, string text) {
                Grid.SetRow(label, 0);
                Grid.SetColumn(label, column);
                label.HorizontalOptions = LayoutOptions.Start;
                label.VerticalOptions = LayoutOptions.CenterAndExpand;
                label.TextColor = new Color(1D, 0.9215686321258545D, 0.30588236451148987D, 1D);
                label.Text = text;
                label.FontSize = 12D;
                label.Margin = new Thickness(24D, 2D, 0D, 0D);
                hideFilterGrid.Children.Add(label);
            }

            SetupCheckImage(hideTblImage, 0, "CheckLobbyFilter1", 1D);
            SetupCheckImage(hideTblImage1, 0, "CheckLobbyFilter2", 0D);
            SetupHideLabel(hideFullLabel, 0, "Hide Full Tables");
            Grid.SetRow(hideFullBox, 0);
            Grid.SetColumn(hideFullBox, 0);
            hideFullBox.Margin = new Thickness(0D, 8D, 15D, 5D);
            hideFullBox.BackgroundColor = Color.Transparent;
            var hideFullTap = new TapGestureRecognizer();
            hideFullTap.Tapped += this.OnHidefullTblClick;
            hideFullBox.GestureRecognizers.Add(hideFullTap);
            hideFilterGrid.Children.Add(hideFullBox);

            SetupCheckImage(hideEmptyTblImage, 1, "CheckLobbyFilter1", 1D);
            SetupCheckImage(hideEmptyTblImage1, 1, "CheckLobbyFilter2", 0D);
            SetupHideLabel(hideEmptyLabel, 1, "Hide Empty Tables");
            Grid.SetRow(hideEmptyBox, 0);
            Grid.SetColumn(hideEmptyBox, 1);
            hideEmptyBox.Margin = new Thickness(0D, 8D, 15D, 5D);
            var hideEmptyTap = new TapGestureRecognizer();
            hideEmptyTap.Tapped += this.OnHideEmpTblClick;
            hideEmptyBox.GestureRecognizers.Add(hideEmptyTap);
            hideFilterGrid.Children.Add(hideEmptyBox);

            Grid.SetRow(infoLegend, 0);
            Grid.SetColumn(infoLegend, 3);
            infoLegend.HorizontalOptions = LayoutOptions.CenterAndExpand;
            infoLegend.VerticalOptions = LayoutOptions.CenterAndExpand;
            infoLegend.Source = ImageSource.FromFile("IconInfo");
            infoLegend.Opacity = 1D;
            infoLegend.HeightRequest = 19D;
            infoLegend.WidthRequest = 19D;
            var infoLegendTap = new TapGestureRecognizer();
            infoLegendTap.Tapped += this.OnInfo_LegendClick;
            infoLegend.GestureRecognizers.Add(infoLegendTap);
            hideFilterGrid.Children.Add(infoLegend);
            headerGrid.Children.Add(hideFilterGrid);

            Grid.SetRow(tableColumnHeader, 1);
            Grid.SetColumn(tableColumnHeader, 1);
            Grid.SetColumnSpan(tableColumnHeader, 3);
            tableColumnHeader.VerticalOptions = LayoutOptions.EndAndExpand;
            tableColumnHeader.BackgroundColor = Color.Transparent;
            tableColumnHeader.ColumnDefinitions = new ColumnDefinitionCollection {
                new ColumnDefinition { Width = new GridLength(3.6, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(2.1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(2.4, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1.8, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(1.5, GridUnitType.Star) }
            };
            tableColumnHeader.IsVisible = true;

            FormattedString HeaderText(string text) {
                var span = new Span();
                span.FontFamily = "RobotoRegular";
                span.TextColor = Color.White;
                span.FontSize = 12D;
                span.Text = text;
                var formatted = new FormattedString();
                formatted.Spans.Add(span);
                return formatted;
            }

            Grid.SetColumn(tableNameLabel, 0);
            tableNameLabel.VerticalOptions = LayoutOptions.StartAndExpand;
            tableNameLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            tableNameLabel.Margin = new Thickness(0D, 0D, 0D, 0D);
            tableNameLabel.FormattedText = HeaderText("Table Name");
            tableColumnHeader.Children.Add(tableNameLabel);

            Grid.SetColumn(typeLabel, 1);
            typeLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            typeLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            typeLabel.Margin = new Thickness(0D, 0D, 0D, 0D);
            typeLabel.FormattedText = HeaderText("Type");
            tableColumnHeader.Children.Add(typeLabel);

            Grid.SetColumn(blindsStack, 2);
            blindsStack.Orientation = StackOrientation.Horizontal;
            blindsStack.Spacing = 0D;
            blindsStack.VerticalOptions = LayoutOptions.CenterAndExpand;
            blindsStack.HorizontalOptions = LayoutOptions.StartAndExpand;
            var blindsTap = new TapGestureRecognizer();
            blindsTap.Tapped += this.OnBlindAscDescTap;
            blindsTap.NumberOfTapsRequired = 1;
            blindsStack.GestureRecognizers.Add(blindsTap);
            blindsLabel.FormattedText = HeaderText("Blinds");
            blindsStack.Children.Add(blindsLabel);
            blindsArrow.Source = ImageSource.FromFile("DropDownArrow");
            blindsArrow.VerticalOptions = LayoutOptions.EndAndExpand;
            blindsStack.Children.Add(blindsArrow);
            tableColumnHeader.Children.Add(blindsStack);

            Grid.SetColumn(buyInStack, 3);
            buyInStack.Orientation = StackOrientation.Horizontal;
            buyInStack.Spacing = 0D;
            buyInStack.VerticalOptions = LayoutOptions.CenterAndExpand;
            buyInStack.HorizontalOptions = LayoutOptions.StartAndExpand;
            var buyInTap = new TapGestureRecognizer();
            buyInTap.Tapped += this.OnBuyInAscDescTap;
            buyInTap.NumberOfTapsRequired = 1;
            buyInStack.GestureRecognizers.Add(buyInTap);
            buyInLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            buyInLabel.FormattedText = HeaderText("Buy-in");
            buyInStack.Children.Add(buyInLabel);
            buyInArrow.Source = ImageSource.FromFile("DropDownArrow");
            buyInArrow.VerticalOptions = LayoutOptions.EndAndExpand;
            buyInStack.Children.Add(buyInArrow);
            tableColumnHeader.Children.Add(buyInStack);

            Grid.SetColumn(playersLabel, 4);
            playersLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            playersLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            playersLabel.FormattedText = HeaderText("Players");
            tableColumnHeader.Children.Add(playersLabel);
            headerGrid.Children.Add(tableColumnHeader);
            mainGrid.Children.Add(headerGrid);

            gameTableList.BackgroundColor = Color.Transparent;
            Grid.SetRow(gameTableList, 3);
            Grid.SetColumn(gameTableList, 0);
            Grid.SetColumnSpan(gameTableList, 3);
            gameTableList.IsVisible = true;
            gameTableList.IsPullToRefreshEnabled = true;
            gameTableList.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            gameTableList.SetBinding(ListView.RefreshCommandProperty, "FlowListRefreshCommand");
            gameTableList.ItemTapped += this.Handle_ItemTapped;
            gameTableList.SeparatorVisibility = SeparatorVisibility.Default;
            gameTableList.SeparatorColor = Color.Transparent;
            gameTableList.HasUnevenRows = true;
            gameTableList.Margin = new Thickness(0D, 10D, 0D, 0D);
            var gameTableListLoader = new GameTableListItemTemplate();
            gameTableListLoader.parentValues = new object[] { gameTableListTemplate, gameTableList, mainGrid, rootLayout, this };
            gameTableListLoader.root = this;
            ((global::Xamarin.Forms.Internals.IDataTemplate)gameTableListTemplate).LoadTemplate = new Func<object>(gameTableListLoader.LoadDataTemplate);
            gameTableList.ItemTemplate = gameTableListTemplate;
            mainGrid.Children.Add(gameTableList);

            gameTableGrid.BackgroundColor = Color.Transparent;
            Grid.SetRow(gameTableGrid, 3);
            Grid.SetColumn(gameTableGrid, 0);
            Grid.SetColumnSpan(gameTableGrid, 3);
            gameTableGrid.IsVisible = false;
            gameTableGrid.SeparatorVisibility = SeparatorVisibility.Default;
            gameTableGrid.HasUnevenRows = true;
            gameTableGrid.SetValue(global::DLToolkit.Forms.Controls.FlowListView.FlowColumnCountProperty, new int?(2));
            gameTableGrid.FlowItemTapped += this.Handle_ItemTapped;
            var gameTableGridLoader = new GameTableGridItemTemplate();
            gameTableGridLoader.parentValues = new object[] { gameTableGridTemplate, gameTableGrid, mainGrid, rootLayout, this };
            gameTableGridLoader.root = this;
            ((global::Xamarin.Forms.Internals.IDataTemplate)gameTableGridTemplate).LoadTemplate = new Func<object>(gameTableGridLoader.LoadDataTemplate);
            gameTableGrid.SetValue(global::DLToolkit.Forms.Controls.FlowListView.FlowColumnTemplateProperty, gameTableGridTemplate);
            mainGrid.Children.Add(gameTableGrid);

            bgFrame.SetBinding(VisualElement.IsVisibleProperty, "IsBGFrameVisible");
            Grid.SetRow(bgFrame, 0);
            Grid.SetColumn(bgFrame, 0);
            Grid.SetColumnSpan(bgFrame, 3);
            Grid.SetRowSpan(bgFrame, 4);
            bgFrame.BackgroundColor = new Color(0.027450980618596077D, 0.0313725508749485D, 0.03921568766236305D, 0.6000000238418579D);
            mainGrid.Children.Add(bgFrame);

            Grid.SetRow(noDataFoundImage, 3);
            Grid.SetColumn(noDataFoundImage, 0);
            Grid.SetColumnSpan(noDataFoundImage, 3);
            noDataFoundImage.Source = ImageSource.FromFile("NoDataFound");
            noDataFoundImage.SetBinding(VisualElement.IsVisibleProperty, "IsShowNoDataFoundIcon");
            noDataFoundImage.WidthRequest = 218D;
            noDataFoundImage.HeightRequest = 100D;
            noDataFoundImage.HorizontalOptions = LayoutOptions.Center;
            noDataFoundImage.VerticalOptions = LayoutOptions.Center;
            mainGrid.Children.Add(noDataFoundImage);

            Grid.SetRow(filterOption, 2);
            Grid.SetRowSpan(filterOption, 2);
            filterOption.HeightRequest = 500D;
            Grid.SetColumn(filterOption, 1);
            Grid.SetColumnSpan(filterOption, 2);
            filterOption.HorizontalOptions = LayoutOptions.End;
            filterOption.VerticalOptions = LayoutOptions.StartAndExpand;
            filterOption.SetBinding(VisualElement.IsVisibleProperty, "IsFilterVisible");
            filterOption.ItemClicked_Reset += this.ItemClicked_Reset;
            filterOption.Margin = new Thickness(0D, 5D, 0D, 10D);
            mainGrid.Children.Add(filterOption);

            Grid.SetRow(infoLegendIcons, 2);
            Grid.SetRowSpan(infoLegendIcons, 2);
            infoLegendIcons.HeightRequest = 500D;
            infoLegendIcons.WidthRequest = 280D;
            Grid.SetColumn(infoLegendIcons, 0);
            Grid.SetColumnSpan(infoLegendIcons, 3);
            infoLegendIcons.HorizontalOptions = LayoutOptions.End;
            infoLegendIcons.VerticalOptions = LayoutOptions.StartAndExpand;
            infoLegendIcons.SetBinding(VisualElement.IsVisibleProperty, "IsLegendinfoVisible");
            infoLegendIcons.Margin = new Thickness(0D, 25D, 30D, 0D);
            mainGrid.Children.Add(infoLegendIcons);

            Grid.SetRow(menuOption, 0);
            Grid.SetRowSpan(menuOption, 4);
            Grid.SetColumn(menuOption, 0);
            Grid.SetColumnSpan(menuOption, 2);
            menuOption.HorizontalOptions = LayoutOptions.Start;
            menuOption.VerticalOptions = LayoutOptions.Start;
            menuOption.Margin = new Thickness(0D, 0D, 0D, 50D);
            menuOption.SetBinding(VisualElement.IsVisibleProperty, "IsMenuVisible");
            menuOption.OnMenuClicked += new global::RalriBex.Views.Menu.GlobalMenunDelegate(this.MenuOption_OnMenuClicked);
            mainGrid.Children.Add(menuOption);

            Grid.SetRow(iPhoneMenuOption, 0);
            Grid.SetRowSpan(iPhoneMenuOption, 4);
            Grid.SetColumn(iPhoneMenuOption, 0);
            Grid.SetColumnSpan(iPhoneMenuOption, 2);
            iPhoneMenuOption.HeightRequest = 100D;
            iPhoneMenuOption.WidthRequest = 650D;
            iPhoneMenuOption.HorizontalOptions = LayoutOptions.Start;
            iPhoneMenuOption.VerticalOptions = LayoutOptions.Start;
            iPhoneMenuOption.SetBinding(VisualElement.IsVisibleProperty, "IsIPhoneMenuVisible");
            iPhoneMenuOption.OnMenuClicked += new global::RalriBex.Views.Menu.GlobalMenunDelegate(this.MenuOption_OnMenuClicked);
            mainGrid.Children.Add(iPhoneMenuOption);

            Grid.SetRow(pageLoader, 3);
            Grid.SetColumn(pageLoader, 0);
            Grid.SetColumnSpan(pageLoader, 3);
            pageLoader.HorizontalOptions = LayoutOptions.Center;
            pageLoader.VerticalOptions = LayoutOptions.Center;
            pageLoader.Color = Color.White;
            pageLoader.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            pageLoader.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            mainGrid.Children.Add(pageLoader);

            Grid.SetRow(gestureLabel, 3);
            Grid.SetColumn(gestureLabel, 0);
            Grid.SetColumnSpan(gestureLabel, 3);
            gestureLabel.Text = "Drag down to change view";
            gestureLabel.TextColor = Color.White;
            gestureLabel.FontSize = 15D;
            gestureLabel.Margin = new Thickness(0D, -150D, 0D, 0D);
            gestureLabel.HorizontalTextAlignment = TextAlignment.Center;
            gestureLabel.VerticalTextAlignment = TextAlignment.Center;
            gestureLabel.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleGestureAnimation");
            mainGrid.Children.Add(gestureLabel);

            Grid.SetRow(swipeDownIcon, 3);
            Grid.SetColumn(swipeDownIcon, 0);
            Grid.SetColumnSpan(swipeDownIcon, 3);
            swipeDownIcon.Source = ImageSource.FromFile("Navigator_DragDown.png");
            swipeDownIcon.WidthRequest = 120D;
            swipeDownIcon.HeightRequest = 120D;
            swipeDownIcon.HorizontalOptions = LayoutOptions.Center;
            swipeDownIcon.VerticalOptions = LayoutOptions.Center;
            swipeDownIcon.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleGestureAnimation");
            mainGrid.Children.Add(swipeDownIcon);

            ((System.Collections.Generic.ICollection<View>)rootLayout.Children).Add(mainGrid);
            this.Content = rootLayout;
        }
    }
}
