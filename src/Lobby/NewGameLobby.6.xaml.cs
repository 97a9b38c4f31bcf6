using System;
using Android.Graphics;
using Android.Widget;
using RalriBex.APiManager;
using RalriBex.Connectivity;
using RalriBex.Helpers;
using RalriBex.Permission;
using RalriBex.Services.ZipCode;
using RalriBex.StaticClasses;
using RalriBex.ViewModels;
using RalriBex.Views.Dashboards;
using RalriBex.Views.Public;
using RalriBex.Views.MultiLanguage;
using RalriBex.Views.Multiple;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static RalriBex.StaticClasses.SessionToken;
using Label = Xamarin.Forms.Label;
using Thickness = Xamarin.Forms.Thickness;
using Application = Xamarin.Forms.Application;
using Button = Xamarin.Forms.Button;
using TimePicker = Xamarin.Forms.TimePicker;
using RalriBex.CommunicationModels;
using RalriBex.Notifications;
using RalriBex.Views.Modal;
using Plugin.CurrentActivity;
using NotificationModal = RalriBex.Views.Modal.NotificationModal;

namespace RalriBex.Views.Lobby {
	public partial class NewGameLobby : ContentPage, IDisposable {


	}

	/// <summary>
	/// Relays table updates to every subscribed handler, in subscription order.
	/// </summary>
	public class ObjInvokeGameTable {

		public void NotifyMultiGameTableControl( dynamic tableData) {

			// The event is null while no listener is attached, and calling it then would throw
			// NullReferenceException, so with no listeners the update is simply dropped.
			if (UpdateMultiTable != null) {
				UpdateMultiTable(tableData);
			}

		}

    	/// <summary>
    	/// The payload is dynamic, so each handler resolves its members only at runtime.
    	/// </summary>
    	public delegate void NotifyChildDelegate(dynamic dataResult);

	    public event NotifyChildDelegate UpdateMultiTable;
    }
}
