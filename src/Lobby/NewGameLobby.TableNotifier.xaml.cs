/*
 * Relays dynamic table data to listeners: a caller passes it to NotifyMultiGameTableControl, which
 * raises UpdateMultiTable for every subscribed handler.
 */
using System;
using RalriBex.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Label = Xamarin.Forms.Label;
using Thickness = Xamarin.Forms.Thickness;
using Application = Xamarin.Forms.Application;
using Button = Xamarin.Forms.Button;
using TimePicker = Xamarin.Forms.TimePicker;

namespace RalriBex.Views.Lobby {
	public partial class NewGameLobby : ContentPage, IDisposable {


	}

	public class ObjInvokeGameTable {

		public void NotifyMultiGameTableControl( dynamic tableData) {

			// With no subscribers the event is null, so the data is simply dropped rather than
			// throwing.
			if (UpdateMultiTable != null) {
				UpdateMultiTable(tableData);
			}

		}

    	/// <summary>
    	/// Handlers receive the same dynamic object, unchanged.
    	/// </summary>
    	public delegate void NotifyChildDelegate(dynamic dataResult);

	    public event NotifyChildDelegate UpdateMultiTable;
    }
}
