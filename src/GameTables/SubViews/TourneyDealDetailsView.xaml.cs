using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Timers;
using Xamarin.Forms;
using RalriBex.UtilityClasses;

namespace RalriBex.Views.GameTables.SubViews
{
	public partial class TourneyDealDetailsView : ContentView
	{
		ObservableCollection<DealDataClass> TourneyDealPlayerlist = new ObservableCollection<DealDataClass>();
		Timer DealPopupOpenTimer = new Timer();
		TimeSpan remainingTime;
		public static readonly BindableProperty TimerCountProperty = BindableProperty.Create(propertyName: nameof(TimerCount),
																					returnType: typeof(string),
																		    declaringType: typeof(TourneyDealDetailsView),
																		    defaultValue: "0", defaultBindingMode: BindingMode.OneWay, propertyChanged: null);
		public string TimerCount
		{
			get => (string)GetValue(TimerCountProperty);
			set => SetValue(TimerCountProperty, value);
		}
		public static readonly BindableProperty ReadyToDealProperty = BindableProperty.Create(propertyName: nameof(ReadyToDeal),
																			returnType: typeof(string),
												    declaringType: typeof(TourneyDealDetailsView),
												    defaultValue: "0", defaultBindingMode: BindingMode.OneWay, propertyChanged: null);
		public string ReadyToDeal
		{
			get => (string)GetValue(ReadyToDealProperty);
			set => SetValue(ReadyToDealProperty, value);
		}


		public event CocossharpGameTable.POPUPPAGES.PopupCommandDelegate PopupCommand;
		public TourneyDealDetailsView()
		{
			BindingContext = this;
			InitializeComponent();	
		}
		public void LoadTourneyDealInfo(string DealData, int PopupTime, int ElapsedTime)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				try
				{
					TourneyDealPlayerlist.Clear();
					// Empty data keeps the cleared list but leaves ItemsSource as it was; the
					// countdown still starts.
					if (DealData != "")
					{
						string[] arrUserPayouts = DealData.Split('|');
						if (arrUserPayouts.Length > 0)
						{
							for (int i = 0; i < arrUserPayouts.Length; i++)
							{
								// Each entry is serial number ']' player '-' payout; the player runs from the
								// first ']' to the last '-', so an e-mail holding '-' stays whole. An entry
								// lacking either throws and ends the whole list load.
								string entry = arrUserPayouts[i];
								int close = entry.IndexOf(']'), dash = entry.LastIndexOf('-');
								string[] arrUser = { entry.Substring(0, close), entry.Substring(close + 1, dash - close - 1), entry.Substring(dash + 1) };
                                // Rows whose name equals the signed-in user's email are drawn
                                // yellow; all others white.
                                string playerColor = arrUser[1].Trim() == App.objMainUserViewModel.UserEmail ? "#FFFF00" : "#FFFFFF";
                                    TourneyDealPlayerlist.Add(new DealDataClass()
                                    {
                                        PlayerSrNo = arrUser[0].Trim(),
                                        PlayerName = arrUser[1].Trim(),
                                        PlayerPayout = arrUser[2].Trim(),
                                        PlayerColor = playerColor
                                    });                              
							}
						}
						TourneyDealPlayerList.ItemsSource = TourneyDealPlayerlist;						
					}					
				}
				catch (Exception ex) { ModCommon.TraceLog("Error LoadTourneyDealInfo[INNER 1]" + ex.Message.ToString()+ex.StackTrace); }

				try
				{
					// A deal received after its popup time starts at zero and closes on the first tick.
					int DisplayTime = Math.Max(PopupTime - ElapsedTime, 0);
					// ClosePopup nulls the timer, so a reopen after closing needs a new instance.
					if (DealPopupOpenTimer == null)
						DealPopupOpenTimer = new Timer();
					TimerCount = string.Format("{0} sec", DisplayTime);
					TimeSpan ts = TimeSpan.FromSeconds(DisplayTime);
					string timeString = ts.ToString(@"hh\:mm\:ss");
					// Round-trips the countdown through "hh:mm:ss" text. ToString("hh") wraps at
					// 24 hours, so any DisplayTime of a day or more loses its whole days.
					remainingTime = TimeSpan.ParseExact(timeString, @"hh\:mm\:ss", System.Globalization.CultureInfo.InvariantCulture);
					DealPopupOpenTimer.Interval = 1000;
					// Removing before adding keeps a single UpdateTime subscription when
					// LoadTourneyDealInfo is called again on the same timer, so the count never
					// drops by two per second.
					DealPopupOpenTimer.Elapsed -= UpdateTime;
					DealPopupOpenTimer.Elapsed += UpdateTime;
					DealPopupOpenTimer.Start();
				}
				catch (Exception ex) { ModCommon.TraceLog("Error LoadTourneyDealInfo[INNER 2]" + ex.Message.ToString()+ex.StackTrace); }
            }); 

		}
		void UpdateTime(object sender, System.EventArgs e)
		{
			// Runs on a System.Timers thread pool thread, not the UI thread; the count and
			// TimerCount are changed on the UI thread, as LoadTourneyDealInfo and ClosePopup do.
			Device.BeginInvokeOnMainThread(() =>
			{
				try
				{
					remainingTime = remainingTime.Subtract(TimeSpan.FromSeconds(1));
					TimerCount = remainingTime.ToString(@"mm\:ss") + " sec";
					// Closes once the whole span, hours included, has run out, so a start of 0
					// seconds closes on the first tick.
					if (remainingTime <= TimeSpan.Zero)
					{
						ClosePopup();
					}
				}
				catch (Exception ex) { ModCommon.TraceLog("Error LoadTourneyDealInfo-UpdateTime " + ex.Message.ToString()); }
			});
		}
		void OnBtnAccept(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
		{
			try
			{
				PopupCommand?.Invoke(new string[] { "ICMACCEPT" });
				ClosePopup();
			}
			catch (Exception ex) { ModCommon.TraceLog("Error LoadTourneyDealInfo OnBtnAccept " + ex.Message.ToString()+ex.StackTrace); }

		}

		void OnBtnReject(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
		{
			try
			{
				PopupCommand?.Invoke(new string[] { "ICMDECLINED" });
				ClosePopup();
			}
			catch (Exception ex) { ModCommon.TraceLog("Error LoadTourneyDealInfo OnBtnReject " + ex.Message.ToString()+ex.StackTrace); }
		}
		private void OnBtnClosePopup(object sender, EventArgs args)
		{
			try
			{
				// Closing with the header icon is reported to the table as a decline.
				PopupCommand?.Invoke(new string[] { "ICMDECLINED" });
				ClosePopup();
			}
			catch (Exception ex)
			{ ModCommon.TraceLog("Error LoadTourneyDealInfo OnBtnClosePopup " + ex.Message.ToString()+ex.StackTrace); }
		}
		public void ClosePopup()
		{
			try
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					try
					{
						this.IsVisible = false;
						if (DealPopupOpenTimer != null)
						{
							DealPopupOpenTimer.Stop();
						}
						// ClosePopup can be queued twice, by a button and a timer tick; the null
						// check keeps the second run from throwing.
						DealPopupOpenTimer = null;
					}
					catch (Exception ex) { ModCommon.TraceLog("Error LoadTourneyDealInfo-ClosePopup INNER " + ex.Message.ToString()); }
                });
			}
			catch (Exception ex) { ModCommon.TraceLog("Error LoadTourneyDealInfo-ClosePopup " + ex.Message.ToString()); }
		}

	}
}
