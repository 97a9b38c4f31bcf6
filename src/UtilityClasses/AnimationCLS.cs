/*
 * Static holder of app-wide image sources, plus a gate for game sounds. Every property is created
 * once, the first time the class is used, so every binding to one of them shares the same object.
 * The three keyed sets are built by ImageSet from a prefix and a count. PlayGameSoundEffect reads
 * the sound settings on each call, turns the id into a lower-case mp3 name and passes it to the
 * platform's ISoundPlayer; any error is only logged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace RalriBex.UtilityClasses
{
    /// <summary>Plays a named sound at a volume from 0 to 1 (platform service).</summary>
    public interface ISoundPlayer
    {
        void Play(string name, double volume);
    }

    /// <summary>The app's shared images, the emoji and avatar sets, and the game sounds.</summary>
    public static class AnimationCLS
    {
        #region Popups

        /// <summary>
        /// Static initializers run once, in declaration order, on first use of the class. FromFile
        /// only names a bundled file, so a missing file is not noticed here.
        /// </summary>
        public static ImageSource Icon_PopupBackground { get; } = ImageSource.FromFile("PopupBackground.png");
        public static ImageSource Icon_PopupHeader { get; } = ImageSource.FromFile("PopupHeader.png");
        public static ImageSource Icon_PopupFooter { get; } = ImageSource.FromFile("PopupFooter.png");
        public static ImageSource Icon_PopupPageClose { get; } = ImageSource.FromFile("PopupClose.png");
        public static ImageSource IconCircle_PopupPageClose { get; } = ImageSource.FromFile("PopupCloseCircle.png");

        #endregion

        #region Lobbies

        /// <summary>
        /// Lobby backgrounds and row badges. Each is a single shared instance, so every row showing
        /// the same badge points at the same source.
        /// </summary>
        public static ImageSource GameLobbyBG { get; } = ImageSource.FromFile("GameLobbyBG.png");
        public static ImageSource HomeLobbyBG { get; } = ImageSource.FromFile("HomeLobbyBG.png");
        public static ImageSource newrowbg { get; } = ImageSource.FromFile("NewRowBg.png");
        public static ImageSource Image_RowBg { get; } = ImageSource.FromFile("RowBg.png");
        public static ImageSource Image_Badbeat { get; } = ImageSource.FromFile("IconBadbeat.png");
        public static ImageSource Image_Private { get; } = ImageSource.FromFile("IconPrivate.png");
        public static ImageSource Image_Anonymous { get; } = ImageSource.FromFile("IconAnonymous.png");
        public static ImageSource Image_Runittwice { get; } = ImageSource.FromFile("IconRunItTwice.png");
        public static ImageSource Image_Fast { get; } = ImageSource.FromFile("IconFast.png");
        public static ImageSource Image_Turbo { get; } = ImageSource.FromFile("IconTurbo.png");
        public static ImageSource Image_Waiting { get; } = ImageSource.FromFile("IconWaiting.png");
        public static ImageSource Image_User { get; } = ImageSource.FromFile("IconUser.png");
        public static ImageSource Image_User1 { get; } = ImageSource.FromFile("IconUser1.png");
        public static ImageSource Image_SNG { get; } = ImageSource.FromFile("IconSNG.png");
        public static ImageSource Image_LateReg { get; } = ImageSource.FromFile("IconLateReg.png");
        public static ImageSource Image_Reentry { get; } = ImageSource.FromFile("IconReentry.png");
        public static ImageSource Image_Bounty { get; } = ImageSource.FromFile("IconBounty.png");
        public static ImageSource Image_DoubleUp { get; } = ImageSource.FromFile("IconDoubleUp.png");
        public static ImageSource Image_Cup { get; } = ImageSource.FromFile("IconCup.png");
        public static ImageSource Image_Clock { get; } = ImageSource.FromFile("IconClock.png");
        public static ImageSource Image_TourneyR { get; } = ImageSource.FromFile("IconTourneyR.png");
        public static ImageSource Image_TourneyA { get; } = ImageSource.FromFile("IconTourneyA.png");

        #endregion

        #region Emojis and avatars

        /// <summary>The emojis a player throws at another player, by key.</summary>
        public static Dictionary<string, ImageSource> objEmojiSpriteBtn { get; } = ImageSet("Emoji", 8);

        /// <summary>The emojis a player shows on his own seat, by key.</summary>
        public static Dictionary<string, ImageSource> objOwnEmojiSpriteBtn { get; } = ImageSet("OwnEmoji", 10);

        /// <summary>The default avatars a player can choose, by key.</summary>
        public static Dictionary<string, ImageSource> ObjDefaultAvatar { get; } = ImageSet("Avatar", 10);

        /// <summary>
        /// Keys are the prefix plus a 1-based index with no padding. For example, ImageSet("Emoji",
        /// 8) maps "Emoji1" through "Emoji8" to "Emoji1.png" through "Emoji8.png". The indices are
        /// distinct, so the keys never collide.
        /// </summary>
        private static Dictionary<string, ImageSource> ImageSet(string prefix, int count)
        {
            return Enumerable.Range(1, count).ToDictionary(i => prefix + i, i => ImageSource.FromFile(prefix + i + ".png"));
        }

        #endregion

        #region Sounds

        /// <summary>
        /// Plays a game sound by its id (ENDTURN, CARDSHUFF, YOURTURN, POT, DEALCARD, CHECK, BET,
        /// RAISE, FOLD, ALLIN) at the stored volume, unless the sound settings mute it.
        /// </summary>
        public static void PlayGameSoundEffect(string soundId)
        {
            try
            {
                // Mute-all is checked first. Otherwise the sound's own setting decides, and a true
                // setting means silent here: with IsPlayerFold true, "FOLD" plays nothing while
                // "BET" still plays.
                if (SettingsImplementationChanges.IsMuteAll || IsSoundMuted(soundId))
                    return;
                double volume;
                // MaxVolume is stored as text and parsed with the invariant culture, so "0.5"
                // reads as one half whatever the device's locale. Null or unparsable text falls
                // back to full volume, 1.
                if (!double.TryParse(SettingsImplementationChanges.MaxVolume, NumberStyles.Float, CultureInfo.InvariantCulture, out volume))
                    volume = 1;
                // The file name is the id in lower case plus ".mp3", so "YOURTURN" becomes
                // "yourturn.mp3". With no ISoundPlayer registered, the call is skipped. A null id
                // passes the mute check but throws here; the exception is caught and logged.
                DependencyService.Get<ISoundPlayer>()?.Play(soundId.ToLowerInvariant() + ".mp3", volume);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AnimationCLS-PlayGameSoundEffect " + ex.Message);
            }
        }

        /// <summary>
        /// The switch is case-sensitive. Any other id, including "fold" in lower case, gets false
        /// here and can be silenced only by mute-all.
        /// </summary>
        private static bool IsSoundMuted(string soundId)
        {
            switch (soundId)
            {
                case "ENDTURN": return SettingsImplementationChanges.IsTurnEnd;
                case "CARDSHUFF": return SettingsImplementationChanges.IsCardShuffle;
                case "YOURTURN": return SettingsImplementationChanges.IsYourTurn;
                case "POT": return SettingsImplementationChanges.IsChipMove;
                case "DEALCARD": return SettingsImplementationChanges.IsCardDeal;
                case "CHECK": return SettingsImplementationChanges.IsPlayerCheck;
                case "BET": return SettingsImplementationChanges.IsPlayerBet;
                case "RAISE": return SettingsImplementationChanges.IsPlayerRaise;
                case "FOLD": return SettingsImplementationChanges.IsPlayerFold;
                case "ALLIN": return SettingsImplementationChanges.IsPlayerAllIn;
                default: return false;
            }
        }

        #endregion
    }
}
