// The phone's screen on the console, and the app's one UI thread: after each input line it runs the app's work until
// nothing is pending, then prints the current page.
using System.Collections;
using System.Collections.Concurrent;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Phone
{
    /// <summary>
    /// Send isn't overridden, so it runs the work at once on the caller's thread, whereas the
    /// phone's dispatcher context runs it on the UI thread.
    /// </summary>
    class UiThread : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        int pending;

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        // Async void methods and WebClient's downloads report theirs here.
        public override void OperationStarted() => Interlocked.Increment(ref pending);

        // The empty work wakes the pump, as a download's end may come from another thread after its last work.
        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref pending);
            Post(_ => { }, null);
        }

        /// <summary>
        /// The phone's dispatcher runs all the time, but here work runs only between input lines.
        /// Waiting for pending operations stops after the limit, which leaves later work for the
        /// next line.
        /// </summary>
        internal void Pump(TimeSpan limit)
        {
            var end = DateTime.UtcNow + limit;
            while (queue.TryTake(out var work, pending > 0 && end > DateTime.UtcNow ? end - DateTime.UtcNow : TimeSpan.Zero))
                work.Item1(work.Item2);
        }
    }

    public static class Screen
    {
        internal static TextReader Input;
        internal static TextWriter Output;

        // Input lines: select LIST N, type BOX TEXT, tap NAME, back; ok or cancel at a message box. The input's end closes the phone.
        public static void Run(PhoneApplicationFrame frame, TextReader input, TextWriter output)
        {
            (Input, Output) = (input, output);
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(frame.Ui);
            try
            {
                for (var line = ""; line != null; line = input.ReadLine())
                {
                    if (line.Trim() != "")
                        Do(frame, line.Trim().Split(' ', 3));
                    frame.Ui.Pump(TimeSpan.FromSeconds(10));
                    if (Application.Current.Terminated)
                    {
                        output.WriteLine("(the app has ended)");
                        return;
                    }
                    Print(frame.Pages.Peek());
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        static void Do(PhoneApplicationFrame frame, string[] words)
        {
            switch (words[0], words.Length > 1 ? frame.Pages.Peek().FindName(words[1]) : null)
            {
                case ("back", _): frame.Back(); break;
                case ("select", ListBox list) when int.TryParse(words.Last(), out var number) && number > 0 && number <= list.Shown.Count: list.Select(number); break;
                case ("type", TextBox box): box.Text = words.Length > 2 ? words[2] : ""; break;
                case ("tap", Button button): button.Tap(); break;
                case ("tap", ApplicationBarIconButton button): button.Tap(); break;
                default: Output.WriteLine("? select LIST N | type BOX TEXT | tap NAME | back"); break;
            }
        }

        static void Print(PhoneApplicationPage page)
        {
            var lines = new List<string> { "=== " + page.GetType().Name };
            Render(page, null, lines);
            foreach (ApplicationBarIconButton button in page.ApplicationBar?.Buttons ?? new List<object>())
                lines.Add("[" + button.Name + ": " + button.Text + " " + button.IconUri + "]");
            lines.Where(line => line.Trim() != "").ToList().ForEach(Output.WriteLine);
        }

        static void Render(object item, object context, List<string> lines)
        {
            if (item is not FrameworkElement element || element.Visibility == Visibility.Collapsed)
                return;
            context = element.DataContext ?? context;
            switch (element)
            {
                case TextBlock text: lines.Add(Convert.ToString(Value(text, "Text", text.Text, context))); break;
                case TextBox box: lines.Add("[" + box.Name + ": " + box.Text + "]"); break;
                case Button button: lines.Add("<" + button.Name + ": " + button.Content + ">"); break;
                case ProgressBar: lines.Add("(loading...)"); break;
                case Image image:
                    var source = Value(image, "Source", image.Source, context);
                    if ($"{source}" != "")
                        lines.Add("(image " + ((source as BitmapImage)?.UriSource ?? source) + ")");
                    break;
                case ListBox list:
                    list.Shown = ((Value(list, "ItemsSource", list.ItemsSource, context) as IEnumerable) ?? new List<object>()).Cast<object>().ToList();
                    lines.Add(list.Name + ":");
                    for (var i = 0; i < list.Shown.Count; i++)
                    {
                        var row = new List<string>();
                        Render(list.ItemTemplate, list.Shown[i], row);
                        lines.Add("  " + (i + 1) + ". " + string.Join(" ", row.Where(part => part != "")));
                    }
                    break;
            }
            foreach (var child in element.Children)
                Render(child, context, lines);
        }

        // {Binding}, {Binding Path} and {Binding Path=P, Source={StaticResource KEY}}, evaluated against the data context.
        static object Value(FrameworkElement element, string property, object value, object context)
        {
            if (!element.Bindings.TryGetValue(property, out var binding))
                return value;
            // A binding of any other form gives the data context itself, and a path step the
            // object lacks gives null; Silverlight's bindings also take converters, modes and
            // other sources.
            var match = Regex.Match(binding, @"\{Binding\s*(?:Path=)?([\w.]*)(?:,\s*Source=\{StaticResource (\w+)\})?");
            var result = match.Groups[2].Success ? Application.Current.Resources[match.Groups[2].Value] : context;
            foreach (var step in match.Groups[1].Value.Split('.', StringSplitOptions.RemoveEmptyEntries))
                result = result?.GetType().GetProperty(step)?.GetValue(result);
            return result;
        }
    }
}
