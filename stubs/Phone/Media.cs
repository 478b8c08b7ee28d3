// Stand-in for Silverlight's System.Windows.Media on Windows Phone 8: the members the app uses.
namespace System.Windows.Media
{
    public struct Color { }

    public static class Colors
    {
        public static Color Black => new Color();
        public static Color White => new Color();
    }

    // The screen prints no colours, so the brush keeps none.
    public class SolidColorBrush
    {
        public SolidColorBrush(Color color) { }
    }

    public abstract class ImageSource { }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage() { }

        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; set; }
        public int DecodePixelWidth { get; set; }
        public int DecodePixelHeight { get; set; }
    }
}
