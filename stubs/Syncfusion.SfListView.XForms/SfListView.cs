// Stand-in for Syncfusion's SfListView: lists ItemsSource through ItemTemplate in the layout
// manager's columns, one view per item, inside a ScrollView; BatchBegin/BatchCommit defer refreshes.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    /// <summary>
    /// Setting ItemsSource moves the CollectionChanged handler from the old collection to the new
    /// one and calls Refresh. Refresh makes one view per item through CreateView and hands them to
    /// Arrange. Arrange rebuilds the grid with SpanCount star columns and starts a new row every
    /// SpanCount items, each row fixed at ItemSize, or Auto under AutoFitMode.Height. While
    /// BatchBegin's flag is set, Refresh, Arrange and collection changes are all skipped, and
    /// BatchCommit rebuilds everything once.
    /// </summary>
    public enum AutoFitMode { None, Height }

    public abstract class LayoutBase : BindableObject
    {
        internal SfListView Owner;
    }

    public class GridLayout : LayoutBase
    {
        private int spanCount = 1;

        public int SpanCount
        {
            get => spanCount;
            set { spanCount = value; Owner?.Arrange(); }
        }
    }

    public class SfListView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null, propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null, propertyChanged: (b, o, n) => ((SfListView)b).Refresh());

        public static readonly BindableProperty ItemSizeProperty = BindableProperty.Create(
            nameof(ItemSize), typeof(double), typeof(SfListView), 48d, propertyChanged: (b, o, n) => ((SfListView)b).Arrange());

        private readonly List<View> views = new List<View>();
        private readonly Grid grid = new Grid { RowSpacing = 0, ColumnSpacing = 0, VerticalOptions = LayoutOptions.Start };
        private LayoutBase layoutManager;
        private AutoFitMode autoFitMode;
        private bool inBatch;

        public SfListView()
        {
            Content = new ScrollView { Content = grid };
            LayoutManager = new GridLayout();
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

        public double ItemSize
        {
            get => (double)GetValue(ItemSizeProperty);
            set => SetValue(ItemSizeProperty, value);
        }

        public AutoFitMode AutoFitMode
        {
            get => autoFitMode;
            set { autoFitMode = value; Arrange(); }
        }

        public LayoutBase LayoutManager
        {
            get => layoutManager;
            set { layoutManager = value; layoutManager.Owner = this; Arrange(); }
        }

        public void BatchBegin() => inBatch = true;

        public void BatchCommit()
        {
            inBatch = false;
            Refresh();
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var list = (SfListView)bindable;
            if (oldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= list.OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += list.OnCollectionChanged;
            list.Refresh();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (inBatch)
                return;
            // Single additions and removals keep the other items' views; anything else rebuilds.
            if (e.Action == NotifyCollectionChangedAction.Add && e.NewStartingIndex >= 0)
                views.InsertRange(e.NewStartingIndex, e.NewItems.Cast<object>().Select(CreateView));
            else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldStartingIndex >= 0)
                views.RemoveRange(e.OldStartingIndex, e.OldItems.Count);
            else
            {
                Refresh();
                return;
            }
            Arrange();
        }

        private void Refresh()
        {
            if (inBatch)
                return;
            views.Clear();
            if (ItemsSource != null && ItemTemplate != null)
                views.AddRange(ItemsSource.Cast<object>().Select(CreateView));
            Arrange();
        }

        internal void Arrange()
        {
            if (inBatch)
                return;
            int span = layoutManager is GridLayout gridLayout && gridLayout.SpanCount > 0 ? gridLayout.SpanCount : 1;
            grid.Children.Clear();
            grid.RowDefinitions.Clear();
            grid.ColumnDefinitions.Clear();
            for (int c = 0; c < span; c++)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            for (int i = 0; i < views.Count; i++)
            {
                if (i % span == 0)
                    grid.RowDefinitions.Add(new RowDefinition { Height = autoFitMode == AutoFitMode.None ? new GridLength(ItemSize) : GridLength.Auto });
                grid.Children.Add(views[i], i % span, i / span);
            }
        }

        private View CreateView(object item)
        {
            DataTemplate template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
            object content = template.CreateContent();
            var cell = content as ViewCell;
            View view = cell != null ? cell.View : (View)content;
            if (cell != null)
                cell.BindingContext = item;
            // Set on the view itself so the list's own binding context does not replace the item.
            view.BindingContext = item;
            cell?.SendAppearing();
            return view;
        }
    }
}
