// Stand-in for Syncfusion's SfRotator: shows one item of ItemsSource at a time through ItemTemplate,
// moving on every NavigationDelay ms while EnableAutoPlay holds, and on a swipe when EnableSwiping.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfRotator.XForms
{
    /// <summary>
    /// Show builds a view only for the item at SelectedIndex. It goes back to index 0 when that
    /// index is past the end, and clears Content when there are no items or no template. Move steps
    /// the index by one and wraps past either end only when EnableLooping is set. Only one
    /// auto-play timer runs at a time: each tick re-checks EnableAutoPlay and a count above one,
    /// and the timer stops itself when either fails.
    /// </summary>
    public enum NavigationDirection { Horizontal, Vertical }

    public enum NavigationStripMode { Thumbnail, Dots }

    public class SfRotator : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(SfRotator), null, propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty EnableAutoPlayProperty = BindableProperty.Create(
            nameof(EnableAutoPlay), typeof(bool), typeof(SfRotator), false, propertyChanged: (b, o, n) => ((SfRotator)b).StartAutoPlay());

        private DataTemplate itemTemplate;
        private bool timerRunning;

        public SfRotator()
        {
            foreach (SwipeDirection direction in Enum.GetValues(typeof(SwipeDirection)))
            {
                var swipe = new SwipeGestureRecognizer { Direction = direction };
                swipe.Swiped += OnSwiped;
                GestureRecognizers.Add(swipe);
            }
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public bool EnableAutoPlay
        {
            get => (bool)GetValue(EnableAutoPlayProperty);
            set => SetValue(EnableAutoPlayProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => itemTemplate;
            set { itemTemplate = value; Show(); }
        }

        public int NavigationDelay { get; set; } = 2000;
        public NavigationDirection NavigationDirection { get; set; }
        public NavigationStripMode NavigationStripMode { get; set; }
        public bool EnableLooping { get; set; }
        public bool EnableSwiping { get; set; } = true;

        public int SelectedIndex { get; private set; }

        private int Count => ItemsSource?.Cast<object>().Count() ?? 0;

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var rotator = (SfRotator)bindable;
            if (oldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= rotator.OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += rotator.OnCollectionChanged;
            rotator.SelectedIndex = 0;
            rotator.Show();
            rotator.StartAutoPlay();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Show();
            StartAutoPlay();
        }

        private void OnSwiped(object sender, SwipedEventArgs e)
        {
            if (!EnableSwiping)
                return;
            bool horizontal = NavigationDirection == NavigationDirection.Horizontal;
            if (e.Direction == (horizontal ? SwipeDirection.Left : SwipeDirection.Up))
                Move(1);
            else if (e.Direction == (horizontal ? SwipeDirection.Right : SwipeDirection.Down))
                Move(-1);
        }

        private void StartAutoPlay()
        {
            if (timerRunning || !EnableAutoPlay || Count < 2)
                return;
            timerRunning = true;
            Device.StartTimer(TimeSpan.FromMilliseconds(NavigationDelay), () =>
            {
                timerRunning = EnableAutoPlay && Count > 1;
                if (timerRunning)
                    Move(1);
                return timerRunning;
            });
        }

        private void Move(int step)
        {
            int count = Count;
            int next = SelectedIndex + step;
            if (next < 0 || next >= count)
            {
                if (!EnableLooping || count == 0)
                    return;
                next = (next + count) % count;
            }
            SelectedIndex = next;
            Show();
        }

        private void Show()
        {
            int count = Count;
            if (SelectedIndex >= count)
                SelectedIndex = 0;
            if (count == 0 || itemTemplate == null)
            {
                Content = null;
                return;
            }

            object item = ItemsSource.Cast<object>().ElementAt(SelectedIndex);
            DataTemplate template = itemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : itemTemplate;
            object content = template.CreateContent();
            View view = content is ViewCell cell ? cell.View : (View)content;
            Content = view;
            view.BindingContext = item;
        }
    }
}
