/*
 * Shows a tournament's details as label and value rows in a popup list. Each time the popup
 * appears, OnSetTourneyData awaits GetTourneyInfoData, which sends TourneyId to the
 * "GetTourneyInfoData" web API and deserializes the JSON reply into GetTourneyData. Those fields,
 * plus TourneyId and MyRank, become rows bound to TourneyInfoList. Callers must set TourneyId and
 * MyRank before the popup appears, because they are read only during that load.
 */
using Microsoft.Win32.SafeHandles;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using RalriBex.Models;
using RalriBex.UtilityClasses;
using RalriBex.WebCall;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TourneyInfo : PopupPage, IDisposable
    {
        /// <summary>
        /// Cleared to false when the popup disappears, so other code that reads it sees the popup
        /// as closed.
        /// </summary>
        public bool IsPageOpen = false;
        public  string TourneyId;
        public string MyRank;
        private ObservableCollection<TourneyListClass> TourneyDatalist = new ObservableCollection<TourneyListClass>();
        public TourneyInfo()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            OnSetTourneyData();
        }

        /// <summary>
        /// This is async void, so callers cannot await it; every exception, including a bad MyRank,
        /// is caught and logged below instead of escaping.
        /// </summary>
        public async void OnSetTourneyData()
        {
            try
            {
                // The list is rebuilt on every appearance so reopening the popup never duplicates
                // rows; it is cleared after the await, so two loads that overlap leave one set of
                // rows, and the old rows vanish even if the call fails.
                GetTourneyData content = await GetTourneyInfoData();
                TourneyDatalist.Clear();
                // Content is null when the API reply deserializes to null; the list then stays
                // empty. A failed call instead returns a default GetTourneyData, so the rows still
                // appear with that object's default values.
                if (content != null)
                {
                    TourneyDatalist.Add(new TourneyListClass
                    {
                        HeaderName = "Tournament ID : ",
                        Value = TourneyId
                    });
                    TourneyDatalist.Add(new TourneyListClass
                    {
                        HeaderName = "Type : ",
                        Value = content.Gametype
                    });
                    TourneyDatalist.Add(new TourneyListClass
                    {
                        HeaderName = "Limit : ",
                        Value = content.Limit
                    });
                    TourneyDatalist.Add(new TourneyListClass
                    {
                        HeaderName = "Turn Time : ",
                        Value = content.MoveTime
                    });
                    TourneyDatalist.Add(new TourneyListClass
                    {
                        HeaderName = "Time Bank : ",
                        Value = content.BonusTime
                    });
                    TourneyDatalist.Add(new TourneyListClass
                    {
                        HeaderName = "My Position : ",
                        Value = MyRank != null ? MyRank.Substring(5) : "-"
                    });
                    TourneyDatalist.Add(new TourneyListClass
                    {
                        HeaderName = "Current Level : ",
                        Value = content.CurrentLevel
                    });
                    TourneyDatalist.Add(new TourneyListClass
                    {
                        HeaderName = "Next Level : ",
                        Value = content.NextLevel
                    });
                    TourneyDatalist.Add(new TourneyListClass
                    {
                        HeaderName = "Places Paid : ",
                        Value = content.CurrentPlacesPaid
                    });
                    TourneyDatalist.Add(new TourneyListClass
                    {
                        HeaderName = "Prize Pool : ",
                        Value = content.TotalPrize
                    });
                    TourneyDatalist.Add(new TourneyListClass
                    {
                        HeaderName = "Highest Stack : ",
                        Value = content.LargestStack
                    });
                    TourneyDatalist.Add(new TourneyListClass
                    {
                        HeaderName = "Average Stack : ",
                        Value = content.AverageStack
                    });

                    // Assigned after all rows are added. Once set, later Clear and Add calls on
                    // the same collection update the list without assigning it again.
                    TourneyInfoList.ItemsSource = TourneyDatalist;

                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("Hand TourneyInfo OnSetTourneyData() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Never returns null because of a failed call or parse, since the catch keeps the
        /// pre-built empty object. It can still return null if the reply body deserializes to null.
        /// </summary>
        private async Task<GetTourneyData> GetTourneyInfoData()
        {
            var ObjTourneyInfo = new GetTourneyData();
            try
            {
                var objTourneyFilter = new TourneyLobbyFilter()
                {
                    TourId = TourneyId
                };

                var Responce = await WebServiceCall.GetDataFromAPI("GetTourneyInfoData", objTourneyFilter);

                ObjTourneyInfo = JsonConvert.DeserializeObject<GetTourneyData>(Responce);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyInfo-GetTourneyInfoData " + ex.Message);
            }
            return ObjTourneyInfo;
        }

        /// <summary>
        /// The count check avoids popping an empty stack. PopAsync removes the topmost popup, which
        /// is this page only when nothing else was pushed after it, and the call is not awaited.
        /// </summary>
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }
        }

        
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }

        /// <summary>
        /// Returns false without calling the base, so this page does not report the back press as
        /// handled.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {

            return false;
        }
        #region IDisposable Support
        private bool disposed; // to detect redundant calls

        /// <summary>
        /// Wraps IntPtr.Zero with ownsHandle false, so disposing it releases no native resource.
        /// </summary>
        private readonly SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

        /// <summary>
        /// The finalizer runs Dispose(false), so the managed handle is released only by the
        /// explicit Dispose, never from the finalizer thread.
        /// </summary>
        ~TourneyInfo()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes any second Dispose call, or the finalizer after an explicit Dispose,
            // return here without disposing the handle again.
            if (disposed)
                return;

            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }
        #endregion

    }
}
