/*
 * Builds the theme settings popup in code: a dimmed popup that ignores background taps, with a
 * scrolling area of three two-column tappable lists for table, face card and back card, each with
 * a reset icon, plus a reset-all icon, a close icon, and back and save footer buttons.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using DLToolkit.Forms.Controls;

using Plugin.Settings;
using RalriBex.UtilityClasses;
using RalriBex.LanguageHelpers;
using RalriBex.Views.ActionButton;
using System.Diagnostics;

namespace RalriBex.Views.Profile
{
	public partial class ThemeSettingPopupPage : PopupPage
	{
		private Label lblThemeSettHdr;
		private Image ImgClosePopup;
		private Label lbltable;
		private FlowListView TableItemList;
		private Label lblFacecard;
		private FlowListView FaceCardItemList;
		private Label lblBackcard;
		private FlowListView BackCardItemList;
		private Image ImgFooterBG;
		private SubmitImage LblBack;
		private SubmitImage lblSaveButton;

		/// <summary>
		/// Looks up a localized string by key through a TranslateExtension, passing no service
		/// provider and casting the result to string.
		/// </summary>
		private static string Translate(string key)
		{
			return (string)new TranslateExtension { Text = key }.ProvideValue(null);
		}

		private void InitializeComponent()
		{
			this.CloseWhenBackgroundIsClicked = false;
			this.HasKeyboardOffset = false;
			this.BackgroundColor = Color.FromRgba(7, 8, 10, 153);
			this.Animation = new Rg.Plugins.Popup.Animations.ScaleAnimation()
			{
				PositionIn = MoveAnimationOptions.Center,
				PositionOut = MoveAnimationOptions.Center,
				ScaleIn = 1.0,
				ScaleOut = 1.0,
				DurationIn = 200,
				DurationOut = 200,
				EasingIn = Easing.SinOut,
				EasingOut = Easing.SinIn,
				HasBackgroundAnimation = true,
			};

			var outerGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
			outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
			outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
			outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
			outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
			outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(84, GridUnitType.Star) });
			outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
			RelativeLayout.SetHeightConstraint(outerGrid, Constraint.RelativeToParent(parent => parent.Height));
			RelativeLayout.SetWidthConstraint(outerGrid, Constraint.RelativeToParent(parent => parent.Width));

			var popupGrid = new Grid();
			Grid.SetRow(popupGrid, 1);
			Grid.SetColumn(popupGrid, 1);
			popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
			popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
			popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
			popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
			popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
			popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

			var backgroundImage = new Image { Aspect = Aspect.Fill };
			Grid.SetRow(backgroundImage, 0);
			Grid.SetRowSpan(backgroundImage, 3);
			Grid.SetColumn(backgroundImage, 0);
			Grid.SetColumnSpan(backgroundImage, 4);
			backgroundImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
			popupGrid.Children.Add(backgroundImage);

			var headerImage = new Image { Aspect = Aspect.Fill };
			Grid.SetRow(headerImage, 0);
			Grid.SetColumn(headerImage, 0);
			Grid.SetColumnSpan(headerImage, 4);
			headerImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
			popupGrid.Children.Add(headerImage);

			lblThemeSettHdr = new Label
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Center,
				Text = Translate("lblThemeSettHdr"),
				FontSize = 20,
			};
			Grid.SetRow(lblThemeSettHdr, 0);
			Grid.SetColumn(lblThemeSettHdr, 0);
			Grid.SetColumnSpan(lblThemeSettHdr, 4);
			lblThemeSettHdr.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
			popupGrid.Children.Add(lblThemeSettHdr);

			ImgClosePopup = new Image
			{
				WidthRequest = 40,
				HeightRequest = 40,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.StartAndExpand,
				Margin = new Thickness(5, 5, 5, 9),
			};
			Grid.SetRow(ImgClosePopup, 0);
			Grid.SetColumn(ImgClosePopup, 1);
			Grid.SetColumnSpan(ImgClosePopup, 3);
			ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
			var closeTap = new TapGestureRecognizer();
			closeTap.Tapped += OnBtnClosePopup;
			ImgClosePopup.GestureRecognizers.Add(closeTap);
			popupGrid.Children.Add(ImgClosePopup);

			var listScrollView = new ScrollView();
			Grid.SetRow(listScrollView, 1);
			Grid.SetColumn(listScrollView, 1);
			Grid.SetColumnSpan(listScrollView, 2);

			var listGrid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
			listGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
			listGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
			listGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
			listGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
			listGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(460) });
			listGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
			listGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(250) });
			listGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
			listGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(240) });

			var resetAllImage = new Image
			{
				Source = "IconResetAll",
				WidthRequest = 40,
				HeightRequest = 40,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.EndAndExpand,
			};
			Grid.SetRow(resetAllImage, 0);
			Grid.SetColumn(resetAllImage, 0);
			Grid.SetColumnSpan(resetAllImage, 2);
			var resetAllTap = new TapGestureRecognizer();
			resetAllTap.Tapped += OnResetTapClick;
			resetAllImage.GestureRecognizers.Add(resetAllTap);
			listGrid.Children.Add(resetAllImage);

			var tableLabelBg = new Image { Source = "label_bg", VerticalOptions = LayoutOptions.Start, Aspect = Aspect.Fill };
			Grid.SetRow(tableLabelBg, 1);
			Grid.SetColumn(tableLabelBg, 0);
			Grid.SetColumnSpan(tableLabelBg, 2);
			listGrid.Children.Add(tableLabelBg);

			lbltable = new Label
			{
				Text = Translate("lbltable"),
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				FontSize = 14,
				TextColor = Color.White,
				Margin = new Thickness(10, 0, 0, 0),
			};
			Grid.SetRow(lbltable, 1);
			Grid.SetColumn(lbltable, 0);
			Grid.SetColumnSpan(lbltable, 2);
			listGrid.Children.Add(lbltable);

			var tableResetImage = new Image
			{
				Source = "IconReset",
				WidthRequest = 25,
				HeightRequest = 25,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
			};
			Grid.SetRow(tableResetImage, 1);
			Grid.SetColumn(tableResetImage, 0);
			var tableResetTap = new TapGestureRecognizer();
			tableResetTap.Tapped += OnTableResetClick;
			tableResetImage.GestureRecognizers.Add(tableResetTap);
			listGrid.Children.Add(tableResetImage);

			TableItemList = new FlowListView
			{
				BackgroundColor = Color.Transparent,
				SeparatorVisibility = SeparatorVisibility.Default,
				HasUnevenRows = true,
				FlowColumnCount = 2,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
			};
			Grid.SetRow(TableItemList, 2);
			Grid.SetColumn(TableItemList, 0);
			Grid.SetColumnSpan(TableItemList, 2);
			TableItemList.FlowItemTapped += ItemTapped;
			TableItemList.FlowColumnTemplate = new DataTemplate(LoadTableItemTemplate);
			listGrid.Children.Add(TableItemList);

			var faceCardLabelBg = new Image { Source = "label_bg", Aspect = Aspect.Fill };
			Grid.SetRow(faceCardLabelBg, 3);
			Grid.SetColumn(faceCardLabelBg, 0);
			Grid.SetColumnSpan(faceCardLabelBg, 2);
			listGrid.Children.Add(faceCardLabelBg);

			lblFacecard = new Label
			{
				Text = Translate("lblFacecard"),
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				FontSize = 14,
				TextColor = Color.White,
				Margin = new Thickness(10, 0, 0, 0),
			};
			Grid.SetRow(lblFacecard, 3);
			Grid.SetColumn(lblFacecard, 0);
			Grid.SetColumnSpan(lblFacecard, 2);
			listGrid.Children.Add(lblFacecard);

			var faceCardResetImage = new Image
			{
				Source = "IconReset",
				WidthRequest = 25,
				HeightRequest = 25,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Margin = new Thickness(18, 0, -18, 0),
			};
			Grid.SetRow(faceCardResetImage, 3);
			Grid.SetColumn(faceCardResetImage, 0);
			var faceCardResetTap = new TapGestureRecognizer();
			faceCardResetTap.Tapped += OnFaceCardResetClick;
			faceCardResetImage.GestureRecognizers.Add(faceCardResetTap);
			listGrid.Children.Add(faceCardResetImage);

			FaceCardItemList = new FlowListView
			{
				BackgroundColor = Color.Transparent,
				SeparatorVisibility = SeparatorVisibility.Default,
				HasUnevenRows = true,
				FlowColumnCount = 2,
				VerticalOptions = LayoutOptions.Start,
			};
			Grid.SetRow(FaceCardItemList, 4);
			Grid.SetColumn(FaceCardItemList, 0);
			Grid.SetColumnSpan(FaceCardItemList, 2);
			FaceCardItemList.FlowItemTapped += FaceCardTapped;
			FaceCardItemList.FlowColumnTemplate = new DataTemplate(LoadFaceCardItemTemplate);
			listGrid.Children.Add(FaceCardItemList);

			var backCardLabelBg = new Image { Source = "label_bg", Aspect = Aspect.Fill };
			Grid.SetRow(backCardLabelBg, 5);
			Grid.SetColumn(backCardLabelBg, 0);
			Grid.SetColumnSpan(backCardLabelBg, 2);
			listGrid.Children.Add(backCardLabelBg);

			lblBackcard = new Label
			{
				Text = Translate("lblBackcard"),
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				FontSize = 14,
				TextColor = Color.White,
				Margin = new Thickness(10, 0, 0, 0),
			};
			Grid.SetRow(lblBackcard, 5);
			Grid.SetColumn(lblBackcard, 0);
			Grid.SetColumnSpan(lblBackcard, 2);
			listGrid.Children.Add(lblBackcard);

			var backCardResetImage = new Image
			{
				Source = "IconReset",
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				WidthRequest = 25,
				HeightRequest = 25,
				Margin = new Thickness(18, 0, -18, 0),
			};
			Grid.SetRow(backCardResetImage, 5);
			Grid.SetColumn(backCardResetImage, 0);
			var backCardResetTap = new TapGestureRecognizer();
			backCardResetTap.Tapped += OnBackCardResetClick;
			backCardResetImage.GestureRecognizers.Add(backCardResetTap);
			listGrid.Children.Add(backCardResetImage);

			BackCardItemList = new FlowListView
			{
				BackgroundColor = Color.Transparent,
				SeparatorVisibility = SeparatorVisibility.Default,
				HasUnevenRows = true,
				FlowColumnCount = 2,
				VerticalOptions = LayoutOptions.Start,
			};
			Grid.SetRow(BackCardItemList, 6);
			Grid.SetColumn(BackCardItemList, 0);
			Grid.SetColumnSpan(BackCardItemList, 2);
			BackCardItemList.FlowItemTapped += BackCardTapped;
			BackCardItemList.FlowColumnTemplate = new DataTemplate(LoadBackCardItemTemplate);
			listGrid.Children.Add(BackCardItemList);

			listScrollView.Content = listGrid;
			popupGrid.Children.Add(listScrollView);

			ImgFooterBG = new Image { Aspect = Aspect.Fill, Margin = new Thickness(1) };
			Grid.SetRow(ImgFooterBG, 2);
			Grid.SetColumn(ImgFooterBG, 0);
			Grid.SetColumnSpan(ImgFooterBG, 4);
			ImgFooterBG.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupFooter));
			popupGrid.Children.Add(ImgFooterBG);

			LblBack = new SubmitImage
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				WidthRequest = 164,
				HeightRequest = 40,
			};
			Grid.SetRow(LblBack, 2);
			Grid.SetColumn(LblBack, 1);
			LblBack.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
			LblBack.LabelText = Translate("LblBack");
			LblBack.SetValue(SubmitImage.RegularScaleProperty, 1d);
			LblBack.SetValue(SubmitImage.PressedScaleProperty, 0.9);
			LblBack.Completed += CancelHandle_TouchCompleted;
			popupGrid.Children.Add(LblBack);

			lblSaveButton = new SubmitImage
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				WidthRequest = 164,
				HeightRequest = 40,
			};
			Grid.SetRow(lblSaveButton, 2);
			Grid.SetColumn(lblSaveButton, 2);
			lblSaveButton.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
			lblSaveButton.LabelText = Translate("lblSaveButton");
			lblSaveButton.SetValue(SubmitImage.RegularScaleProperty, 1d);
			lblSaveButton.SetValue(SubmitImage.PressedScaleProperty, 0.9);
			lblSaveButton.Completed += Handle_TouchCompleted;
			popupGrid.Children.Add(lblSaveButton);

			outerGrid.Children.Add(popupGrid);

			var mainLayout = new RelativeLayout();
			((System.Collections.Generic.ICollection<View>)mainLayout.Children).Add(outerGrid);

			this.Content = new ScrollView { Content = mainLayout };
		}
	}
}
