/*
 * Defines plain data holders for one hand's history. A wrapper holds a list of status entries, and
 * each entry carries an action, an amount, a date string and per-player records. No logic runs
 * here.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : PopupPage, IDisposable
    {
    }
    public class HandHistoryDetails
    {
        public HandLevelDetails ObjGamestatus { get; set; }
    }
    /// <summary>
    /// Derives from List, so the collection itself is the value and adds no members.
    /// </summary>
    public class HandLevelDetails : List<HandHDetails>
    {
    }
    public class HandHDetails
    {
        public string GameStatus { get; set; }
        public string ActionValues { get; set; }

        public double ActionAmount { get; set; }

        /// <summary>
        /// Kept as text; nothing here parses it.
        /// </summary>
        public string TransDate { get; set; }

        /// <summary>
        /// One record per player for this entry; null until assigned.
        /// </summary>
        public List<HandPlayerDetails> GHH { get; set; }
    }
    public class HandPlayerDetails
    {
        public string Userid { get; set; }
        public string Nickname { get; set; }
        public string PlayerPosition { get; set; }
        public double PlayerCurrentCredit { get; set; }
        public string ActionType { get; set; }
        public double ActionAmount { get; set; }
    }
}
