// Stand-in for the XamForms.Controls.Calendar package: a month calendar with clickable days.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace XamForms.Controls
{
    public class DateTimeEventArgs : EventArgs
    {
        public DateTime DateTime { get; set; }
    }

    public class Calendar : ContentView
    {
        public static readonly BindableProperty DatesBackgroundColorProperty = Create(nameof(DatesBackgroundColor), Color.Default);
        public static readonly BindableProperty DatesTextColorProperty = Create(nameof(DatesTextColor), Color.Default);
        public static readonly BindableProperty BorderColorProperty = Create(nameof(BorderColor), Color.Default);
        public static readonly BindableProperty WeekdaysTextColorProperty = Create(nameof(WeekdaysTextColor), Color.Default);
        public static readonly BindableProperty WeekdaysBackgroundColorProperty = Create(nameof(WeekdaysBackgroundColor), Color.Default);
        public static readonly BindableProperty DatesBackgroundColorOutsideMonthProperty = Create(nameof(DatesBackgroundColorOutsideMonth), Color.Default);
        public static readonly BindableProperty TitleLabelTextColorProperty = Create(nameof(TitleLabelTextColor), Color.Default);
        public static readonly BindableProperty SelectedBorderColorProperty = Create(nameof(SelectedBorderColor), Color.Default);
        public static readonly BindableProperty SelectedTextColorProperty = Create(nameof(SelectedTextColor), Color.Default);
        public static readonly BindableProperty TitleLeftArrowTextColorProperty = Create(nameof(TitleLeftArrowTextColor), Color.Default);
        public static readonly BindableProperty TitleRightArrowTextColorProperty = Create(nameof(TitleRightArrowTextColor), Color.Default);
        public static readonly BindableProperty DisabledBackgroundColorProperty = Create(nameof(DisabledBackgroundColor), Color.Default);
        public static readonly BindableProperty DisabledBorderColorProperty = Create(nameof(DisabledBorderColor), Color.Default);
        public static readonly BindableProperty DisabledTextColorProperty = Create(nameof(DisabledTextColor), Color.Default);
        public static readonly BindableProperty DatesTextColorOutsideMonthProperty = Create(nameof(DatesTextColorOutsideMonth), Color.Default);
        public static readonly BindableProperty DatesFontSizeProperty = Create(nameof(DatesFontSize), 14.0);
        public static readonly BindableProperty WeekdaysFontSizeProperty = Create(nameof(WeekdaysFontSize), 14.0);
        public static readonly BindableProperty TitleLabelFontSizeProperty = Create(nameof(TitleLabelFontSize), 18.0);
        public static readonly BindableProperty SelectedFontSizeProperty = Create(nameof(SelectedFontSize), 14.0);
        public static readonly BindableProperty DisabledFontSizeProperty = Create(nameof(DisabledFontSize), 14.0);
        public static readonly BindableProperty BorderWidthProperty = Create(nameof(BorderWidth), 1);
        public static readonly BindableProperty SelectedBorderWidthProperty = Create(nameof(SelectedBorderWidth), 2);
        public static readonly BindableProperty DisabledBorderWidthProperty = Create(nameof(DisabledBorderWidth), 1);
        public static readonly BindableProperty DisableDatesLimitToMaxMinRangeProperty = Create(nameof(DisableDatesLimitToMaxMinRange), false);
        public static readonly BindableProperty SelectedDateProperty = Create(nameof(SelectedDate), (DateTime?)null);

        public static readonly BindableProperty StartDateProperty =
            BindableProperty.Create(nameof(StartDate), typeof(DateTime), typeof(Calendar),
                defaultValueCreator: b => DateTime.Today,
                propertyChanged: (b, o, n) => ((Calendar)b).Build());

        public Calendar()
        {
            Build();
        }

        public event EventHandler<DateTimeEventArgs> DateClicked;

        public Color DatesBackgroundColor { get => (Color)GetValue(DatesBackgroundColorProperty); set => SetValue(DatesBackgroundColorProperty, value); }
        public Color DatesTextColor { get => (Color)GetValue(DatesTextColorProperty); set => SetValue(DatesTextColorProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public Color WeekdaysTextColor { get => (Color)GetValue(WeekdaysTextColorProperty); set => SetValue(WeekdaysTextColorProperty, value); }
        public Color WeekdaysBackgroundColor { get => (Color)GetValue(WeekdaysBackgroundColorProperty); set => SetValue(WeekdaysBackgroundColorProperty, value); }
        public Color DatesBackgroundColorOutsideMonth { get => (Color)GetValue(DatesBackgroundColorOutsideMonthProperty); set => SetValue(DatesBackgroundColorOutsideMonthProperty, value); }
        public Color TitleLabelTextColor { get => (Color)GetValue(TitleLabelTextColorProperty); set => SetValue(TitleLabelTextColorProperty, value); }
        public Color SelectedBorderColor { get => (Color)GetValue(SelectedBorderColorProperty); set => SetValue(SelectedBorderColorProperty, value); }
        public Color SelectedTextColor { get => (Color)GetValue(SelectedTextColorProperty); set => SetValue(SelectedTextColorProperty, value); }
        public Color TitleLeftArrowTextColor { get => (Color)GetValue(TitleLeftArrowTextColorProperty); set => SetValue(TitleLeftArrowTextColorProperty, value); }
        public Color TitleRightArrowTextColor { get => (Color)GetValue(TitleRightArrowTextColorProperty); set => SetValue(TitleRightArrowTextColorProperty, value); }
        public Color DisabledBackgroundColor { get => (Color)GetValue(DisabledBackgroundColorProperty); set => SetValue(DisabledBackgroundColorProperty, value); }
        public Color DisabledBorderColor { get => (Color)GetValue(DisabledBorderColorProperty); set => SetValue(DisabledBorderColorProperty, value); }
        public Color DisabledTextColor { get => (Color)GetValue(DisabledTextColorProperty); set => SetValue(DisabledTextColorProperty, value); }
        public Color DatesTextColorOutsideMonth { get => (Color)GetValue(DatesTextColorOutsideMonthProperty); set => SetValue(DatesTextColorOutsideMonthProperty, value); }
        public double DatesFontSize { get => (double)GetValue(DatesFontSizeProperty); set => SetValue(DatesFontSizeProperty, value); }
        public double WeekdaysFontSize { get => (double)GetValue(WeekdaysFontSizeProperty); set => SetValue(WeekdaysFontSizeProperty, value); }
        public double TitleLabelFontSize { get => (double)GetValue(TitleLabelFontSizeProperty); set => SetValue(TitleLabelFontSizeProperty, value); }
        public double SelectedFontSize { get => (double)GetValue(SelectedFontSizeProperty); set => SetValue(SelectedFontSizeProperty, value); }
        public double DisabledFontSize { get => (double)GetValue(DisabledFontSizeProperty); set => SetValue(DisabledFontSizeProperty, value); }
        public int BorderWidth { get => (int)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public int SelectedBorderWidth { get => (int)GetValue(SelectedBorderWidthProperty); set => SetValue(SelectedBorderWidthProperty, value); }
        public int DisabledBorderWidth { get => (int)GetValue(DisabledBorderWidthProperty); set => SetValue(DisabledBorderWidthProperty, value); }
        public bool DisableDatesLimitToMaxMinRange { get => (bool)GetValue(DisableDatesLimitToMaxMinRangeProperty); set => SetValue(DisableDatesLimitToMaxMinRangeProperty, value); }
        public DateTime? SelectedDate { get => (DateTime?)GetValue(SelectedDateProperty); set => SetValue(SelectedDateProperty, value); }
        public DateTime StartDate { get => (DateTime)GetValue(StartDateProperty); set => SetValue(StartDateProperty, value); }

        public void SelectDate(DateTime date)
        {
            SelectedDate = date.Date;
            DateClicked?.Invoke(this, new DateTimeEventArgs { DateTime = date.Date });
        }

        private static BindableProperty Create<T>(string name, T defaultValue)
        {
            return BindableProperty.Create(name, typeof(T), typeof(Calendar), defaultValue,
                propertyChanged: (b, o, n) => ((Calendar)b).Build());
        }

        private void Build()
        {
            var month = new DateTime(StartDate.Year, StartDate.Month, 1);
            var grid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            for (int i = 0; i < 7; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var previous = new Button { Text = "<", TextColor = TitleLeftArrowTextColor, BackgroundColor = Color.Transparent };
            previous.Clicked += (s, e) => StartDate = month.AddMonths(-1);
            var next = new Button { Text = ">", TextColor = TitleRightArrowTextColor, BackgroundColor = Color.Transparent };
            next.Clicked += (s, e) => StartDate = month.AddMonths(1);
            var title = new Label
            {
                Text = month.ToString("MMMM yyyy", CultureInfo.CurrentCulture),
                TextColor = TitleLabelTextColor,
                FontSize = TitleLabelFontSize,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            grid.Children.Add(previous, 0, 0);
            grid.Children.Add(title, 1, 0);
            Grid.SetColumnSpan(title, 5);
            grid.Children.Add(next, 6, 0);

            var format = CultureInfo.CurrentCulture.DateTimeFormat;
            int firstDay = (int)format.FirstDayOfWeek;
            for (int i = 0; i < 7; i++)
            {
                grid.Children.Add(new Label
                {
                    Text = format.AbbreviatedDayNames[(firstDay + i) % 7],
                    TextColor = WeekdaysTextColor,
                    BackgroundColor = WeekdaysBackgroundColor,
                    FontSize = WeekdaysFontSize,
                    HorizontalTextAlignment = TextAlignment.Center
                }, i, 1);
            }

            int offset = ((int)month.DayOfWeek - firstDay + 7) % 7;
            int days = DateTime.DaysInMonth(month.Year, month.Month);
            // The grid holds only the month's own days, and the cells before the first day and
            // after the last stay empty. DatesBackgroundColorOutsideMonth and
            // DatesTextColorOutsideMonth therefore never show here. The real control fills those
            // cells with days of the neighbouring months.
            for (int day = 1; day <= days; day++)
            {
                var date = month.AddDays(day - 1);
                bool selected = SelectedDate?.Date == date;
                var button = new Button
                {
                    Text = day.ToString(CultureInfo.CurrentCulture),
                    BackgroundColor = DatesBackgroundColor,
                    TextColor = selected ? SelectedTextColor : DatesTextColor,
                    FontSize = selected ? SelectedFontSize : DatesFontSize,
                    BorderColor = selected ? SelectedBorderColor : BorderColor,
                    BorderWidth = selected ? SelectedBorderWidth : BorderWidth
                };
                button.Clicked += (s, e) => SelectDate(date);
                int cell = offset + day - 1;
                grid.Children.Add(button, cell % 7, 2 + cell / 7);
            }

            Content = grid;
        }
    }
}
