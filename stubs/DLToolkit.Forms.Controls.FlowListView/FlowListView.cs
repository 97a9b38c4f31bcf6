// Stand-in for the DLToolkit.Forms.Controls.FlowListView package: a ListView that lays its items out in rows of columns.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty =
            BindableProperty.Create(nameof(FlowItemsSource), typeof(IList), typeof(FlowListView),
                propertyChanged: OnFlowItemsSourceChanged);

        public static readonly BindableProperty FlowColumnCountProperty =
            BindableProperty.Create(nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1,
                validateValue: (b, v) => (int)v >= 1,
                propertyChanged: (b, o, n) => ((FlowListView)b).Regroup());

        public static readonly BindableProperty FlowColumnTemplateProperty =
            BindableProperty.Create(nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView),
                propertyChanged: (b, o, n) => ((FlowListView)b).Regroup());

        public FlowListView() : base(ListViewCachingStrategy.RetainElement)
        {
            ItemTemplate = new DataTemplate(CreateRowCell);
        }

        public event EventHandler<ItemTappedEventArgs> FlowItemTapped;

        public IList FlowItemsSource
        {
            get => (IList)GetValue(FlowItemsSourceProperty);
            set => SetValue(FlowItemsSourceProperty, value);
        }

        public int FlowColumnCount
        {
            get => (int)GetValue(FlowColumnCountProperty);
            set => SetValue(FlowColumnCountProperty, value);
        }

        public DataTemplate FlowColumnTemplate
        {
            get => (DataTemplate)GetValue(FlowColumnTemplateProperty);
            set => SetValue(FlowColumnTemplateProperty, value);
        }

        public void FlowScrollTo(object item, ScrollToPosition position, bool animated)
        {
            var row = FindRow(item);
            if (row != null)
                ScrollTo(row, position, animated);
        }

        public void SendFlowItemTapped(object item)
        {
            var row = FindRow(item);
            if (row == null)
                throw new ArgumentException("The item is not in FlowItemsSource", nameof(item));
            RaiseFlowItemTapped(row, item);
        }

        private static void OnFlowItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (FlowListView)bindable;
            if (oldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= view.OnFlowItemsCollectionChanged;
            if (newValue is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += view.OnFlowItemsCollectionChanged;
            view.Regroup();
        }

        private void OnFlowItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Regroup();
        }

        private void Regroup()
        {
            var items = FlowItemsSource;
            if (items == null)
            {
                ItemsSource = null;
                return;
            }

            int columns = FlowColumnCount;
            var rows = new ObservableCollection<IList>();
            IList row = null;
            foreach (var item in items)
            {
                if (row == null || row.Count == columns)
                {
                    row = new ObservableCollection<object>();
                    rows.Add(row);
                }
                row.Add(item);
            }
            ItemsSource = rows;
        }

        private IList FindRow(object item)
        {
            if (ItemsSource is IEnumerable rows)
            {
                foreach (IList row in rows)
                {
                    if (row.Contains(item))
                        return row;
                }
            }
            return null;
        }

        private void RaiseFlowItemTapped(IList row, object item)
        {
            int index = FlowItemsSource?.IndexOf(item) ?? -1;
            FlowItemTapped?.Invoke(this, new ItemTappedEventArgs(row, item, index));
        }

        private object CreateRowCell()
        {
            var grid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            var cell = new ViewCell { View = grid };
            cell.BindingContextChanged += (s, e) => FillRow(grid, cell.BindingContext as IList);
            return cell;
        }

        private void FillRow(Grid grid, IList row)
        {
            grid.Children.Clear();
            grid.ColumnDefinitions.Clear();
            if (row == null)
                return;

            for (int i = 0; i < FlowColumnCount; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            for (int i = 0; i < row.Count; i++)
            {
                var item = row[i];
                var template = FlowColumnTemplate;
                if (template is DataTemplateSelector selector)
                    template = selector.SelectTemplate(item, this);
                if (template == null)
                    continue;

                var content = template.CreateContent();
                var view = content as View ?? (content as ViewCell)?.View;
                if (view == null)
                    continue;

                view.BindingContext = item;
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) => RaiseFlowItemTapped(row, item);
                view.GestureRecognizers.Add(tap);
                grid.Children.Add(view, i, 0);
            }
        }
    }
}
