// Stand-in for the Coding4Fun toolkit's ToastPrompt: the members the app uses.
using System.Windows.Controls;
using System.Windows.Media;
using Phone;

namespace Coding4Fun.Toolkit.Controls
{
    public enum PopUpResult { NoResponse }

    public class PopUpEventArgs<T, TPopUpResult> : EventArgs { }

    public class ToastPrompt
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public SolidColorBrush Background { get; set; }
        public SolidColorBrush Foreground { get; set; }
        public Orientation TextOrientation { get; set; }
        public ImageSource ImageSource { get; set; }
        public event EventHandler<PopUpEventArgs<string, PopUpResult>> Completed;

        // The toast closes by itself after its time, and then raises Completed.
        public void Show()
        {
            Screen.Output.WriteLine("[toast] " + Title + ": " + Message);
            SynchronizationContext.Current.Post(_ => Completed?.Invoke(this, new PopUpEventArgs<string, PopUpResult>()), null);
        }
    }
}
