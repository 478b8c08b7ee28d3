/*
 * Lists dishes returned by a web service for one search term, and opens the details page for the
 * chosen dish. OnNavigatedTo reads the heading and the term from the query string. Each Loaded
 * event then starts an asynchronous download. Its completion handler parses the JSON into
 * ListofDishes, refills DISH and hides the progress bar. If the download or the parsing throws, a
 * toast is shown, and closing it returns to the main page.
 */
using Microsoft.Phone.Controls;
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Shell;

namespace IceRecipeBook
{
    public partial class dishPage2 : PhoneApplicationPage
    {
        /// <summary>
        /// Heading taken from the dishName query value and shown in DishHead.
        /// </summary>
        public string DishHeading;
        public string dishId;
        public string d;
       /// <summary>
       /// Bound to DishesList and refilled by each completed download.
       /// </summary>
       public ObservableCollection<DishDataBind> DISH = new
    ObservableCollection<DishDataBind>();
        public dishPage2()
        {
            InitializeComponent();
        }
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            string idhead = "";
            // When dishName is absent, DishHead keeps whatever text the page markup gave it.
            if (NavigationContext.QueryString.TryGetValue("dishName", out idhead))
            {
                DishHeading = idhead;
                DishHead.Text = DishHeading;


            }
            if (NavigationContext.QueryString.TryGetValue("dishId", out idhead))
            {
                // Used as the q parameter of the web request, escaped there as a search term may hold
                // '&' or '#'.
                dishId = idhead;
            }

        }
        /// <summary>
        /// Relies on dishId having been read in OnNavigatedTo, since the term is escaped into the
        /// request URL.
        /// </summary>
        public void getdishserverping()
        {
            WebClient webClient = new WebClient();
    webClient.DownloadStringCompleted += new DownloadStringCompletedEventHandler(webClient_DownloadStringCompleted);
    webClient.DownloadStringAsync(new Uri("http://recipes.example/test/food/home.php?q="+Uri.EscapeDataString(dishId)));
        }
 public void webClient_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
 {
     try
     {
         // Reading e.Result rethrows any download error, so a network failure lands in the catch
         // block below.
         string s = e.Result;

         // Expects an object with a list array whose items have name, img and url. A missing list
         // leaves root.list null, and the foreach then throws into the same catch.
         indianrecipes.ListofDishes root = Newtonsoft.Json.JsonConvert.DeserializeObject<indianrecipes.ListofDishes>(s);
         // Each load replaces the list, so coming back to the page lists each dish once.
         DISH.Clear();
         foreach (indianrecipes.DishList d in root.list)
         {
             // The JSON img value becomes Dishes and url becomes DishURL.
             DISH.Add(new DishDataBind(d.name, d.img, d.url));
             DishesList.DataContext = DISH;
         }
         // The progress bar is hidden only on this success path.
         progressBar1.Visibility = System.Windows.Visibility.Collapsed;
     }
     catch
     {
         Uri uri = new Uri("Chicken_Book.png", UriKind.RelativeOrAbsolute);
         BitmapImage _tile = new BitmapImage();
         _tile.UriSource = uri;
         // The toast icon is decoded at 40 by 40 pixels.
         _tile.DecodePixelHeight = 40;
         _tile.DecodePixelWidth = 40;
         Coding4Fun.Toolkit.Controls.ToastPrompt tp = new Coding4Fun.Toolkit.Controls.ToastPrompt();
         tp.Title = "Chicken Book";
         tp.Message = "Connect to Internet or Try Again After Few Minitues";
         tp.Background = new SolidColorBrush(Colors.Black);
         tp.Foreground = new SolidColorBrush(Colors.White);
         tp.TextOrientation = Orientation.Vertical;
         tp.ImageSource = _tile;
         // Completed fires when the toast closes. MyTP_Completed then leaves this page, so a
         // failed load always ends back on the main page.
         tp.Completed += new EventHandler<Coding4Fun.Toolkit.Controls.PopUpEventArgs<string, Coding4Fun.Toolkit.Controls.PopUpResult>>(MyTP_Completed);
         tp.Show();
     }
 }

 /// <summary>
 /// The event arguments are not inspected, so every way of closing the toast navigates the same
 /// way.
 /// </summary>
 private void MyTP_Completed(object sender, Coding4Fun.Toolkit.Controls.PopUpEventArgs<string, Coding4Fun.Toolkit.Controls.PopUpResult> e)
 {

     NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.RelativeOrAbsolute));
 }

        private void DishesList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A selection change that only removes items, as when the list is loaded again, opens nothing.
            if (e.AddedItems.Count == 0)
                return;
            DishDataBind d = e.AddedItems[0] as DishDataBind;
            string DishName = d.DishName;
            string DishURL = d.DishURL;
            // Name and URL are escaped, so '&' or '#' in them reach the details page as they are.
            NavigationService.Navigate(new Uri("/DishDetails.xaml?Dishname=" + Uri.EscapeDataString(DishName) + "&dishurl=" + Uri.EscapeDataString(DishURL), UriKind.Relative));
        }

        /// <summary>
        /// One DishesList row. Dishes holds the image address from the JSON img field.
        /// </summary>
        public class DishDataBind
        {
            public DishDataBind(string name,string pic,string url)
            {
                this.DishName = name;
                this.Dishes = pic;
                this.DishURL = url;
            }
            public string DishName
            {
                get;
                set;
            }
            public string Dishes
            {
                get;
                set;
            }
            public string DishURL
            {
                get;
                set;
            }
            /// <summary>
            /// Joins the three values with no separator: name "A", pic "b.jpg" and url "u" give
            /// "Ab.jpgu".
            /// </summary>
            public override string  ToString()
            {
                return DishName+Dishes+DishURL;
            }
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Called on every Loaded, so each return to the page requests the list again.
            getdishserverping();
        }

       
    }
}
