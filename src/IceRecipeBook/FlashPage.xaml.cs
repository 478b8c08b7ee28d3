/*
 * Creates the FaveRecipe table in the local SQLite database named IceCream, then opens the main
 * page once that await completes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Coding4Fun.Toolkit.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using IceRecipeBook.Models;
using SQLite;


namespace IceRecipeBook
{
    public partial class FlashPage : PhoneApplicationPage
    {
        /// <summary>
        /// MainPage opens the same database name, so the favourites it reads come from the table
        /// created here.
        /// </summary>
        SQLiteAsyncConnection dataBase = new SQLiteAsyncConnection("IceCream");

        public FlashPage()
        {
            InitializeComponent();
            CreateDatabase();
        }

       
        private async void CreateDatabase()
        {  
                // Navigation waits for this await, so the main page's favourites query runs
                // against an existing table.
                await dataBase.CreateTableAsync<FaveRecipe>();               
                NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.RelativeOrAbsolute));            
        }

    }
}
