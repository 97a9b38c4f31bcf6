/*
 * Stores the player's preferences in the cross-platform settings store: chat colours and font
 * size, general toggles, language, per-sound mutes, table theme and player notes. Each property
 * reads its key on every get and writes it on every set, so nothing is held in memory except the
 * notes dictionary. Keys come from nameof, so renaming a property leaves the old stored value
 * behind and the getter falls back to its default. The notes are kept as one JSON string and
 * parsed once into a static dictionary that later reads share.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using RalriBex.Models;

namespace RalriBex.UtilityClasses
{
    /// <summary>
    /// The player's stored settings, kept in the app settings so they survive a restart. The
    /// defaults are the values the settings pages' Reset handlers write.
    /// </summary>
    public static class SettingsImplementationChanges
    {
        /// <summary>
        /// Re-read on every access, so all Get and Set calls go to whatever store
        /// CrossSettings.Current returns at that moment.
        /// </summary>
        private static ISettings AppSettings => CrossSettings.Current;

        /// <summary>
        /// The overload is chosen by the type of the default literal. A string default reads the
        /// string store and a bool default reads the bool store, so a key must always be written
        /// and read with the same type.
        /// </summary>
        private static string Get(string key, string defaultValue) => AppSettings.GetValueOrDefault(key, defaultValue);
        private static bool Get(string key, bool defaultValue) => AppSettings.GetValueOrDefault(key, defaultValue);
        private static void Set(string key, string value) => AppSettings.AddOrUpdateValue(key, value);
        private static void Set(string key, bool value) => AppSettings.AddOrUpdateValue(key, value);

        #region Chat

        /// <summary>Dealer chat colour.</summary>
        public static string DColor { get => Get(nameof(DColor), "#00ffff"); set => Set(nameof(DColor), value); }

        /// <summary>Player chat colour.</summary>
        public static string PColor { get => Get(nameof(PColor), "#FFFFFF"); set => Set(nameof(PColor), value); }

        /// <summary>Winning-text chat colour.</summary>
        public static string WColor { get => Get(nameof(WColor), "#FFFFFF"); set => Set(nameof(WColor), value); }

        public static string FColor { get => Get(nameof(FColor), "#FFFFFF"); set => Set(nameof(FColor), value); }

        /// <summary>"Small", "Medium" or "Large".</summary>
        public static string ChatFontSizeText { get => Get(nameof(ChatFontSizeText), "Small"); set => Set(nameof(ChatFontSizeText), value); }

        /// <summary>The chat font size in points: "12", "15" or "18".</summary>
        public static string ChatFontSize { get => Get(nameof(ChatFontSize), "12"); set => Set(nameof(ChatFontSize), value); }

        /// <summary>
        /// False by default, so a fresh install shows emoticons until this is set to true.
        /// </summary>
        public static bool DisableEmoticons { get => Get(nameof(DisableEmoticons), false); set => Set(nameof(DisableEmoticons), value); }

        #endregion

        #region General

        /// <summary>
        /// All four toggles read false until a setter writes them.
        /// </summary>
        public static bool IsDisablePopup { get => Get(nameof(IsDisablePopup), false); set => Set(nameof(IsDisablePopup), value); }
        public static bool IsEnableSponsor { get => Get(nameof(IsEnableSponsor), false); set => Set(nameof(IsEnableSponsor), value); }
        public static bool IsBlockInvite { get => Get(nameof(IsBlockInvite), false); set => Set(nameof(IsBlockInvite), value); }
        public static bool IsPopTable { get => Get(nameof(IsPopTable), false); set => Set(nameof(IsPopTable), value); }

        /// <summary>"" until the language has been chosen once, then "YES" or "NO".</summary>
        public static string ShowLangPopup { get => Get(nameof(ShowLangPopup), ""); set => Set(nameof(ShowLangPopup), value); }

        /// <summary>"en" or "hi".</summary>
        public static string Lang { get => Get(nameof(Lang), "en"); set => Set(nameof(Lang), value); }

        /// <summary>The version of the rewards page the player last opened.</summary>
        public static int GiftVersionCode { get => AppSettings.GetValueOrDefault(nameof(GiftVersionCode), 0); set => AppSettings.AddOrUpdateValue(nameof(GiftVersionCode), value); }

        #endregion

        #region Sound (true = muted)

        /// <summary>
        /// The volume is kept as a string with default "1". Any parsing to a number is left to the
        /// caller.
        /// </summary>
        public static string MaxVolume { get => Get(nameof(MaxVolume), "1"); set => Set(nameof(MaxVolume), value); }
        /// <summary>
        /// The only sound flag that defaults to true, so a fresh install starts with everything
        /// muted while each individual sound reads as not muted.
        /// </summary>
        public static bool IsMuteAll { get => Get(nameof(IsMuteAll), true); set => Set(nameof(IsMuteAll), value); }
        public static bool IsTurnEnd { get => Get(nameof(IsTurnEnd), false); set => Set(nameof(IsTurnEnd), value); }
        public static bool IsCardShuffle { get => Get(nameof(IsCardShuffle), false); set => Set(nameof(IsCardShuffle), value); }
        public static bool IsYourTurn { get => Get(nameof(IsYourTurn), false); set => Set(nameof(IsYourTurn), value); }
        public static bool IsPlayerFold { get => Get(nameof(IsPlayerFold), false); set => Set(nameof(IsPlayerFold), value); }
        public static bool IsPlayerBet { get => Get(nameof(IsPlayerBet), false); set => Set(nameof(IsPlayerBet), value); }
        public static bool IsPlayerCheck { get => Get(nameof(IsPlayerCheck), false); set => Set(nameof(IsPlayerCheck), value); }
        public static bool IsPlayerAllIn { get => Get(nameof(IsPlayerAllIn), false); set => Set(nameof(IsPlayerAllIn), value); }
        public static bool IsPlayerRaise { get => Get(nameof(IsPlayerRaise), false); set => Set(nameof(IsPlayerRaise), value); }
        public static bool IsCardDeal { get => Get(nameof(IsCardDeal), false); set => Set(nameof(IsCardDeal), value); }
        public static bool IsChipMove { get => Get(nameof(IsChipMove), false); set => Set(nameof(IsChipMove), value); }

        #endregion

        #region Theme

        /// <summary>
        /// Theme names are stored and returned as plain strings. No check is made here that a
        /// table, deck or card-back of that name exists.
        /// </summary>
        public static string TABLENAME { get => Get(nameof(TABLENAME), "GameTable2"); set => Set(nameof(TABLENAME), value); }
        public static string CARDDECK { get => Get(nameof(CARDDECK), "facecards1"); set => Set(nameof(CARDDECK), value); }
        public static string BACKCARDNAME { get => Get(nameof(BACKCARDNAME), "backcard1"); set => Set(nameof(BACKCARDNAME), value); }

        #endregion

        #region Player notes

        /// <summary>The stored player notes as JSON.</summary>
        public static string PlayerNoteData { get => Get(nameof(PlayerNoteData), ""); set => Set(nameof(PlayerNoteData), value); }

        /// <summary>The player notes by user id, read from PlayerNoteData on first use.</summary>
        public static Dictionary<string, PlayerNoteDetails> ObjPlayerNote
        {
            // Loads the notes lazily. Later reads return the same dictionary instance without
            // touching the store.
            get
            {
                // Only the first access parses. Writing PlayerNoteData afterwards does not refresh
                // this dictionary, and edits to the dictionary are not written back by this
                // getter.
                if (objPlayerNote == null)
                {
                    try
                    {
                        // The default "" and any stored text that does not parse both end in the
                        // empty dictionary below, either through the null check or through the
                        // catch.
                        objPlayerNote = JsonConvert.DeserializeObject<Dictionary<string, PlayerNoteDetails>>(PlayerNoteData);
                    }
                    catch (Exception ex)
                    {
                        // A malformed stored value is logged and swallowed, so reading the notes
                        // never throws to the caller.
                        ModCommon.TraceLog("Error SettingsImplementationChanges-ObjPlayerNote " + ex.Message);
                    }
                    // Covers both failure paths, so the property never returns null.
                    if (objPlayerNote == null)
                        objPlayerNote = new Dictionary<string, PlayerNoteDetails>();
                }
                return objPlayerNote;
            }
        }
        /// <summary>
        /// Static, so every caller in the process shares one dictionary for the lifetime of the
        /// app.
        /// </summary>
        private static Dictionary<string, PlayerNoteDetails> objPlayerNote;

        #endregion
    }
}
