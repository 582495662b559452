// Stand-in for the DLToolkit.Forms.Controls.FlowListView package (not served here): a ListView that lays
// FlowItemsSource out FlowColumnCount items to a row, each item drawn by FlowColumnTemplate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty =
            BindableProperty.Create(nameof(FlowItemsSource), typeof(IList), typeof(FlowListView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((FlowListView)bindable).OnFlowItemsSourceChanged((IList)oldValue, (IList)newValue));

        public static readonly BindableProperty FlowColumnCountProperty =
            BindableProperty.Create(nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1,
                propertyChanged: (bindable, oldValue, newValue) => ((FlowListView)bindable).RebuildRows());

        public static readonly BindableProperty FlowColumnTemplateProperty =
            BindableProperty.Create(nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView), null);

        public static readonly BindableProperty FlowLastTappedItemProperty =
            BindableProperty.Create(nameof(FlowLastTappedItem), typeof(object), typeof(FlowListView), null);

        /// <summary>Raised with the item (not the row) when an item is tapped.</summary>
        public event EventHandler<ItemTappedEventArgs> FlowItemTapped;

        public FlowListView() : this(ListViewCachingStrategy.RetainElement)
        {
        }

        public FlowListView(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
            SelectionMode = ListViewSelectionMode.None;
            ItemTemplate = new DataTemplate(CreateRowCell);
        }

        /// <summary>Nothing to set up off a phone; kept so that start-up code can call it.</summary>
        public static void Init()
        {
        }

        /// <summary>The items; rows of FlowColumnCount of them become the ListView's ItemsSource.</summary>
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

        /// <summary>Makes the View for one item; its BindingContext is the item.</summary>
        public DataTemplate FlowColumnTemplate
        {
            get => (DataTemplate)GetValue(FlowColumnTemplateProperty);
            set => SetValue(FlowColumnTemplateProperty, value);
        }

        public object FlowLastTappedItem
        {
            get => GetValue(FlowLastTappedItemProperty);
            set => SetValue(FlowLastTappedItemProperty, value);
        }

        /// <summary>Scrolls to the row that holds item; an item not in the list is ignored.</summary>
        public void FlowScrollTo(object item, ScrollToPosition position, bool animated)
        {
            if (!(ItemsSource is IEnumerable rows))
                return;
            foreach (IList<object> row in rows)
            {
                if (row.Contains(item))
                {
                    ScrollTo(row, position, animated);
                    return;
                }
            }
        }

        /// <summary>For a host: a tap on item. Sets FlowLastTappedItem and raises FlowItemTapped.</summary>
        public void RaiseFlowItemTapped(object item)
        {
            FlowLastTappedItem = item;
            FlowItemTapped?.Invoke(this, new ItemTappedEventArgs(null, item));
        }

        void OnFlowItemsSourceChanged(IList oldValue, IList newValue)
        {
            if (oldValue is INotifyCollectionChanged oldObservable)
                oldObservable.CollectionChanged -= OnFlowItemsCollectionChanged;
            if (newValue is INotifyCollectionChanged newObservable)
                newObservable.CollectionChanged += OnFlowItemsCollectionChanged;
            RebuildRows();
        }

        void OnFlowItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RebuildRows();
        }

        void RebuildRows()
        {
            var items = FlowItemsSource;
            if (items == null)
            {
                ItemsSource = null;
                return;
            }
            int columns = Math.Max(1, FlowColumnCount);
            var rows = new List<IList<object>>();
            List<object> row = null;
            foreach (var item in items.Cast<object>())
            {
                if (row == null || row.Count == columns)
                {
                    row = new List<object>(columns);
                    rows.Add(row);
                }
                row.Add(item);
            }
            ItemsSource = rows;
        }

        /// <summary>A row: a grid of FlowColumnCount equal columns, one item view in each.</summary>
        Cell CreateRowCell()
        {
            var grid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            var cell = new ViewCell { View = grid };
            cell.BindingContextChanged += (sender, e) => FillRow(grid, cell.BindingContext as IList<object>);
            return cell;
        }

        void FillRow(Grid grid, IList<object> row)
        {
            grid.Children.Clear();
            grid.ColumnDefinitions.Clear();
            if (row == null)
                return;
            int columns = Math.Max(1, FlowColumnCount);
            for (int i = 0; i < columns; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            for (int i = 0; i < row.Count; i++)
            {
                var item = row[i];
                var view = CreateItemView(item);
                if (view == null)
                    continue;
                view.BindingContext = item;
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) => RaiseFlowItemTapped(item);
                view.GestureRecognizers.Add(tap);
                Grid.SetColumn(view, i);
                grid.Children.Add(view);
            }
        }

        View CreateItemView(object item)
        {
            var template = FlowColumnTemplate;
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, this);
            var content = template?.CreateContent();
            if (content is ViewCell viewCell)
                return viewCell.View;
            return content as View;
        }
    }
}
