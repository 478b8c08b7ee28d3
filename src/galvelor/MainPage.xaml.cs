/*
 * Runs the home page: a fixed list of ten chicken categories, a search box, and the favourites
 * saved in the local SQLite database. Choosing a category or submitting a search opens dishPage2
 * with an id and a heading in the query string. Choosing a favourite opens DishDetails with its
 * escaped name and URL plus a fav parameter. The favourites list is rebuilt from the FaveRecipe
 * table on every Loaded event. The back key asks for confirmation before terminating the app.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;
using galvelor.Resources;
using indianrecipes;
using IceRecipeBook.Models;
using SQLite;


namespace galvelor
{
    public partial class MainPage : PhoneApplicationPage
    {


        /// <summary>
        /// Category row. Id is the hyphenated term sent to dishPage2 as dishId, and Image is a path
        /// under Assets.
        /// </summary>
        public class DataBind
        {
            public DataBind(string name, string pic,string id)
            {
                this.Name = name;
                this.Image = pic;
                this.Id = id;
            }
            public string Name
            {
                get;
                set;
            }
            public string Image
            {
                get;
                set;
            }
            public string Id
            {
                get;
                set;
            }
            public override string  ToString()
            {
                return Name+Image+Id;
            }
        }

        /// <summary>
        /// Favourite row built from a FaveRecipe, with Image already replaced by the placeholder
        /// path when the stored value was null.
        /// </summary>
        public class fdatabind
        {
            public fdatabind(string name, string pic, string url)
            {
                this.Name = name;
                this.Image = pic;
                this.URL = url;
            }
            public string Name
            {
                get;
                set;
            }
            public string Image
            {
                get;
                set;
            }
            public string URL
            {
                get;
                set;
            }
            public override string  ToString()
            {
                return Name+Image+URL;
            }
        }
       /// <summary>
       /// Filled by listbind from the constructor and bound to MainList.
       /// </summary>
       public ObservableCollection<DataBind> LI = new
    ObservableCollection<DataBind>();
       /// <summary>
       /// Uses the same database name as FlashPage, which created the FaveRecipe table before
       /// navigating here.
       /// </summary>
       private SQLiteAsyncConnection fdataBase = new SQLiteAsyncConnection("IceCream");

        
        public MainPage()
        {
            InitializeComponent();
            listbind();
            BackKeyPress += new EventHandler<System.ComponentModel.CancelEventArgs>(OnBackKeyPressed);
        }

        private void OnBackKeyPressed(object sender, System.ComponentModel.CancelEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show("Do you want to exit?", "Chicken Book", MessageBoxButton.OKCancel);

            // OK terminates the app outright. Cancel sets e.Cancel, so the back navigation does
            // not happen and the page stays open.
            if (result == MessageBoxResult.OK)
            {
                Application.Current.Terminate();
            }
            else
                e.Cancel = true;
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Appends the ten categories. In the shown code it runs only from the constructor, so each
        /// page instance gets the ten rows once.
        /// </summary>
        public void listbind()
        {

            LI.Add(new DataBind("Baked Chicken", "Assets/ChickenDishes/baked-chicken.jpg", "baked-chicken"));
            LI.Add(new DataBind("Chicken Barbecue", "Assets/ChickenDishes/chicken-barbecue.jpg", "chicken-barbecue"));
            LI.Add(new DataBind("Chicken Breast", "Assets/ChickenDishes/chicken-breast.jpg", "chicken-breast"));
            LI.Add(new DataBind("Chicken Deep Fry", "Assets/ChickenDishes/chicken-deep-fry.jpg", "chicken-deep-fry"));
            LI.Add(new DataBind("Chicken Marsala", "Assets/ChickenDishes/chicken-marsala.jpg", "chicken-marsala"));
            LI.Add(new DataBind("Chicken Pasta", "Assets/ChickenDishes/chicken-pasta.jpg", "chicken-pasta"));
            LI.Add(new DataBind("Chicken Salads", "Assets/ChickenDishes/chicken-salads.jpg", "chicken-salads"));
            LI.Add(new DataBind("Chicken Stews", "Assets/ChickenDishes/chicken-stews.jpg", "chicken-stews"));
            LI.Add(new DataBind("Chicken Thighs", "Assets/ChickenDishes/chicken-thighs.jpg", "chicken-thighs"));
            LI.Add(new DataBind("Roast Chicken", "Assets/ChickenDishes/roast-chicken.jpg", "roast-chicken"));

            MainList.DataContext = LI;
        }

        /// <summary>
        /// Opens dishPage2 for the tapped category, using its Id as the search term and its Name as
        /// the heading.
        /// </summary>
        private void MainList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataBind d = e.AddedItems[0] as DataBind;
            string Name = d.Name;
            string Id = d.Id;
            NavigationService.Navigate(new Uri("/dishPage2.xaml?dishId=" + Id + "&dishName=" + Name, UriKind.Relative));
        }

        /// <summary>
        /// async void, so callers cannot await it. Each call builds a new collection TI and points
        /// favelist at it, rather than updating the previous collection.
        /// </summary>
        public async void readfav()
        {
            try
            {
                ObservableCollection<fdatabind> TI = new ObservableCollection<fdatabind>();
                var query = fdataBase.Table<FaveRecipe>();

                // Table<FaveRecipe>() only builds the query; ToListAsync runs it and returns every
                // row.
                List<FaveRecipe> resultQuery = await query.ToListAsync();           
                // Set before the rows are added, so with no favourites left the list shows none.
                favelist.DataContext = TI;
                if (resultQuery.Count != 0)
                {
                    string Image;

                    foreach (FaveRecipe f in resultQuery)
                    {
                        // Rows saved without an image get a bundled placeholder path instead.
                        if (f.Image == null)
                        {
                            Image = "Assets/Cream_Bookjjj.png";

                        }
                        else
                        {
                            Image = f.Image;
                        }
                        TI.Add(new fdatabind(f.Name, Image, f.Url));
                        favelist.DataContext = TI;

                    }
                }
            }

            catch (Exception)
            {
                // Any failure while reading, such as a missing table, navigates to MainPage again.
                NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            }



        }

        private void favelist_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A selection change that only removes items, as when readfav loads the list again, opens nothing.
            if (e.AddedItems.Count == 0)
                return;
            fdatabind d = e.AddedItems[0] as fdatabind;
            string DishName = d.Name;
            string DishURL = d.URL;
            string mode = "fav";
            // Adds a fav parameter with value fav after the escaped name and URL.
            NavigationService.Navigate(new Uri("/DishDetails.xaml?Dishname=" + Uri.EscapeDataString(DishName) + "&dishurl=" + Uri.EscapeDataString(DishURL) + "&fav=" + mode, UriKind.Relative));
        }

        /// <summary>
        /// Runs on every Loaded, so favourites saved elsewhere appear when the user returns to this
        /// page.
        /// </summary>
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            readfav();
        }

        private void SearchSubimt_Click(object sender, RoutedEventArgs e)
        {
            // An empty box still navigates, sending an empty search term and heading.
            string Sdish=SearchInput.Text;
            // The search text serves as both the id sent to the service and the heading, escaped.
            NavigationService.Navigate(new Uri("/dishPage2.xaml?dishId=" + Uri.EscapeDataString(Sdish) + "&dishName=" + Uri.EscapeDataString(Sdish), UriKind.Relative));
        }



    }
}
