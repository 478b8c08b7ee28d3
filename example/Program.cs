// The phone's part: start the app at its first page and hand its frame to the stand-in's screen on the console.
using System;
using galvelor;

new App();
App.RootFrame.Navigate(new Uri("/FlashPage.xaml", UriKind.Relative));
Phone.Screen.Run(App.RootFrame, Console.In, Console.Out);
