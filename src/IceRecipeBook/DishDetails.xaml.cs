/*
 * Shows one recipe's details and lets the user mark it as a favourite. The page reads the dish
 * name, its source address and a "fav" marker from the navigation query string. When the page
 * loads, it uses those values to set the first app bar button from a local SQLite favourites
 * table. It also downloads the recipe as JSON, deserializes it into listdishdetails and fills the
 * image, ingredient list and text fields. Tapping the button toggles a FaveRecipe row for the dish
 * name, inserting one when none matches and deleting the match otherwise.
 */
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Navigation;
using Coding4Fun.Toolkit.Controls;
using System.Text.RegularExpressions;
using IceRecipeBook.Models;

namespace IceRecipeBook
{
    public partial class DishDetails : PhoneApplicationPage
    {
        /// <summary>
        /// Dish name from the "Dishname" query value, used as the key when matching and storing
        /// FaveRecipe.Name.
        /// </summary>
        public string dishdet;
        public string dishurl;
        /// <summary>
        /// Filled only after a successful download, so insertfav stores whatever value it holds at
        /// the moment the button is tapped.
        /// </summary>
        public string imageURL;
        public string fav;
        /// <summary>
        /// One async connection to the "IceCream" database, shared by testforfav, foodcheck,
        /// insertfav and notedel.
        /// </summary>
        SQLiteAsyncConnection fadddataBase = new SQLiteAsyncConnection("IceCream");
        /// <summary>
        /// Wraps one ingredient line for data binding, and ToString returns that line so a template
        /// without bindings still shows the text.
        /// </summary>
        public class ingdatabind
        {
            public ingdatabind(string name)
            {
                this.ING = name;
            }
            string ing;
            public string ING
            {
                get { return ing; }
                set { ing = value; }
            }
            public override string ToString()
            {
                return ING;
            }
        }

        /// <summary>
        /// Bound to inglist, and each downloaded ingredient line is appended here.
        /// </summary>
        public ObservableCollection<ingdatabind> IN = new ObservableCollection<ingdatabind>();
        List<String> FavFoodName = new List<string>();
        public DishDetails()
        {
            InitializeComponent();
            // The handler runs on every back press, but it only redirects when the page was opened
            // with the "fav" marker.
            this.BackKeyPress += new EventHandler<System.ComponentModel.CancelEventArgs>(OnBackKeyPressed);
        }
        private void OnBackKeyPressed(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The "fav" query value marks arrival from the favourites list; only then is the back
            // key sent to the main page, cancelling the back navigation.
            e.Cancel = fav == "fav";
            if (fav == "fav")
                this.NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }
        /// <summary>
        /// Each query key is optional, and a missing key leaves its field unchanged, which is null
        /// on a first visit.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            String naMe;
            if (this.NavigationContext.QueryString.TryGetValue("Dishname", out naMe))
            {
                dishdet = naMe;
                DishName.Text = dishdet;
            }
            if (this.NavigationContext.QueryString.TryGetValue("dishurl", out naMe))
            {
                dishurl = naMe;
            }
            if (this.NavigationContext.QueryString.TryGetValue("fav", out naMe))
            {
                fav = naMe;
            }
        }

        public void getdishserverping()
        {
            WebClient webClient = new WebClient();
            webClient.DownloadStringCompleted += new DownloadStringCompletedEventHandler(webClient_DownloadStringCompleted);
            // The dish address is escaped so characters such as spaces or & do not split the
            // query, for example "a b&c" becomes "a%20b%26c".
            webClient.DownloadStringAsync(new Uri("http://recipes.example/test/food/index.php?url=" + Uri.EscapeDataString(dishurl)));
        }
        public void webClient_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            try
            {
                // Reading e.Result throws if the download failed, so a network error reaches the
                // catch block below, as do JSON errors and null fields.
                string JSONstring = e.Result;
                listdishdetails model = Newtonsoft.Json.JsonConvert.DeserializeObject<listdishdetails>(JSONstring);

                // An empty image string shows the bundled placeholder asset, and any other value
                // must parse as an absolute URI or the catch block runs.
                if (model.image == "")
                {
                    BitmapImage bt = new BitmapImage(new Uri("/Assets/bgc.png", UriKind.RelativeOrAbsolute));
                    dishImage.Source = bt;
                }
                else
                {
                    BitmapImage bt = new BitmapImage(new Uri(model.image, UriKind.Absolute));
                    dishImage.Source = bt;
                }
                imageURL = model.image;
                string ingredients = model.ingredients;
                // Ingredients arrive as one '~'-separated string, and each piece has every
                // whitespace run collapsed to a single space, so "2  cups\n sugar" becomes "2 cups
                // sugar".
                string[] str = ingredients.Split('~');
                foreach (string line in str)
                {
                    string result = Regex.Replace(line, @"\s+", " ");
                    IN.Add(new ingdatabind(result));
                    this.inglist.DataContext = this.IN;
                }
                IngComments.Text = model.content;
                Directions.Text = model.directions;
                Nutrition.Text = model.calories;
                // The progress bar is hidden only on this success path, and after a failure the
                // page instead leaves through the toast.
                this.progressBar1.Visibility = Visibility.Collapsed;

          }   
            catch
            {
                // Any failure in the block above shows a toast with a 40 by 40 decoded icon, and
                // its Completed handler sends the user back to the main page.
                Uri source = new Uri("Chicken_Book.png", UriKind.RelativeOrAbsolute);
                BitmapImage image = new BitmapImage();
                image.UriSource = source;
                image.DecodePixelHeight = 40;
                image.DecodePixelWidth = 40;

                ToastPrompt MyTP = new ToastPrompt();
                MyTP.Title = "Chicken Book";
                MyTP.Message = "Connect to Internet or Try Again After Few Minitues";
                MyTP.Background = new SolidColorBrush(Colors.Black);
                MyTP.Foreground = new SolidColorBrush(Colors.White);
                MyTP.TextOrientation = System.Windows.Controls.Orientation.Vertical;
                MyTP.ImageSource = image;
                MyTP.Completed += MyTP_Completed;
                MyTP.Show();
            }


        }

        /// <summary>
        /// Runs once the toast closes and navigates to the main page whatever the result was.
        /// </summary>
        private void MyTP_Completed(object sender, PopUpEventArgs<string, PopUpResult> e)
        {
            this.NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.RelativeOrAbsolute));
        }



        /// <summary>
        /// Both calls start asynchronous work without waiting, so the favourite check and the
        /// download can finish in either order. They rely on OnNavigatedTo having set dishdet and
        /// dishurl.
        /// </summary>
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            testforfav(dishdet);
            getdishserverping();
        }

        /// <summary>
        /// Loads every favourite row and compares each Name with name, then shows "Remove" on a
        /// match and "Favorite" otherwise. An empty table goes straight to the "Favorite" state.
        /// Buttons[0] is taken to be the favourite button.
        /// </summary>
        async void testforfav(string name)
        {
            Microsoft.Phone.Shell.ApplicationBarIconButton favs = (Microsoft.Phone.Shell.ApplicationBarIconButton)ApplicationBar.Buttons[0];
            bool testfavcheck = false;
            var favv = fadddataBase.Table<FaveRecipe>();
            List<FaveRecipe> favvcheck = await favv.ToListAsync();
            if (favvcheck.Count == 0)
            {
                favs.Text = "Favorite";
                favs.IconUri = new Uri("/Assets/AppBar/like.png", UriKind.Relative);
                return;

            }
            else
            {
                foreach (FaveRecipe food in favvcheck)
                {
                    if (name == food.Name)
                    {
                        testfavcheck = true;
                    }

                }
                if (testfavcheck == true)
                {
                    favs.Text = "Remove";
                    favs.IconUri = new Uri("/Assets/AppBar/cancel.png", UriKind.Relative);
                }
                else
                {
                    favs.Text = "Favorite";
                    favs.IconUri = new Uri("/Assets/AppBar/like.png", UriKind.Relative);
                }
            }
        }
        /// <summary>
        /// Reads the whole table again to decide the toggle, then inserts when no row has this name
        /// and deletes the matching row when one does. insertfav and notedel are not awaited, so
        /// the message box can appear before the database write completes.
        /// </summary>
        public async void foodcheck(string name)
        {
            Microsoft.Phone.Shell.ApplicationBarIconButton favs = (Microsoft.Phone.Shell.ApplicationBarIconButton)ApplicationBar.Buttons[0];
            bool testfavcheck = false;
            var favv = fadddataBase.Table<FaveRecipe>();
            List<FaveRecipe> favvcheck = await favv.ToListAsync();
            if (favvcheck.Count == 0)
            {
                insertfav();
                favs.Text = "Remove";
                favs.IconUri = new Uri("/Assets/AppBar/cancel.png", UriKind.Relative);
                System.Windows.MessageBox.Show("This Recipe is added to Favourites");
                return;

            }
            else
            {
                foreach (FaveRecipe food in favvcheck)
                {
                    if (name == food.Name)
                    {
                        testfavcheck = true;

                    }

                }


                if (testfavcheck == false)
                {
                    insertfav();
                    favs.Text = "Remove";
                    favs.IconUri = new Uri("/Assets/AppBar/cancel.png", UriKind.Relative);
                    System.Windows.MessageBox.Show("This Recipe is added to Favourites");


                }
                else
                {
                    notedel(name);
                    favs.Text = "Favorite";
                    favs.IconUri = new Uri("/Assets/AppBar/like.png", UriKind.Relative);
                    System.Windows.MessageBox.Show("This Recipe is removed from Favourites");
                }

            }


        }
        /// <summary>
        /// Builds the row from the current field values: the dish name, its source address and the
        /// image address from the download.
        /// </summary>
        async void insertfav()
        {
            FaveRecipe favData = new FaveRecipe();
            favData.Name = dishdet;
            favData.Url = dishurl;
            favData.Image = imageURL;

            await fadddataBase.InsertAsync(favData);
        }


        /// <summary>
        /// The text set here is provisional, because foodcheck afterwards sets the final text and
        /// icon from what it finds in the database.
        /// </summary>
        private void Fav_Click(object sender, EventArgs e)
        {
            Microsoft.Phone.Shell.ApplicationBarIconButton add = (Microsoft.Phone.Shell.ApplicationBarIconButton)ApplicationBar.Buttons[0];
            if (add.Text == "favourite")
            {
                add.Text = "Remove";
                add.IconUri = new Uri("/Assets/AppBar/cancel.png", UriKind.Relative);
            }
            else
            {
                add.Text = "Favorite";
                add.IconUri = new Uri("/Assets/AppBar/like.png", UriKind.Relative);
            }
            foodcheck(dishdet);



        }
        /// <summary>
        /// Finds the first row whose Name equals id and deletes only that one, so any duplicate
        /// rows with the same name stay in the table.
        /// </summary>
        public async void notedel(string id)
        {
            FaveRecipe todelete = await fadddataBase.Table<FaveRecipe>()
.Where(x => x.Name == id)
.FirstOrDefaultAsync();

            await fadddataBase.DeleteAsync(todelete);
        }

        private void dishImage_Loaded(object sender, RoutedEventArgs e)
        {
        }

    }
}
