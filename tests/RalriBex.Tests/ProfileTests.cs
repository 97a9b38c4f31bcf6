/*
 * xUnit tests of the profile page and its settings popups: chat, general, sound, theme, language,
 * password, e-mail binding, contact, feedback and career. The helpers open the profile from the
 * top bar (logging in first if needed) and open a settings entry by its key. They wait for the
 * popup or modal it brings up and find views by field name, image file or grid row. Settings are
 * read back from SettingsImplementationChanges after a save or reset, and toasts confirm each
 * result. The language tests change the process-wide culture and put it back in finally.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DLToolkit.Forms.Controls;
using Plugin.Multilingual;
using RalriBex.Models;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.Profile;
using RalriBex.Views.ActionButton;
using RalriBex.Views.LOGIN;
using RalriBex.Views.Menu;
using RalriBex.Views.Profile;
using RoundedBoxView.Forms.Plugin.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;
using static RalriBex.Tests.AppHarness;
using CareerPage = RalriBex.Views.Career.Career;
using PhoneHost = Phone.Phone;

namespace RalriBex.Tests
{
    public class ProfileTests
    {
        #region Helpers

        /// <summary>Logs in (unless done) and opens the profile with the top bar's nickname.</summary>
        static ProfilePage OpenProfile(AppHarness app)
        {
            // The login is skipped if it has already happened, so a test can change stored
            // settings before the first call.
            if (Ui(() => Application.Current.MainPage is LoginPage))
                app.Login();
            var main = Ui(() => (TabbedPage)Application.Current.MainPage);
            // The nickname in the current tab's top bar opens the profile as a modal page.
            TopBar(Ui(() => main.CurrentPage), "OnNickname_Tapped");
            Assert.True(WaitUntil(() => main.Navigation.ModalStack.LastOrDefault() is ProfilePage));
            return Ui(() => (ProfilePage)main.Navigation.ModalStack.Last());
        }

        static SettingPopup OpenSettings(ProfilePage profile)
        {
            Tap(Field<Label>(profile, "lblOpenSettings"));
            Assert.True(WaitUntil(() => TopPopup is SettingPopup));
            return (SettingPopup)TopPopup;
        }

        /// <summary>Taps the settings entry with this key and returns what it opened on top.</summary>
        static Page OpenSetting(SettingPopup settings, string key)
        {
            // Entries are found by SMenuName, not by position. A missing key gives index -1.
            var menu = Field<ListView>(settings, "SettingsMenu");
            // The current top popup is recorded, so that a new popup can be told apart from the
            // settings popup.
            var before = TopPopup;
            Ui(() => menu.NotifyRowTapped(((IEnumerable<ProfilePageViewModel.SettingMenu>)menu.ItemsSource).ToList().FindIndex(m => m.SMenuName == key)));
            // Language opens a modal page rather than a popup, so the wait also ends on that. The
            // wait's result is not checked; the caller's type assertion catches a failure to open.
            WaitUntil(() => TopPopup != before || Application.Current.MainPage.Navigation.ModalStack.Last() is LanguagePageIOS);
            var modal = Ui(() => Application.Current.MainPage.Navigation.ModalStack.Last());
            // Returns the language modal if that is on top, and otherwise the newest popup.
            return modal is LanguagePageIOS ? modal : TopPopup;
        }

        /// <summary>
        /// Walks LogicalChildren depth first and includes the element itself, so the root can match
        /// too.
        /// </summary>
        static IEnumerable<Element> Descendants(Element element) =>
            new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Descendants));

        /// <summary>
        /// Images are matched by the file name of a FileImageSource. First throws if none matches.
        /// </summary>
        static Image ImageOf(Element root, string file) =>
            Ui(() => Descendants(root).OfType<Image>().First(i => (i.Source as FileImageSource)?.File == file));

        /// <summary>
        /// Returns the first child in the given grid row that has any gesture recognizer; labels
        /// without one in that row are skipped.
        /// </summary>
        static View TappableAt(Grid grid, int row) =>
            Ui(() => grid.Children.First(c => Grid.GetRow(c) == row && c.GestureRecognizers.Count > 0));

        static void TapRow(ListView list, int index) => Ui(() => list.NotifyRowTapped(index));

        /// <summary>
        /// Gives the view of the templated cell at the index, so images inside a row can be found.
        /// </summary>
        static View CellView(ListView list, int index) => Ui(() => ((ViewCell)((ITemplatedItemsView<Cell>)list).TemplatedItems[index]).View);

        static bool Toasted(string text) => WaitUntil(() => PhoneHost.ShownOf("TOAST").Contains(text));

        #endregion

        [Fact]
        public void The_profile_opens_every_settings_entry_and_closing_without_saving_keeps_the_stored_values()
        {
            using var app = new AppHarness();
            var profile = OpenProfile(app);
            Assert.Equal("Ace", Ui(() => Field<Label>(profile, "lblUserName").Text));
            var settings = OpenSettings(profile);

            var expected = new Dictionary<string, Type>
            {
                ["General"] = typeof(GeneralSettingPopupPage), ["Chat"] = typeof(ChatSettingPopup), ["Sound"] = typeof(SoundSettingPopupPage),
                ["Theme"] = typeof(ThemeSettingPopupPage), ["Game"] = typeof(GameSettingPopupPage), ["Password"] = typeof(Changepassword),
                ["BINDEMAIL"] = typeof(BindMailBox), ["SwitchAccount"] = typeof(SwitchAccountPopup), ["Language"] = typeof(LanguagePageIOS)
            };
            foreach (var entry in expected)
            {
                // The dictionary maps each settings key to the page type it must open.
                var opened = OpenSetting(settings, entry.Key);
                Assert.IsType(entry.Value, opened);
                // The "disable" choice in the general settings is tapped but never saved; the
                // check after the loop shows it did not stick.
                if (opened is GeneralSettingPopupPage general)
                    Tap(Field<Image>(general, "DisableBtn"));
                PhoneHost.Back();
                // Back may return to the settings popup or leave no popup at all, and either
                // outcome ends the wait.
                Assert.True(WaitUntil(() => TopPopup == settings || !PopupNavigation.Instance.PopupStack.Any()));
            }

            // Closing without saving kept IsDisablePopup false.
            Assert.False(Ui(() => SettingsImplementationChanges.IsDisablePopup));
            Assert.Empty(Ui(() => PopupNavigation.Instance.PopupStack));
            // At the end, no popup is left open and the profile is still the top modal page.
            Assert.IsType<ProfilePage>(Ui(() => Application.Current.MainPage.Navigation.ModalStack.Last()));
        }

        [Fact]
        public void Chat_colours_font_size_and_emoticons_are_saved_and_reset()
        {
            using var app = new AppHarness();
            var chat = (ChatSettingPopup)OpenSetting(OpenSettings(OpenProfile(app)), "Chat");

            Tap(Field<RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView>(chat, "DealerChatPicker"));
            var dealer = Field<DealerColorPicker>(chat, "ColorPickerSlide1");
            Assert.True(Ui(() => dealer.IsVisible));
            // Choosing row 2 of the dealer colours closes the picker and paints the dealer swatch
            // #FFFF00.
            TapRow(Field<ListView>(dealer, "ColorList"), 2);
            Assert.False(Ui(() => dealer.IsVisible));
            Assert.Equal(Color.FromHex("#FFFF00"), Ui(() => Field<RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView>(chat, "DealerChatPicker").BackgroundColor));
            Tap(Field<RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView>(chat, "PlayerChatPicker"));
            // Rows 3 and 4 of the player and winning-text pickers give the saved colours #FF9900
            // and #FF3333.
            TapRow(Field<ListView>(Field<PlayerColorPicker>(chat, "ColorPickerSlide2"), "ColorList"), 3);
            Tap(Field<RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView>(chat, "WinningTextPicker"));
            TapRow(Field<ListView>(Field<WinningTextColorPicker>(chat, "ColorPickerSlide3"), "ColorList"), 4);
            Tap(Field<RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView>(chat, "FontSizePicker"));
            var slide = Field<FontSizeSlide>(chat, "FontSizeSLide");
            // The last tappable box on the font slide is the largest size, stored as "Large" with
            // 18.
            Tap(Ui(() => Descendants(slide).OfType<BoxView>().Where(b => b.GestureRecognizers.Any()).Last()));
            // Tapping "Uncheck" turns DisableEmoticons on.
            Tap(Field<Image>(chat, "Uncheck"));
            Touch(Field<SubmitImage>(chat, "lblSaveButton"));

            Assert.True(Toasted("Chat settings saved successfully!!!"));
            Assert.Equal(new object[] { "#FFFF00", "#FF9900", "#FF3333", "Large", "18", true },
                Ui(() => new object[] { SettingsImplementationChanges.DColor, SettingsImplementationChanges.PColor, SettingsImplementationChanges.WColor,
                    SettingsImplementationChanges.ChatFontSizeText, SettingsImplementationChanges.ChatFontSize, SettingsImplementationChanges.DisableEmoticons }));
            // Saving closes the chat popup, so TopPopup is the settings popup again.
            Assert.False(Ui(() => PopupNavigation.Instance.PopupStack.Contains(chat)));

            chat = (ChatSettingPopup)OpenSetting((SettingPopup)TopPopup, "Chat");
            Tap(ImageOf(chat, "IconReset"));
            Assert.True(Toasted("Chat settings Reset successfully!!!"));
            // Reset brings back the default dealer and winning colours, the "Small"/12 font size
            // and emoticons. The player colour is not checked.
            Assert.Equal(new object[] { "#00ffff", "#FFFFFF", "Small", "12", false },
                Ui(() => new object[] { SettingsImplementationChanges.DColor, SettingsImplementationChanges.WColor,
                    SettingsImplementationChanges.ChatFontSizeText, SettingsImplementationChanges.ChatFontSize, SettingsImplementationChanges.DisableEmoticons }));
            // The emoticon check image is hidden after the reset.
            Assert.Equal(0d, Ui(() => Field<Image>(chat, "Check").Opacity));
        }

        [Fact]
        public void A_save_without_a_new_font_size_keeps_the_stored_size()
        {
            using var app = new AppHarness();
            // Stored before the profile is opened, so the chat popup starts from Medium/15.
            Ui(() => { SettingsImplementationChanges.ChatFontSizeText = "Medium"; SettingsImplementationChanges.ChatFontSize = "15"; });
            var chat = (ChatSettingPopup)OpenSetting(OpenSettings(OpenProfile(app)), "Chat");

            Touch(Field<SubmitImage>(chat, "lblSaveButton"));

            Assert.True(Toasted("Chat settings saved successfully!!!"));
            // Saving without touching the font slide keeps the stored size instead of overwriting
            // it with a default.
            Assert.Equal("15", Ui(() => SettingsImplementationChanges.ChatFontSize));
        }

        [Fact]
        public void General_settings_are_saved_and_reset_without_touching_the_pop_table_setting()
        {
            using var app = new AppHarness();
            // IsPopTable is set beforehand to show that neither save nor reset touches it.
            Ui(() => SettingsImplementationChanges.IsPopTable = true);
            var settings = OpenSettings(OpenProfile(app));
            var general = (GeneralSettingPopupPage)OpenSetting(settings, "General");

            Tap(Field<Label>(general, "lblEnblspsrlnk"));
            // These two taps result in IsEnableSponsor true and ShowLangPopup "YES" after the
            // save.
            Tap(Field<Image>(general, "ExitBtn"));
            Touch(Field<SubmitImage>(general, "lblSaveButton"));

            Assert.True(Toasted("General settings saved successfully!!!"));
            Assert.True(Ui(() => SettingsImplementationChanges.IsEnableSponsor));
            Assert.Equal("YES", Ui(() => SettingsImplementationChanges.ShowLangPopup));
            Assert.True(Ui(() => SettingsImplementationChanges.IsPopTable));

            general = (GeneralSettingPopupPage)OpenSetting(settings, "General");
            // When reopened, the popup shows the saved sponsor choice.
            Assert.Equal(1d, Ui(() => Field<Image>(general, "EnableSponsorBtn1").Opacity));
            Tap(ImageOf(general, "IconReset"));
            Assert.True(Toasted("General settings Reset successfully!!!"));
            // Reset turns the sponsor setting off and ShowLangPopup back to "NO", leaving
            // IsPopTable as it was.
            Assert.False(Ui(() => SettingsImplementationChanges.IsEnableSponsor));
            Assert.Equal("NO", Ui(() => SettingsImplementationChanges.ShowLangPopup));
            Assert.True(Ui(() => SettingsImplementationChanges.IsPopTable));
        }

        [Fact]
        public void One_sound_is_muted_and_saved_and_a_preview_plays_only_unmuted_sounds()
        {
            using var app = new AppHarness();
            Ui(() => SettingsImplementationChanges.IsMuteAll = false);
            var settings = OpenSettings(OpenProfile(app));
            var sound = (SoundSettingPopupPage)OpenSetting(settings, "Sound");
            var list = Field<ListView>(sound, "SoundList");
            // The rows are read once; the indexes found here are reused for the list reopened
            // later, which assumes the rows keep their order.
            var rows = Ui(() => ((IEnumerable<ProfilePageViewModel.AllSoundType>)list.ItemsSource).ToList());

            // Tapping the FOLD row toggles that sound, so after the save IsPlayerFold is true
            // while CHECK stays unmuted.
            TapRow(list, rows.FindIndex(r => r.SoundID == "FOLD"));
            // Tapping the sound_on image in a row plays a preview of that sound.
            Tap(ImageOf(CellView(list, rows.FindIndex(r => r.SoundID == "CHECK")), "sound_on"));
            Assert.Contains("check.mp3", PhoneHost.ShownOf("SOUND"));
            Touch(Field<SubmitImage>(sound, "lblSaveButton"));

            Assert.True(Toasted("Sound settings saved successfully!!!"));
            Assert.True(Ui(() => SettingsImplementationChanges.IsPlayerFold));
            Assert.False(Ui(() => SettingsImplementationChanges.IsPlayerCheck || SettingsImplementationChanges.IsMuteAll));
            list = Field<ListView>(OpenSetting(settings, "Sound"), "SoundList");
            foreach (string id in new[] { "FOLD", "BET" })
                Tap(ImageOf(CellView(list, rows.FindIndex(r => r.SoundID == id)), "sound_on"));
            // After the save, a preview is played only for sounds that are not muted: fold is
            // silent and bet plays.
            Assert.DoesNotContain("fold.mp3", PhoneHost.ShownOf("SOUND"));
            Assert.Contains("bet.mp3", PhoneHost.ShownOf("SOUND"));
        }

        [Fact]
        public void Mute_all_mutes_every_sound_and_reset_shows_and_stores_mute_all()
        {
            using var app = new AppHarness();
            Ui(() => SettingsImplementationChanges.IsMuteAll = false);
            var settings = OpenSettings(OpenProfile(app));
            var sound = (SoundSettingPopupPage)OpenSetting(settings, "Sound");

            Tap(Field<Image>(sound, "RB_MuteImage"));
            Touch(Field<SubmitImage>(sound, "lblSaveButton"));
            Assert.True(Toasted("Sound settings saved successfully!!!"));
            // Mute-all also sets the individual sound flags, two of which are checked here.
            Assert.True(Ui(() => SettingsImplementationChanges.IsMuteAll && SettingsImplementationChanges.IsCardDeal && SettingsImplementationChanges.IsTurnEnd));

            sound = (SoundSettingPopupPage)OpenSetting(settings, "Sound");
            Tap(Field<Image>(sound, "RB_MuteImage"));
            // Tapping mute-all again clears its mark (opacity 0) but is not saved.
            Assert.Equal(0d, Ui(() => Field<Image>(sound, "RB_MuteImage").Opacity));
            Tap(ImageOf(sound, "IconReset"));

            // Reset reports "set" rather than "saved", and makes mute-all the stored and shown
            // state, with every row marked.
            Assert.True(Toasted("Sound settings set successfully!!!"));
            Assert.True(Ui(() => SettingsImplementationChanges.IsMuteAll));
            Assert.Equal(1d, Ui(() => Field<Image>(sound, "RB_MuteImage").Opacity));
            Assert.All(Ui(() => ((IEnumerable<ProfilePageViewModel.AllSoundType>)Field<ListView>(sound, "SoundList").ItemsSource).ToList()), r => Assert.Equal(1d, r.ImageOpacity2));
        }

        [Fact]
        public void A_chosen_theme_is_saved_and_re_themes_the_tables_and_resets_one_or_all()
        {
            using var app = new AppHarness();
            app.Login();
            // A table is opened first so that the new theme can be checked on an existing table
            // page.
            var table = GameTableTests.OpenFromLobby();
            PhoneHost.Back();
            var theme = (ThemeSettingPopupPage)OpenSetting(OpenSettings(OpenProfile(app)), "Theme");
            var tables = Field<FlowListView>(theme, "TableItemList");
            var faces = Field<FlowListView>(theme, "FaceCardItemList");
            var backs = Field<FlowListView>(theme, "BackCardItemList");
            // GameTable2 starts out as the selected table design.
            Assert.Equal(1, Ui(() => ((IEnumerable<ProfilePageViewModel.TableTheme>)tables.FlowItemsSource).Single(t => t.TableName == "GameTable2").ImageOpacity2));

            Ui(() =>
            {
                // Index 2 is GameTable3, face index 1 is facecards2 and back index 3 is backcard4,
                // as the saved values below show.
                tables.SendFlowItemTapped(tables.FlowItemsSource[2]);
                faces.SendFlowItemTapped(faces.FlowItemsSource[1]);
                backs.SendFlowItemTapped(backs.FlowItemsSource[3]);
            });
            // A face-card cell is built from the column template and bound to the chosen item, so
            // that its selection mark can be read.
            var face = Ui(() => (View)faces.FlowColumnTemplate.CreateContent());
            Ui(() => face.BindingContext = faces.FlowItemsSource[1]);
            var mark = ImageOf(face, "SelectedFacecard");
            Assert.True(Ui(() => mark.IsVisible));
            Touch(Field<SubmitImage>(theme, "lblSaveButton"));

            Assert.True(Toasted("Theme settings saved successfully!!!"));
            Assert.Equal(new[] { "GameTable3", "facecards2", "backcard4", "facecards2" }, Ui(() => new[] { SettingsImplementationChanges.TABLENAME,
                SettingsImplementationChanges.CARDDECK, SettingsImplementationChanges.BACKCARDNAME, ModCommon.FaceCardDeck }));
            // Saving updates the open table's background and the image in the first child of its
            // main grid.
            Assert.Equal(new[] { "GameTable3.png", "backcard4.png" }, Ui(() => new[] { table.TableImage, ((Image)Field<Grid>(table, "MainGridLayout").Children[0]).Source }.Select(i => ((FileImageSource)i).File)));

            theme = (ThemeSettingPopupPage)OpenSetting((SettingPopup)TopPopup, "Theme");
            faces = Field<FlowListView>(theme, "FaceCardItemList");
            // A different face deck is picked but not saved before the reset.
            Ui(() => faces.SendFlowItemTapped(faces.FlowItemsSource[2]));
            // The first IconReset resets the table design only. The card deck keeps the saved
            // facecards2, so the unsaved pick is dropped.
            Tap(Ui(() => Descendants(theme).OfType<Image>().Where(i => (i.Source as FileImageSource)?.File == "IconReset").First()));
            Assert.True(Toasted("Table settings Reset successfully!!!"));
            Assert.Equal(new[] { "GameTable2", "facecards2" }, Ui(() => new[] { SettingsImplementationChanges.TABLENAME, SettingsImplementationChanges.CARDDECK }));
            // Reset-all brings back the default table, face and back designs.
            Tap(ImageOf(theme, "IconResetAll"));
            Assert.True(Toasted("Theme settings Reset successfully!!!"));
            Assert.Equal(new[] { "GameTable2", "facecards1", "backcard1" }, Ui(() => new[] { SettingsImplementationChanges.TABLENAME,
                SettingsImplementationChanges.CARDDECK, SettingsImplementationChanges.BACKCARDNAME }));
        }

        [Fact]
        public void A_language_chosen_on_the_profile_restarts_the_app_at_the_login_page_in_that_culture()
        {
            // The culture is process-wide, so it is kept here and restored in finally.
            var culture = CrossMultilingual.Current.CurrentCultureInfo;
            try
            {
                using var app = new AppHarness();
                var profile = OpenProfile(app);
                Tap(Field<Label>(profile, "lblOpenLanguage"));
                Assert.True(WaitUntil(() => Application.Current.MainPage.Navigation.ModalStack.Last() is LanguagePageIOS));
                var language = Ui(() => (LanguagePageIOS)Application.Current.MainPage.Navigation.ModalStack.Last());

                Tap(Field<Label>(language, "lblHinLang"));
                Tap(Field<Label>(language, "lblConfirm"));

                // Choosing Hindi from the profile restarts the app at the login page, with both
                // the stored Lang and the current culture set to "hi".
                Assert.True(WaitUntil(() => Application.Current.MainPage is LoginPage));
                Assert.Equal("hi", Ui(() => SettingsImplementationChanges.Lang));
                Assert.Equal("hi", CrossMultilingual.Current.CurrentCultureInfo.Name);
                // A culture without texts of its own shows the English ones.
                Assert.Equal("Email", Ui(() => Field<Entry>(Application.Current.MainPage, "txtEmail").Placeholder));
            }
            finally
            {
                CrossMultilingual.Current.CurrentCultureInfo = culture;
            }
        }

        [Fact]
        public void A_language_chosen_in_the_settings_asks_to_restart_and_yes_logs_out_and_closes_the_app()
        {
            var culture = CrossMultilingual.Current.CurrentCultureInfo;
            try
            {
                using var app = new AppHarness();
                var language = (LanguagePageIOS)OpenSetting(OpenSettings(OpenProfile(app)), "Language");
                // English starts out as the selected language.
                Assert.Equal(1d, Ui(() => Field<Image>(language, "EnglishBtn1").Opacity));

                Tap(Field<Label>(language, "lblHinLang"));
                Tap(Field<Label>(language, "lblConfirm"));
                Assert.True(WaitUntil(() => TopPopup is ConfirmLanguageSetting));
                // Confirming asks whether to restart; yes logs out, disconnects the socket and
                // closes the app.
                Touch(Field<SubmitImage>(TopPopup, "ImgYes"));

                Assert.True(PhoneHost.Closed.Wait(5000));
                Assert.True(app.Server.WaitFor(r => r.StartsWith("LOGOUT\tplayer@ralribex.test")));
                Assert.False(Ui(() => App.objMainUserViewModel.objAsyncSocketClient.IsConnected));
                // After the restart, ShowLangPopup is stored as "NO".
                Assert.Equal("NO", Ui(() => SettingsImplementationChanges.ShowLangPopup));

                CrossMultilingual.Current.CurrentCultureInfo = culture;
                // The culture is set back before a new App is booted. The test expects the new App
                // to apply "hi" again, the value stored in Lang.
                PhoneHost.Boot(() => new App());
                Assert.Equal("hi", CrossMultilingual.Current.CurrentCultureInfo.Name);
            }
            finally
            {
                CrossMultilingual.Current.CurrentCultureInfo = culture;
            }
        }

        [Fact]
        public void A_refused_password_change_or_e_mail_says_why_and_an_accepted_one_closes()
        {
            using var app = new AppHarness();
            var profile = OpenProfile(app);
            var settings = OpenSettings(profile);
            var password = (Changepassword)OpenSetting(settings, "Password");

            Ui(() => { Field<Entry>(password, "txtOldPassword").Text = "guess"; Field<Entry>(password, "txtNewPassword").Text = "new-secret"; });
            Touch(Field<SubmitImage>(password, "lblSaveButton"));
            // A wrong old password is refused with a toast and leaves the popup open for another
            // try.
            Assert.True(Toasted("The old password is wrong"));
            Assert.Same(password, TopPopup);
            Ui(() => Field<Entry>(password, "txtOldPassword").Text = "secret1");
            Touch(Field<SubmitImage>(password, "lblSaveButton"));
            Assert.True(Toasted("Password changed"));
            Assert.True(WaitUntil(() => TopPopup == settings));
            // The request body carries the old and the new password together.
            Assert.Contains(app.Server.Received, r => r.StartsWith("POST /api/ChangePassword") && r.Contains("\"OldPassword\":\"secret1\",\"NewPassword\":\"new-secret\""));

            var mail = (BindMailBox)OpenSetting(settings, "BINDEMAIL");
            Ui(() => Field<Entry>(mail, "txtEmail").Text = "taken@ralribex.test");
            Touch(Field<SubmitImage>(mail, "lblSaveButton"));
            // An e-mail already bound elsewhere is refused with a toast; an accepted one closes
            // the popup and is shown on the profile.
            Assert.True(Toasted("This e-mail is already bound to another account"));
            Ui(() => Field<Entry>(mail, "txtEmail").Text = "ace@ralribex.test");
            Touch(Field<SubmitImage>(mail, "lblSaveButton"));
            Assert.True(Toasted("E-mail bound to your account"));
            Assert.True(WaitUntil(() => TopPopup == settings));
            Assert.Equal("ace@ralribex.test", Ui(() => Field<Label>(profile, "lblUserEmail").Text));
        }

        [Fact]
        public void Contact_shows_the_version_and_mails_support_and_feedback_opens_one_record()
        {
            using var app = new AppHarness();
            var profile = OpenProfile(app);
            Tap(Field<Label>(profile, "lblOpenContact"));
            Assert.True(WaitUntil(() => TopPopup is ContactPopup));
            // The contact popup shows the app version after "V " and the support address.
            Assert.Equal("V " + ModCommon.CurrentVersion, Ui(() => Field<Label>(TopPopup, "lblVersionNumber").Text));
            Assert.Equal("care@pokerroom.example", Ui(() => Field<Label>(TopPopup, "lblPokerEmail").Text));
            Tap(Field<Image>(TopPopup, "ImgEmail"));
            // The mail image opens a mailto address for the support e-mail.
            Assert.Contains("mailto:care@pokerroom.example", PhoneHost.ShownOf("URI"));
            PhoneHost.Back();

            Tap(Field<Label>(profile, "lblOpenFeedback"));
            Assert.True(WaitUntil(() => TopPopup is FeedbackRecordList));
            var list = Field<ListView>(TopPopup, "FeedBackListView");
            // The feedback list holds two records once loaded; row 1 opens the details of the
            // second one.
            Assert.True(WaitUntil(() => (list.ItemsSource as IEnumerable<FeedBackDetails>)?.Count() == 2));
            TapRow(list, 1);

            Assert.True(WaitUntil(() => TopPopup is DetailedFeedbackMessage));
            Assert.Equal("Suggestion", Ui(() => Field<Label>(TopPopup, "lblFeedbackTypeHeader").Text));
            // The list is requested for the logged-in user, UserId 101.
            Assert.Contains(app.Server.Received, r => r.StartsWith("POST /api/BindFeedBackList") && r.Contains("\"UserId\":101"));
        }

        [Fact]
        public void Career_shows_the_sessions_of_the_game_type_picked()
        {
            using var app = new AppHarness();
            var profile = OpenProfile(app);
            Tap(Field<Label>(profile, "lblOpenCareer"));
            Assert.True(WaitUntil(() => Application.Current.MainPage.Navigation.ModalStack.Last() is CareerPage));
            var career = Ui(() => (CareerPage)Application.Current.MainPage.Navigation.ModalStack.Last());
            var sessions = Field<ListView>(career, "SessionList");
            Assert.True(WaitUntil(() => (sessions.ItemsSource as IEnumerable<CareerSession>)?.Count() == 2));
            var row = Ui(() => ((Grid)CellView(sessions, 0)).Children.OfType<Label>().ToList());
            // A session row shows its date, session id, hands and result, in that order.
            Assert.Equal(new[] { "01 May 2024", "S-1001", "120", "250.50" }, Ui(() => row.Select(l => l.Text).ToArray()));
            // The result is shown in green.
            Assert.Equal(Color.FromRgb(97, 255, 0), Ui(() => row[3].TextColor));

            var menu = Field<CareerMainMenu>(career, "CareerMenu");
            // Row 3 of the main career menu opens the global menu, and row 1 there picks a
            // tournament game type.
            Tap(TappableAt(Field<Grid>(menu, "CareerAllMainMenu"), 3));
            Assert.True(Ui(() => Field<Grid>(menu, "GlobalMenu").IsVisible));
            Tap(TappableAt(Field<Grid>(menu, "GlobalMenu"), 1));

            // The session list is reloaded for the type picked and holds only T-2001.
            Assert.True(WaitUntil(() => (sessions.ItemsSource as IEnumerable<CareerSession>)?.Select(s => s.Sessionid).SequenceEqual(new[] { "T-2001" }) == true));
            // The radio images show the new choice selected and the Texas one cleared.
            Assert.Equal(1d, Ui(() => Field<Image>(menu, "RB_MTTGTImage1").Opacity));
            Assert.Equal(0d, Ui(() => Field<Image>(menu, "RB_TexasImageLB1").Opacity));
        }
    }
}
