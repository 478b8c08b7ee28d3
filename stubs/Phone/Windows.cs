// Stand-in for Silverlight's System.Windows on Windows Phone 8: the members the app and its XAML use.
using System.Xml.Linq;
using Phone;

namespace System.Windows
{
    public class Application
    {
        public static Application Current { get; private set; }
        public Dictionary<object, object> Resources { get; } = new Dictionary<object, object>();
        public object RootVisual { get; set; }
        internal bool Terminated;

        public Application()
        {
            Current = this;
        }

        /// <summary>
        /// This only marks the app as ended, and the screen stops after the line's pending work;
        /// the phone's Terminate closes the app.
        /// </summary>
        public void Terminate()
        {
            Terminated = true;
        }

        // The build embeds each XAML file under its file name.
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            using var stream = component.GetType().Assembly.GetManifestResourceStream(Path.GetFileName(resourceLocator.OriginalString));
            XamlLoader.Load(XDocument.Load(stream).Root, component);
        }
    }

    public enum MessageBoxButton { OK, OKCancel }

    public enum MessageBoxResult { OK, Cancel }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, "", MessageBoxButton.OK);
        }

        // With OK and Cancel the next input line answers: ok, or anything else for cancel.
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Screen.Output.WriteLine("[message] " + caption + (caption == "" ? "" : ": ") + messageBoxText + (button == MessageBoxButton.OK ? "" : " (ok/cancel)"));
            if (button == MessageBoxButton.OK)
                return MessageBoxResult.OK;
            return Screen.Input.ReadLine()?.Trim() == "ok" ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }
    }

    public enum Visibility { Visible, Collapsed }

    public class RoutedEventArgs : EventArgs { }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class FrameworkElement
    {
        internal readonly List<object> Children = new List<object>();
        internal readonly Dictionary<string, string> Bindings = new Dictionary<string, string>();
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();
        public string Name { get; set; }
        public Visibility Visibility { get; set; }
        public object DataContext { get; set; }
        public event RoutedEventHandler Loaded;

        /// <summary>
        /// Names are held only by the element that a XAML file was loaded onto, so elsewhere this
        /// gives null, where Silverlight searches the whole namescope.
        /// </summary>
        public object FindName(string name)
        {
            return Names.TryGetValue(name, out var element) ? element : null;
        }

        internal void RaiseLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class DataTemplate : FrameworkElement { }
}
