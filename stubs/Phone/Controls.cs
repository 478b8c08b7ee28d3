// Stand-in for Silverlight's controls on Windows Phone 8: the members the app and its XAML use.
using System.Collections;
using System.Collections.Specialized;

namespace System.Windows.Controls
{
    public class Grid : FrameworkElement { }

    public class StackPanel : FrameworkElement { }

    public class ScrollViewer : FrameworkElement { }

    public class ProgressBar : FrameworkElement { }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class TextBox : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class Image : FrameworkElement
    {
        public Media.ImageSource Source { get; set; }
    }

    public class Button : FrameworkElement
    {
        public object Content { get; set; }
        public event RoutedEventHandler Click;

        internal void Tap()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class ListBox : FrameworkElement
    {
        internal List<object> Shown = new List<object>();
        object selected;
        public IEnumerable ItemsSource { get; set; }
        public DataTemplate ItemTemplate { get; set; }
        public event SelectionChangedEventHandler SelectionChanged;

        // The app's lists bind ItemsSource to their data context: as on the phone, a new one, or a change of its
        // items, drops the selected item that it no longer holds, raising SelectionChanged with no added item.
        public new object DataContext
        {
            get { return base.DataContext; }
            set
            {
                if (base.DataContext is INotifyCollectionChanged old)
                    old.CollectionChanged -= ItemsChanged;
                base.DataContext = value;
                if (value is INotifyCollectionChanged items)
                    items.CollectionChanged += ItemsChanged;
                ItemsChanged(value, null);
            }
        }

        void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (selected == null || ((IEnumerable)base.DataContext).Cast<object>().Contains(selected))
                return;
            selected = null;
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(new List<object>(), new List<object>()));
        }

        // Taps item N (counted from 1) of those that the screen showed last.
        internal void Select(int number)
        {
            selected = Shown[number - 1];
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(new List<object>(), new List<object> { selected }));
        }
    }

    public enum Orientation { Vertical }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        public SelectionChangedEventArgs(IList removedItems, IList addedItems)
        {
            AddedItems = addedItems;
        }

        public IList AddedItems { get; }
    }
}
