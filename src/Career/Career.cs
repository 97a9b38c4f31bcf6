/*
 * Builds the career page in code: a header with a close icon, the game-type menu, and a grid of
 * four equal column headings above a session list that spans all four columns. The constructor and
 * a type chosen in CareerMainMenu both call ShowSessions, which awaits the view model's load
 * before pointing the list at its CareerSessionList. Errors from loading or closing go to the
 * trace log rather than propagating.
 */
using System;
using RalriBex.LanguageHelpers;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.Profile;
using RalriBex.Views.Menu;
using Xamarin.Forms;

namespace RalriBex.Views.Career
{
    /// <summary>The player's career: the game type picked in CareerMainMenu and that type's sessions from the server.</summary>
    public partial class Career
    {
        ProfilePageViewModel vm = new ProfilePageViewModel();
        private Label lblCareerHeader;
        private Image ImgClosePage;
        private CareerMainMenu CareerMenu;
        private ListView SessionList;

        public Career()
        {
            InitializeComponent();
            // The menu starts with Texas Holdem picked.
            ShowSessions("CashGameTexas");
        }

        private void InitializeComponent()
        {
            BackgroundColor = Color.FromHex("#121212");
            NavigationPage.SetHasNavigationBar(this, false);

            var header = new Grid { HeightRequest = 50, BackgroundColor = Color.FromHex("#202020") };
            lblCareerHeader = new Label { Text = Translate("lblCareer"), FontSize = 20, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            lblCareerHeader.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            header.Children.Add(lblCareerHeader);
            ImgClosePage = new Image { WidthRequest = 40, HeightRequest = 40, HorizontalOptions = LayoutOptions.End, Margin = new Thickness(5) };
            ImgClosePage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePage;
            ImgClosePage.GestureRecognizers.Add(closeTap);
            header.Children.Add(ImgClosePage);

            CareerMenu = new CareerMainMenu { Margin = new Thickness(5, 10, 5, 0) };
            CareerMenu.ClubItemClicked += ShowSessions;

            Cardcontainer = new Grid { RowSpacing = 0, ColumnSpacing = 0, Margin = new Thickness(5, 0, 5, 0), VerticalOptions = LayoutOptions.FillAndExpand };
            Cardcontainer.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
            Cardcontainer.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            string[] columns = { "lblDate", "lblSession", "lblHands", "lblBalance" };
            for (int i = 0; i < columns.Length; i++)
            {
                Cardcontainer.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
                Cardcontainer.Children.Add(new Label { Text = Translate(columns[i]), TextColor = Color.FromHex("#ADAFAE"), FontSize = 13, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center }, i, 0);
            }
            SessionList = new ListView { ItemTemplate = CreateSessionTemplate(), RowHeight = 35, SeparatorVisibility = SeparatorVisibility.None, BackgroundColor = Color.Transparent };
            Cardcontainer.Children.Add(SessionList, 0, 4, 1, 2);

            mainLayout = new StackLayout { Spacing = 0, Children = { header, CareerMenu, Cardcontainer } };
            Content = mainLayout;
        }

        /// <summary>Loads and shows the sessions of a game type.</summary>
        async void ShowSessions(string gameType)
        {
            try
            {
                await vm.ShowCareerSessions(gameType);
                // Assigned only after the load completes; if the load throws, the list keeps its
                // previous items.
                SessionList.ItemsSource = vm.CareerSessionList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Career-ShowSessions " + ex.Message);
            }
        }

        async void OnBtnClosePage(object sender, EventArgs args)
        {
            try
            {
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Career-OnBtnClosePage " + ex.Message);
            }
        }

        private static string Translate(string key)
        {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }
    }
}
