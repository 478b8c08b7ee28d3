// Stand-in for the Windows Phone 8 SDK's pages, frame, navigation and application bar: the members the app uses,
// with navigation and the back key as the phone runs them.
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Navigation;
using System.Xml.Linq;
using Microsoft.Phone.Shell;
using Phone;

namespace System.Windows.Navigation
{
    /// <summary>
    /// This carries nothing here. The SDK's NavigationEventArgs gives the page the Uri and
    /// NavigationMode, so here OnNavigatedTo can't tell a back navigation from a new one.
    /// </summary>
    public class NavigationEventArgs : EventArgs { }

    public class NavigationContext
    {
        public IDictionary<string, string> QueryString { get; } = new Dictionary<string, string>();
    }

    public class NavigationService
    {
        readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool Navigate(Uri source)
        {
            return frame.Navigate(source);
        }
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : FrameworkElement
    {
        public NavigationService NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; } = new NavigationContext();
        public ApplicationBar ApplicationBar { get; set; }
        public event EventHandler<CancelEventArgs> BackKeyPress;

        protected virtual void OnNavigatedTo(NavigationEventArgs e) { }

        internal void Show()
        {
            OnNavigatedTo(new NavigationEventArgs());
            RaiseLoaded();
        }

        internal bool BackKeyCancelled()
        {
            var e = new CancelEventArgs();
            BackKeyPress?.Invoke(this, e);
            return e.Cancel;
        }
    }

    public class PhoneApplicationFrame : FrameworkElement
    {
        internal readonly UiThread Ui = new UiThread();
        internal readonly Stack<PhoneApplicationPage> Pages = new Stack<PhoneApplicationPage>();

        // Completes after its caller returns: the page whose XAML has that file name, its query unescaped.
        public bool Navigate(Uri source)
        {
            Ui.Post(_ => Open(source.OriginalString.Split('?', 2)), null);
            return true;
        }

        void Open(string[] address)
        {
            var assembly = Application.Current.GetType().Assembly;
            using var xaml = assembly.GetManifestResourceStream(address[0].TrimStart('/'));
            var page = (PhoneApplicationPage)Activator.CreateInstance(assembly.GetType(XDocument.Load(xaml).Root.Attribute(XamlLoader.X + "Class").Value));
            page.NavigationService = new NavigationService(this);
            foreach (var pair in address.Length > 1 ? address[1].Split('&') : Array.Empty<string>())
            {
                var parts = pair.Split('=', 2);
                page.NavigationContext.QueryString[Uri.UnescapeDataString(parts[0])] = Uri.UnescapeDataString(parts.Length > 1 ? parts[1] : "");
            }
            Pages.Push(page);
            page.Show();
        }

        // The back key: BackKeyPress, then, unless cancelled, the previous page again, or the app ends where there is none.
        internal void Back()
        {
            if (Pages.Peek().BackKeyCancelled() || Application.Current.Terminated)
                return;
            Pages.Pop();
            if (Pages.Count == 0)
                Application.Current.Terminate();
            else
                Pages.Peek().Show();
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public class ApplicationBar
    {
        public IList Buttons { get; } = new List<object>();
    }

    public class ApplicationBarIconButton
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public Uri IconUri { get; set; }
        public event EventHandler Click;

        internal void Tap()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }
}
