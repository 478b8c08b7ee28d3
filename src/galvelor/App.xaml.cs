using System.Windows;
using Microsoft.Phone.Controls;

namespace galvelor
{
    public partial class App : Application
    {
        /// <summary>
        /// The frame that hosts the app's pages.
        /// </summary>
        public static PhoneApplicationFrame RootFrame { get; private set; }

        public App()
        {
            InitializeComponent();
            RootFrame = new PhoneApplicationFrame();
            RootVisual = RootFrame;
        }
    }
}
