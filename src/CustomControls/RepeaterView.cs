/*
 * Lays out one view per item in a grid, rebuilding everything whenever ItemsSource, ItemTemplate
 * or NoOfColumns changes, or the bound collection raises CollectionChanged. Each rebuild clears
 * the children, rows and columns, then fills the items left to right, starting a new auto-height
 * row every NoOfColumns items; the columns share the width equally.
 */
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace RalriBex.CustomControls
{
    /// <summary>A grid that shows ItemTemplate once for each item of ItemsSource, NoOfColumns items to a row.</summary>
    public class RepeaterView : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView),
                propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView),
                propertyChanged: (b, o, n) => ((RepeaterView)b).Populate());

        public static readonly BindableProperty NoOfColumnsProperty =
            BindableProperty.Create(nameof(NoOfColumns), typeof(string), typeof(RepeaterView), "1",
                propertyChanged: (b, o, n) => ((RepeaterView)b).Populate());

        public RepeaterView()
        {
            RowSpacing = 0;
            ColumnSpacing = 0;
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public string NoOfColumns
        {
            get => (string)GetValue(NoOfColumnsProperty);
            set => SetValue(NoOfColumnsProperty, value);
        }

        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (RepeaterView)bindable;
            // Unhooks the old collection so that a replaced source no longer triggers rebuilds of
            // this view.
            if (oldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= view.OnItemsChanged;
            if (newValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += view.OnItemsChanged;
            view.Populate();
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Populate();
        }

        void Populate()
        {
            Children.Clear();
            RowDefinitions.Clear();
            ColumnDefinitions.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;

            int columns;
            // A column count that is not a whole number, or is below 1, falls back to 1: "abc",
            // "0" and "-2" all give one column.
            if (!int.TryParse(NoOfColumns, out columns) || columns < 1)
                columns = 1;
            for (int i = 0; i < columns; i++)
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            int index = 0;
            foreach (object item in ItemsSource)
            {
                // A selector picks the template for each item; a plain template is used for all
                // items.
                DataTemplate template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                object content = template.CreateContent();
                // A template may produce a ViewCell, as list templates do; only its View is placed
                // in the grid.
                View view = content is ViewCell cell ? cell.View : (View)content;
                view.BindingContext = item;
                // With 3 columns, items 0 to 2 fill row 0 and item 3 opens row 1 at column 0: the
                // column is index % 3 and the row is index / 3.
                if (index % columns == 0)
                    RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                Children.Add(view, index % columns, index / columns);
                index++;
            }
        }
    }
}
