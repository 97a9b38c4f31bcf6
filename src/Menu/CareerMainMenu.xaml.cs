/*
 * Runs a collapsible game-type menu with a "Ring Game" section and a "Tournament" section, where
 * each option is a pair of images: a plain one and a picked one whose name ends in 1. Each click
 * handler shows the clicked option's picked image, resets every other pair to its plain image, and
 * then raises ClubItemClicked with a fixed key string for that game type. The menu only tracks
 * which option looks selected and leaves acting on the choice to the subscriber. Most cash-game
 * handlers write all twelve pairs one by one behind a guard, while the run-it-twice 7-card and
 * both tournament handlers go through SelectOption, which loops over the same pairs. The two
 * section headers change only visibility, so a picked option keeps its highlight while its section
 * is collapsed.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RoundedBoxView.Forms.Plugin.Abstractions;

namespace RalriBex.Views.Menu
{
    /// <summary>Receives the key of the game type picked in CareerMainMenu.</summary>
    public delegate void CareerMenuDelegate(string key);

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CareerMainMenu : ContentView
    {
        /// <summary>
        /// Raised at the end of every option handler with that option's key, including on a repeat
        /// tap of the option already picked. The handlers invoke it directly, so a subscriber is
        /// expected to be attached before any option can be tapped.
        /// </summary>
        public event CareerMenuDelegate ClubItemClicked;

        public CareerMainMenu()
        {
            // Must run first: it creates the named elements (LobbyMenu, GlobalMenu, the arrows and
            // every image pair) that the lines below and all handlers use.
            InitializeComponent();

            // Makes bindings declared in the XAML resolve against this control's own members
            // instead of a context inherited from the parent.
            BindingContext = this;

            // The lobby menu starts shown and the global menu hidden; the section headers toggle
            // them (OnLobbyClick, OnGlobalClick).
            LobbyMenu.IsVisible = true;
            GlobalMenu.IsVisible = false;

        }
        /// <summary>
        /// Ring-game Texas option. If its picked image is hidden, it shows it and sets the other
        /// eleven pairs to plain, including the tournament pairs.
        /// </summary>
        private void OnCashGameTexasClick(object sender, EventArgs args)
        {
            // Opacity 0 on the picked image means this option is not yet selected. On a repeat tap
            // the whole block is skipped and nothing is redrawn, but the event below still fires.
            if (RB_TexasImageLB1.Opacity == 0)
            {
                RB_TexasImageLB1.Opacity = 1;
                RB_TexasImageLB.Opacity = 0;
                RB_OmahaImageLB.Opacity = 1;
                RB_OmahaImageLB1.Opacity = 0;
                RB_MTTGTImage.Opacity = 1;
                RB_MTTGTImage1.Opacity = 0;
                RB_SNGGTImage.Opacity = 1;
                RB_SNGGTImage1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_ORIT.Opacity = 1;
                RB_ORIT1.Opacity = 0;
                RB_O5Card.Opacity = 1;
                RB_O5Card1.Opacity = 0;
                RB_ORIT5Card.Opacity = 1;
                RB_ORIT5Card1.Opacity = 0;
                RB_O6Card.Opacity = 1;
                RB_O6Card1.Opacity = 0;
                RB_ORIT6Card.Opacity = 1;
                RB_ORIT6Card1.Opacity = 0;
                RB_O7Card.Opacity = 1;
                RB_O7Card1.Opacity = 0;
                RB_ORIT7Card.Opacity = 1;
                RB_ORIT7Card1.Opacity = 0;

            }
            // Keys are passed exactly as written here, and listeners must compare against these
            // literal strings.
            ClubItemClicked("CashGameTexas");
        }
        /// <summary>
        /// Omaha counterpart of the Texas handler. Its guard tests RB_OmahaImageLB1, and it resets
        /// the same eleven other pairs.
        /// </summary>
        private void OnCashGameOmahaClick(object sender, EventArgs args)
        {
            if (RB_OmahaImageLB1.Opacity == 0)
            {
                RB_OmahaImageLB1.Opacity = 1;
                RB_OmahaImageLB.Opacity = 0;
                RB_TexasImageLB.Opacity = 1;
                RB_TexasImageLB1.Opacity = 0;
                RB_MTTGTImage.Opacity = 1;
                RB_MTTGTImage1.Opacity = 0;
                RB_SNGGTImage.Opacity = 1;
                RB_SNGGTImage1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_ORIT.Opacity = 1;
                RB_ORIT1.Opacity = 0;
                RB_O5Card.Opacity = 1;
                RB_O5Card1.Opacity = 0;
                RB_ORIT5Card.Opacity = 1;
                RB_ORIT5Card1.Opacity = 0;
                RB_O6Card.Opacity = 1;
                RB_O6Card1.Opacity = 0;
                RB_ORIT6Card.Opacity = 1;
                RB_ORIT6Card1.Opacity = 0;
                RB_O7Card.Opacity = 1;
                RB_O7Card1.Opacity = 0;
                RB_ORIT7Card.Opacity = 1;
                RB_ORIT7Card1.Opacity = 0;
            }
            ClubItemClicked("CashGameOmaha");
        }
        /// <summary>
        /// Texas run-it-twice, the RB_TRIT pair. Its key ends in "RTI", while the 5-, 6- and 7-card
        /// Omaha run-it-twice keys end in "RIT", so each string must be matched as it stands.
        /// </summary>
        private void OnCashGameTexasRITClick(object sender, EventArgs args)
        {
            // Same guard pattern: the resets below happen only when RB_TRIT1 is hidden.
            if (RB_TRIT1.Opacity == 0)
            {
                RB_TRIT.Opacity = 0;
                RB_TRIT1.Opacity = 1;
                RB_OmahaImageLB.Opacity = 1;
                RB_OmahaImageLB1.Opacity = 0;
                RB_TexasImageLB.Opacity = 1;
                RB_TexasImageLB1.Opacity = 0;
                RB_MTTGTImage.Opacity = 1;
                RB_MTTGTImage1.Opacity = 0;
                RB_SNGGTImage.Opacity = 1;
                RB_SNGGTImage1.Opacity = 0;
                RB_ORIT.Opacity = 1;
                RB_ORIT1.Opacity = 0;
                RB_O5Card.Opacity = 1;
                RB_O5Card1.Opacity = 0;
                RB_ORIT5Card.Opacity = 1;
                RB_ORIT5Card1.Opacity = 0;
                RB_O6Card.Opacity = 1;
                RB_O6Card1.Opacity = 0;
                RB_ORIT6Card.Opacity = 1;
                RB_ORIT6Card1.Opacity = 0;
                RB_O7Card.Opacity = 1;
                RB_O7Card1.Opacity = 0;
                RB_ORIT7Card.Opacity = 1;
                RB_ORIT7Card1.Opacity = 0;
            }
            ClubItemClicked("CashGameTexasRTI");
        }
        /// <summary>
        /// Omaha run-it-twice, the RB_ORIT pair. Its key also ends in "RTI".
        /// </summary>
        private void OnCashGameOmahaRITClick(object sender, EventArgs args)
        {
            if (RB_ORIT1.Opacity == 0)
            {
                RB_ORIT.Opacity = 0;
                RB_ORIT1.Opacity = 1;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_OmahaImageLB.Opacity = 1;
                RB_OmahaImageLB1.Opacity = 0;
                RB_TexasImageLB.Opacity = 1;
                RB_TexasImageLB1.Opacity = 0;
                RB_MTTGTImage.Opacity = 1;
                RB_MTTGTImage1.Opacity = 0;
                RB_SNGGTImage.Opacity = 1;
                RB_SNGGTImage1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_O5Card.Opacity = 1;
                RB_O5Card1.Opacity = 0;
                RB_ORIT5Card.Opacity = 1;
                RB_ORIT5Card1.Opacity = 0;
                RB_O6Card.Opacity = 1;
                RB_O6Card1.Opacity = 0;
                RB_ORIT6Card.Opacity = 1;
                RB_ORIT6Card1.Opacity = 0;
                RB_O7Card.Opacity = 1;
                RB_O7Card1.Opacity = 0;
                RB_ORIT7Card.Opacity = 1;
                RB_ORIT7Card1.Opacity = 0;
            }
            ClubItemClicked("CashGameOmahaRTI");
        }
        /// <summary>
        /// 5-card Omaha. It flips its own pair first, then its run-it-twice sibling, and then
        /// resets every remaining pair.
        /// </summary>
        private void OnCashGameOmaha5CardClick(object sender, EventArgs args)
        {
            if (RB_O5Card1.Opacity == 0)
            {
                RB_O5Card.Opacity = 0;
                RB_O5Card1.Opacity = 1;
                RB_ORIT5Card.Opacity = 1;
                RB_ORIT5Card1.Opacity = 0;

                RB_ORIT.Opacity = 1;
                RB_ORIT1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_OmahaImageLB.Opacity = 1;
                RB_OmahaImageLB1.Opacity = 0;
                RB_TexasImageLB.Opacity = 1;
                RB_TexasImageLB1.Opacity = 0;
                RB_MTTGTImage.Opacity = 1;
                RB_MTTGTImage1.Opacity = 0;
                RB_SNGGTImage.Opacity = 1;
                RB_SNGGTImage1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_O6Card.Opacity = 1;
                RB_O6Card1.Opacity = 0;
                RB_ORIT6Card.Opacity = 1;
                RB_ORIT6Card1.Opacity = 0;
                RB_O7Card.Opacity = 1;
                RB_O7Card1.Opacity = 0;
                RB_ORIT7Card.Opacity = 1;
                RB_ORIT7Card1.Opacity = 0;
            }
            // A repeat tap also reaches this line, because the call sits outside the guard.
            ClubItemClicked("CashGameOmaha5Card");
        }
        /// <summary>
        /// 5-card Omaha run-it-twice. It mirrors the 5-card handler with the two pairs swapped:
        /// RB_ORIT5Card becomes picked and RB_O5Card becomes plain.
        /// </summary>
        private void OnCashGameOmahaRIT5CardClick(object sender, EventArgs args)
        {
            if (RB_ORIT5Card1.Opacity == 0)
            {
                RB_ORIT5Card.Opacity = 0;
                RB_ORIT5Card1.Opacity = 1;
                RB_O5Card.Opacity = 1;
                RB_O5Card1.Opacity = 0;
                RB_ORIT.Opacity = 1;
                RB_ORIT1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_OmahaImageLB.Opacity = 1;
                RB_OmahaImageLB1.Opacity = 0;
                RB_TexasImageLB.Opacity = 1;
                RB_TexasImageLB1.Opacity = 0;
                RB_MTTGTImage.Opacity = 1;
                RB_MTTGTImage1.Opacity = 0;
                RB_SNGGTImage.Opacity = 1;
                RB_SNGGTImage1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_O6Card.Opacity = 1;
                RB_O6Card1.Opacity = 0;
                RB_ORIT6Card.Opacity = 1;
                RB_ORIT6Card1.Opacity = 0;
                RB_O7Card.Opacity = 1;
                RB_O7Card1.Opacity = 0;
                RB_ORIT7Card.Opacity = 1;
                RB_ORIT7Card1.Opacity = 0;
            }
            ClubItemClicked("CashGameOmahaRIT5Card");
        }

        /// <summary>
        /// 6-card Omaha. Like the other manual handlers, it writes all twelve pairs, so only this
        /// pair ends up showing its picked image.
        /// </summary>
        private void OnCashGameOmaha6CardClick(object sender, EventArgs args)
        {
            if (RB_O6Card1.Opacity == 0)
            {
                RB_O6Card.Opacity = 0;
                RB_O6Card1.Opacity = 1;
                RB_ORIT6Card.Opacity = 1;
                RB_ORIT6Card1.Opacity = 0;

                RB_O5Card.Opacity = 1;
                RB_O5Card1.Opacity = 0;
                RB_ORIT5Card.Opacity = 1;
                RB_ORIT5Card1.Opacity = 0;

                RB_ORIT.Opacity = 1;
                RB_ORIT1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_OmahaImageLB.Opacity = 1;
                RB_OmahaImageLB1.Opacity = 0;
                RB_TexasImageLB.Opacity = 1;
                RB_TexasImageLB1.Opacity = 0;
                RB_MTTGTImage.Opacity = 1;
                RB_MTTGTImage1.Opacity = 0;
                RB_SNGGTImage.Opacity = 1;
                RB_SNGGTImage1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_O7Card.Opacity = 1;
                RB_O7Card1.Opacity = 0;
                RB_ORIT7Card.Opacity = 1;
                RB_ORIT7Card1.Opacity = 0;
            }
            ClubItemClicked("CashGameOmaha6Card");
        }
        /// <summary>
        /// 6-card Omaha run-it-twice, the mirror of the 6-card handler.
        /// </summary>
        private void OnCashGameOmahaRIT6CardClick(object sender, EventArgs args)
        {
            if (RB_ORIT6Card1.Opacity == 0)
            {
                RB_ORIT6Card.Opacity = 0;
                RB_ORIT6Card1.Opacity = 1;
                RB_O6Card.Opacity = 1;
                RB_O6Card1.Opacity = 0;
                RB_O5Card.Opacity = 1;
                RB_O5Card1.Opacity = 0;
                RB_ORIT5Card.Opacity = 1;
                RB_ORIT5Card1.Opacity = 0;
                RB_ORIT.Opacity = 1;
                RB_ORIT1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_OmahaImageLB.Opacity = 1;
                RB_OmahaImageLB1.Opacity = 0;
                RB_TexasImageLB.Opacity = 1;
                RB_TexasImageLB1.Opacity = 0;
                RB_MTTGTImage.Opacity = 1;
                RB_MTTGTImage1.Opacity = 0;
                RB_SNGGTImage.Opacity = 1;
                RB_SNGGTImage1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_O7Card.Opacity = 1;
                RB_O7Card1.Opacity = 0;
                RB_ORIT7Card.Opacity = 1;
                RB_ORIT7Card1.Opacity = 0;
            }
            ClubItemClicked("CashGameOmahaRIT6Card");
        }

        /// <summary>
        /// 7-card Omaha. Both 6-card and both 5-card pairs are reset along with the 7-card
        /// run-it-twice sibling.
        /// </summary>
        private void OnCashGameOmaha7CardClick(object sender, EventArgs args)
        {
            // Guarded like the other manual handlers. When RB_O7Card1 is already showing, nothing
            // is reset.
            if (RB_O7Card1.Opacity == 0)
            {
                RB_O7Card.Opacity = 0;
                RB_O7Card1.Opacity = 1;
                RB_ORIT7Card.Opacity = 1;
                RB_ORIT7Card1.Opacity = 0;

                RB_O6Card.Opacity = 1;
                RB_O6Card1.Opacity = 0;
                RB_ORIT6Card.Opacity = 1;
                RB_ORIT6Card1.Opacity = 0;

                RB_O5Card.Opacity = 1;
                RB_O5Card1.Opacity = 0;
                RB_ORIT5Card.Opacity = 1;
                RB_ORIT5Card1.Opacity = 0;

                RB_ORIT.Opacity = 1;
                RB_ORIT1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
                RB_OmahaImageLB.Opacity = 1;
                RB_OmahaImageLB1.Opacity = 0;
                RB_TexasImageLB.Opacity = 1;
                RB_TexasImageLB1.Opacity = 0;
                RB_MTTGTImage.Opacity = 1;
                RB_MTTGTImage1.Opacity = 0;
                RB_SNGGTImage.Opacity = 1;
                RB_SNGGTImage1.Opacity = 0;
                RB_TRIT.Opacity = 1;
                RB_TRIT1.Opacity = 0;
            }
            // Fired after the opacity writes, so a listener that inspects the menu sees the new
            // selection.
            ClubItemClicked("CashGameOmaha7Card");
        }

        /// <summary>
        /// The "Ring Game" header opens or closes its options; the down arrow shows while open.
        /// </summary>
        private void OnLobbyClick(object sender, EventArgs args)
        {
            // Each tap inverts the current state, starting from the visible state set in the
            // constructor.
            LobbyMenu.IsVisible = !LobbyMenu.IsVisible;
            // Both arrows are derived from the new visibility rather than toggled on their own, so
            // DownLG and UpLG always show opposite states.
            DownLG.Opacity = LobbyMenu.IsVisible ? 1 : 0;
            UpLG.Opacity = LobbyMenu.IsVisible ? 0 : 1;
        }

        /// <summary>
        /// The "Tournament" header opens or closes its options, with their separator line.
        /// </summary>
        private void OnGlobalClick(object sender, EventArgs args)
        {
            // Toggles independently of LobbyMenu, so both sections can be open or closed at once.
            GlobalMenu.IsVisible = !GlobalMenu.IsVisible;
            DownGT.Opacity = GlobalMenu.IsVisible ? 1 : 0;
            UpGT.Opacity = GlobalMenu.IsVisible ? 0 : 1;
            // The separator copies the menu's visibility instead of flipping by itself, so it
            // cannot fall out of step with the menu.
            tornament.IsVisible = GlobalMenu.IsVisible;
        }

        /// <summary>
        /// 7-card Omaha with run-it-twice.
        /// </summary>
        private void OnCashGameOmahaRIT7CardClick(object sender, EventArgs args)
        {
            // Unlike the guarded handlers, this one resets unconditionally. The end state is the
            // same whether or not the option was already picked.
            SelectOption(RB_ORIT7Card, RB_ORIT7Card1);
            ClubItemClicked("CashGameOmahaRIT7Card");
        }

        /// <summary>
        /// The tournament options belong to the same pair set as the ring-game options. Picking a
        /// sit-and-go clears any ring-game highlight, and a ring-game pick clears this one.
        /// </summary>
        private void OnGlobalSNGClick(object sender, EventArgs args)
        {
            // Passes the plain image first and the picked image second, the order SelectOption
            // expects.
            SelectOption(RB_SNGGTImage, RB_SNGGTImage1);
            ClubItemClicked("GlobalSNG");
        }

        /// <summary>
        /// Multi-table tournament option. Same path as the sit-and-go handler, with its own pair
        /// and key.
        /// </summary>
        private void OnGlobalMTTClick(object sender, EventArgs args)
        {
            SelectOption(RB_MTTGTImage, RB_MTTGTImage1);
            ClubItemClicked("GlobalMTT");
        }

        /// <summary>
        /// Shows the given pair as picked and every other pair as unpicked.
        /// </summary>
        private void SelectOption(Image plain, Image picked)
        {
            // Holds 24 entries for the 12 options, each written as its plain image followed by its
            // picked image. The loop depends on this even length and pair-wise order, so a new
            // option must be added as two adjacent entries.
            Image[] pairs = { RB_TexasImageLB, RB_TexasImageLB1, RB_OmahaImageLB, RB_OmahaImageLB1, RB_TRIT, RB_TRIT1, RB_ORIT, RB_ORIT1,
                RB_O5Card, RB_O5Card1, RB_ORIT5Card, RB_ORIT5Card1, RB_O6Card, RB_O6Card1, RB_ORIT6Card, RB_ORIT6Card1,
                RB_O7Card, RB_O7Card1, RB_ORIT7Card, RB_ORIT7Card1, RB_SNGGTImage, RB_SNGGTImage1, RB_MTTGTImage, RB_MTTGTImage1 };
            // Steps by two, so i is a plain image and i + 1 is its picked partner. For example, i
            // = 4 sets RB_TRIT to 1 and RB_TRIT1 to 0.
            for (int i = 0; i < pairs.Length; i += 2)
            {
                pairs[i].Opacity = 1;
                pairs[i + 1].Opacity = 0;
            }
            // Runs after the loop, which has also reset the chosen pair, so this flip is what
            // marks it as picked. Doing it before the loop would leave no option highlighted.
            plain.Opacity = 0;
            picked.Opacity = 1;
        }
    }
}
