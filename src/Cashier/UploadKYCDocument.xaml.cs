/*
 * Builds a popup form for uploading KYC documents. Tapping either photo slot opens an image
 * cropper, and the chosen file's bytes are stored on the cashier view model while the slot shows
 * the picture. Delete icons clear both the slot and the stored bytes. The text fields bind
 * straight to the view model. Submitting calls vm.SubmitKYCDocument and closes the popup only when
 * that returns true. The constructor sets BindingContext before InitializeComponent so that the
 * bindings created there resolve against vm.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using RalriBex.UtilityClasses;
using RalriBex.LanguageHelpers;

using RalriBex.NativeControls;
using RalriBex.ViewModels.Cashier;
using RalriBex.Views.CocossharpGameTable.POPUPPAGES;
using Rg.Plugins.Popup.Services;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace RalriBex.Views.Cashier
{
    public partial class UploadKYCDocument : Rg.Plugins.Popup.Pages.PopupPage
    {
        Grid MainGrid;
        Label lblKycPopup;
        Image ImgClosePopup;
        Image KYCDocument1;
        Image KYCDocument2;
        NativeEntry lblPanNo;
        NativeEntry lblAdharNo;
        NativeEntry txt_FirstName;
        NativeEntry txt_LastName;
        Image SubmitButton;
        Label LblSubmitButton;
        Label KycNote1;
        ActivityIndicator LoginPageLoder;

        /// <summary>
        /// Shared with the bindings; the pick and delete handlers write the document byte arrays
        /// here, and submit reads them through the view model.
        /// </summary>
        CashierViewModel vm;

        /// <summary>Raised when the popup closes, sent or not.</summary>
        public event PopupCloseDelegate PopupClose;

        /// <summary>The KYC form of the cashier: its fields live in the cashier's view model.</summary>
        public UploadKYCDocument(CashierViewModel vm)
        {
            this.vm = vm;
            BindingContext = vm;
            InitializeComponent();
        }

        private async void OnBtnClosePopup(object sender, EventArgs args)
        {
            await ClosePopup();
        }

        /// <summary>The PAN card photo.</summary>
        private void OnImageClick(object sender, EventArgs args)
        {
            PickDocument(KYCDocument1, bytes => vm.KYCDocumentArray1 = bytes);
        }

        /// <summary>The Aadhar card photo.</summary>
        private void OnKYCDocument2(object sender, EventArgs args)
        {
            PickDocument(KYCDocument2, bytes => vm.KYCDocumentArray2 = bytes);
        }

        private void OnDelete1Click(object sender, EventArgs args)
        {
            // Restores the "AddFiles" placeholder and nulls the bytes, so a deleted document is no
            // longer held by the view model.
            KYCDocument1.Source = "AddFiles";
            vm.KYCDocumentArray1 = null;
        }

        private void OnDelete2Click(object sender, EventArgs args)
        {
            KYCDocument2.Source = "AddFiles";
            vm.KYCDocumentArray2 = null;
        }

        private async void OnSubmitButton(object sender, EventArgs args)
        {
            try
            {
                // When the submit returns false the popup stays open for corrections; any
                // exception from submitting or closing is only logged.
                if (await vm.SubmitKYCDocument())
                {
                    await ClosePopup();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error UploadKYCDocument OnSubmitButton " + ex.Message);
            }
        }

        /// <summary>Lets the player pick a photo; it is shown in the image and kept for the upload.</summary>
        void PickDocument(Image document, Action<byte[]> keep)
        {
            try
            {
                new ImageCropper()
                {
                    AspectRatioX = 0,
                    AspectRatioY = 0,
                    Success = (imageFile) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                // The bytes are stored before the preview changes, so if reading
                                // the file throws, neither the view model nor the image is
                                // updated.
                                keep(File.ReadAllBytes(imageFile));
                                document.Source = ImageSource.FromFile(imageFile);
                            }
                            catch (Exception ex)
                            {
                                ModCommon.TraceLog("Error UploadKYCDocument PickDocument[INNER] " + ex.Message);
                            }
                        });
                    }
                }.Show(this, null);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error UploadKYCDocument PickDocument " + ex.Message);
            }
        }

        async Task ClosePopup()
        {
            try
            {
                // The stack check lets ClosePopup run on a page that is already off the stack;
                // PopupClose is still raised in that case.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    await PopupNavigation.Instance.RemovePageAsync(this, true);
                }
                if (PopupClose != null)
                {
                    await PopupClose();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error UploadKYCDocument ClosePopup " + ex.Message);
            }
        }

        /// <summary>
        /// Lays the form out on ten fixed-height rows: photos (row 0), captions and delete icons
        /// (row 1), a spacer (row 2), four entries (rows 3 to 6), submit (row 7), note title (row
        /// 8) and the scrolling KYCNote text (row 9). contentGrid's IsEnabled is bound to
        /// IsShowLoadrPage through the inverse converter, so the form is disabled while the spinner
        /// over row 1 runs. The same flag drives the spinner's IsRunning and IsVisible.
        /// </summary>
        private void InitializeComponent()
        {
            string Translate(string key) => (string)new TranslateExtension { Text = key }.ProvideValue(null);

            NativeEntry CreateEntry(int row, string bindingPath, string placeholderKey)
            {
                var entry = new NativeEntry();
                entry.IsShowBGC = true;
                Grid.SetRow(entry, row);
                Grid.SetColumn(entry, 0);
                Grid.SetColumnSpan(entry, 4);
                entry.SetBinding(Entry.TextProperty, new Binding(bindingPath));
                entry.Placeholder = Translate(placeholderKey);
                entry.VerticalOptions = LayoutOptions.CenterAndExpand;
                entry.HorizontalOptions = LayoutOptions.FillAndExpand;
                entry.SetDynamicResource(VisualElement.StyleProperty, "CommonEntryPlaceholder");
                entry.FontSize = 16;
                entry.TextColor = Color.Black;
                entry.IsBorderless = true;
                entry.Margin = new Thickness(10, 0, 10, 0);
                return entry;
            }

            Resources = new ResourceDictionary();
            Resources.Add("ObjBoolConvert", new InverseBooleanConverter());
            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.CubicIn,
                EasingOut = Easing.SpringOut,
                HasBackgroundAnimation = true
            };

            var rootLayout = new RelativeLayout();

            MainGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            RelativeLayout.SetHeightConstraint(MainGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(MainGrid, Constraint.RelativeToParent(parent => parent.Width));
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(96, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(84, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });

            var popupBackground = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 5
            };
            Grid.SetRow(popupBackground, 1);
            Grid.SetColumn(popupBackground, 1);
            popupBackground.SetDynamicResource(VisualElement.StyleProperty, "CashierCommonPopupStyle");
            MainGrid.Children.Add(popupBackground);

            var contentGrid = new Grid { RowSpacing = 0, Padding = new Thickness(0) };
            Grid.SetRow(contentGrid, 1);
            Grid.SetColumn(contentGrid, 1);
            contentGrid.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsShowLoadrPage", converter: (IValueConverter)Resources["ObjBoolConvert"]));
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            var headerBackground = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromRgb(171, 170, 169),
                BorderColor = Color.FromRgb(171, 170, 169),
                BorderThickness = 2,
                CornerRadius = 0,
                Margin = new Thickness(2, 2, 2, 0)
            };
            Grid.SetRow(headerBackground, 0);
            Grid.SetColumn(headerBackground, 0);
            contentGrid.Children.Add(headerBackground);

            lblKycPopup = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Text = Translate("lblKycPopup"),
                FontSize = 22
            };
            Grid.SetRow(lblKycPopup, 0);
            Grid.SetColumn(lblKycPopup, 0);
            contentGrid.Children.Add(lblKycPopup);

            ImgClosePopup = new Image
            {
                WidthRequest = 32,
                HeightRequest = 32,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5)
            };
            Grid.SetRow(ImgClosePopup, 0);
            Grid.SetColumn(ImgClosePopup, 0);
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.IconCircle_PopupPageClose));
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            ImgClosePopup.GestureRecognizers.Add(closeTap);
            contentGrid.Children.Add(ImgClosePopup);

            var formGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(5, 5, 5, 10),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(formGrid, 1);
            Grid.SetColumn(formGrid, 0);
            foreach (var height in new double[] { 120, 40, 10, 55, 55, 55, 55, 50, 20, 110 })
            {
                formGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height) });
            }
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });

            KYCDocument1 = new Image
            {
                Aspect = Aspect.Fill,
                Source = "AddFiles",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 120,
                WidthRequest = 120,
                Margin = new Thickness(0, 0, 5, 0)
            };
            Grid.SetRow(KYCDocument1, 0);
            Grid.SetColumn(KYCDocument1, 0);
            Grid.SetColumnSpan(KYCDocument1, 2);
            var document1Tap = new TapGestureRecognizer();
            document1Tap.Tapped += OnImageClick;
            KYCDocument1.GestureRecognizers.Add(document1Tap);
            formGrid.Children.Add(KYCDocument1);

            var panCardLabel = new Label
            {
                FontSize = 14,
                Text = "Pan Card",
                LineBreakMode = LineBreakMode.NoWrap,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(5)
            };
            Grid.SetRow(panCardLabel, 1);
            Grid.SetColumn(panCardLabel, 0);
            Grid.SetColumnSpan(panCardLabel, 2);
            formGrid.Children.Add(panCardLabel);

            var deleteDocument1 = new Image
            {
                Source = "delete",
                HeightRequest = 30,
                WidthRequest = 30,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetRow(deleteDocument1, 1);
            Grid.SetColumn(deleteDocument1, 1);
            var delete1Tap = new TapGestureRecognizer();
            delete1Tap.Tapped += OnDelete1Click;
            deleteDocument1.GestureRecognizers.Add(delete1Tap);
            formGrid.Children.Add(deleteDocument1);

            KYCDocument2 = new Image
            {
                Aspect = Aspect.Fill,
                Source = "AddFiles",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 120,
                WidthRequest = 120,
                Margin = new Thickness(5, 0, 0, 0)
            };
            Grid.SetRow(KYCDocument2, 0);
            Grid.SetColumn(KYCDocument2, 2);
            Grid.SetColumnSpan(KYCDocument2, 2);
            var document2Tap = new TapGestureRecognizer();
            document2Tap.Tapped += OnKYCDocument2;
            KYCDocument2.GestureRecognizers.Add(document2Tap);
            formGrid.Children.Add(KYCDocument2);

            var aadharCardLabel = new Label
            {
                FontSize = 14,
                Text = "Aadhar Card",
                LineBreakMode = LineBreakMode.NoWrap,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(5)
            };
            Grid.SetRow(aadharCardLabel, 1);
            Grid.SetColumn(aadharCardLabel, 2);
            Grid.SetColumnSpan(aadharCardLabel, 2);
            formGrid.Children.Add(aadharCardLabel);

            var deleteDocument2 = new Image
            {
                Source = "delete",
                HeightRequest = 30,
                WidthRequest = 30,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetRow(deleteDocument2, 1);
            Grid.SetColumn(deleteDocument2, 3);
            var delete2Tap = new TapGestureRecognizer();
            delete2Tap.Tapped += OnDelete2Click;
            deleteDocument2.GestureRecognizers.Add(delete2Tap);
            formGrid.Children.Add(deleteDocument2);

            lblPanNo = CreateEntry(3, "PANCardNumber", "lblPanNo");
            formGrid.Children.Add(lblPanNo);

            lblAdharNo = CreateEntry(4, "AdharCardNumber", "lblAdharNo");
            lblAdharNo.SetValue(NativeEntry.IsOnlyNumbersProperty, true);
            formGrid.Children.Add(lblAdharNo);

            txt_FirstName = CreateEntry(5, "PlayerFirstName", "lblFirstName");
            formGrid.Children.Add(txt_FirstName);

            txt_LastName = CreateEntry(6, "PlayerLastName", "lblLastName");
            formGrid.Children.Add(txt_LastName);

            SubmitButton = new Image
            {
                Source = "BtnBlank",
                BackgroundColor = Color.Transparent,
                WidthRequest = 164,
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(SubmitButton, 7);
            Grid.SetColumn(SubmitButton, 0);
            Grid.SetColumnSpan(SubmitButton, 4);
            var submitImageTap = new TapGestureRecognizer();
            submitImageTap.Tapped += OnSubmitButton;
            SubmitButton.GestureRecognizers.Add(submitImageTap);
            formGrid.Children.Add(SubmitButton);

            LblSubmitButton = new Label
            {
                FontSize = 20,
                TextColor = Color.FromRgb(44, 45, 46),
                Text = Translate("LblSubmitButton"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(LblSubmitButton, 7);
            Grid.SetColumn(LblSubmitButton, 0);
            Grid.SetColumnSpan(LblSubmitButton, 4);
            var submitLabelTap = new TapGestureRecognizer();
            submitLabelTap.Tapped += OnSubmitButton;
            LblSubmitButton.GestureRecognizers.Add(submitLabelTap);
            formGrid.Children.Add(LblSubmitButton);

            var noteTitle = new Label
            {
                TextColor = Color.Black,
                Text = "Note:",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(3, 0, 0, 0)
            };
            if (Device.RuntimePlatform == Device.iOS)
            {
                noteTitle.FontSize = 13;
            }
            Grid.SetRow(noteTitle, 8);
            Grid.SetColumn(noteTitle, 0);
            Grid.SetColumnSpan(noteTitle, 4);
            formGrid.Children.Add(noteTitle);

            var noteScroll = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 5)
            };
            Grid.SetRow(noteScroll, 9);
            Grid.SetColumn(noteScroll, 0);
            Grid.SetColumnSpan(noteScroll, 4);

            KycNote1 = new Label
            {
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(5, 0, 0, 0)
            };
            KycNote1.SetBinding(Label.TextProperty, new Binding("KYCNote"));
            if (Device.RuntimePlatform == Device.iOS)
            {
                KycNote1.FontSize = 12;
            }
            noteScroll.Content = KycNote1;
            formGrid.Children.Add(noteScroll);

            contentGrid.Children.Add(formGrid);

            LoginPageLoder = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Color = Color.FromRgb(23, 119, 206)
            };
            Grid.SetRow(LoginPageLoder, 1);
            Grid.SetColumn(LoginPageLoder, 0);
            LoginPageLoder.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsShowLoadrPage"));
            LoginPageLoder.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsShowLoadrPage"));
            contentGrid.Children.Add(LoginPageLoder);

            MainGrid.Children.Add(contentGrid);
            ((System.Collections.Generic.ICollection<View>)rootLayout.Children).Add(MainGrid);
            Content = rootLayout;
        }
    }
}
