/*
 * Runs the app end to end. Each Run builds a fresh App, navigates to FlashPage and feeds the given
 * lines to Screen.Run, and the tests match everything it printed as text. The constructor drops
 * the FaveRecipe table in the SQLite file IceCream. It then starts a RecipeService on a free
 * loopback port and makes it the default web proxy, and Dispose stops that service. Favourites
 * saved in one Run stay in that file, so later Runs in the same test and Favourites read them
 * back.
 */
using System.Net;
using System.Net.Sockets;
using galvelor;
using Phone;
using SQLite;
using Xunit;

// The tests share Application.Current and the IceCream file in the working directory.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs the app as example/ does, typing the input lines, and reads what the screen showed; the recipe
// service stand-in answers as its proxy.
public class AppTests : IDisposable
{
    /// <summary>
    /// What a failed request leaves on the screen in the tests below: the toast's line, then the
    /// main page printed after that input line's work.
    /// </summary>
    const string Toast = "[toast] Chicken Book: Connect to Internet or Try Again After Few Minitues\n=== MainPage\n";
    RecipeService service;

    public AppTests()
    {
        // Dropping the table clears favourites left by earlier tests; the first test shows that
        // the app creates the table again when it starts.
        using var database = new SQLiteConnection("IceCream");
        database.Execute("DROP TABLE IF EXISTS FaveRecipe");
        Serve();
    }

    public void Dispose()
    {
        service.Dispose();
    }

    void Serve(string dishesFile = null)
    {
        // Port 0 lets the system pick a free loopback port; the probe is stopped so that the
        // RecipeService can listen on that same number.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        service = new RecipeService(port, dishesFile);
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
    }

    static string Run(params string[] input)
    {
        // A new App replaces Application.Current and RootFrame, so each Run starts afresh and only
        // the database carries over between Runs.
        new App();
        App.RootFrame.Navigate(new Uri("/FlashPage.xaml", UriKind.Relative));
        var output = new StringWriter();
        // The reader ends after the last line, which ends Screen.Run; an ok/cancel message box
        // takes its answer from this same reader.
        Screen.Run(App.RootFrame, new StringReader(string.Join("\n", input)), output);
        return output.ToString();
    }

    [Fact]
    public void StartCreatesTheFavouritesTableThenShowsTheMainPage()
    {
        // With no input, Screen.Run still pumps once and prints, and that is enough for the flash
        // page to hand over to the main page.
        var screen = Run();
        Assert.StartsWith("=== MainPage\nChicken Book\n", screen);
        Assert.Contains("MainList:\n  1. (image Assets/ChickenDishes/baked-chicken.jpg) Baked Chicken\n", screen);
        Assert.EndsWith("  10. (image Assets/ChickenDishes/roast-chicken.jpg) Roast Chicken\nfavelist:\n", screen);
        using var database = new SQLiteConnection("IceCream");
        Assert.NotEmpty(database.GetTableInfo("FaveRecipe"));
    }

    [Fact]
    public void BackKeyOnTheMainPageEndsTheAppOnlyOnOk()
    {
        // Here cancel and ok are read by the message box, not as commands. So the first back
        // leaves the main page in place and the second ends the app.
        var screen = Run("back", "cancel", "back", "ok");
        Assert.Contains("favelist:\n[message] Chicken Book: Do you want to exit? (ok/cancel)\n=== MainPage\n", screen);
        Assert.EndsWith("favelist:\n[message] Chicken Book: Do you want to exit? (ok/cancel)\n(the app has ended)\n", screen);
    }

    [Fact]
    public void CategoryListsItsDishesUnderItsName()
    {
        // The page's heading is the chosen category, and its list is the service's answer for that
        // category.
        Assert.EndsWith("=== dishPage2\nBaked Chicken\nDishesList:\n  1. (image http://recipes.example/img/lemon-baked-chicken.jpg) Lemon Baked Chicken\n"
            + "  2. (image http://recipes.example/img/honey-garlic.jpg) Honey Garlic Baked Chicken\n", Run("select MainList 1"));
    }

    [Fact]
    public void SearchListsTheDishesWhoseNameHoldsTheText()
    {
        // The search text goes to the service, which also matches names that hold it, in any case,
        // so lemon finds both Lemon dishes.
        Assert.EndsWith("=== dishPage2\nlemon\nDishesList:\n  1. (image http://recipes.example/img/lemon-baked-chicken.jpg) Lemon Baked Chicken\n"
            + "  2. (image http://recipes.example/img/chicken-salad.jpg) Lemon Chicken Salad\n", Run("type SearchInput lemon", "tap SearchSubimt"));
    }

    [Fact]
    public void DishShowsItsDetailsAndBackListsEachDishOnce()
    {
        // Going back shows dishPage2 again, and its list must still hold exactly its two dishes
        // after the page is shown a second time.
        var screen = Run("select MainList 1", "select DishesList 1", "back");
        Assert.Contains("=== DishDetails\n(image http://recipes.example/img/lemon-baked-chicken.jpg)\nLemon Baked Chicken\nIngredients\ninglist:\n"
            + "  1. 4 chicken breasts\n  2. 2 lemons\n  3. 1 tbsp olive oil\nBright and simple.\nDirections\n"
            + "Rub with oil and lemon, bake 35 minutes at 200 C.\nNutrition\n320 kcal\n[Fav: Favorite /Assets/AppBar/like.png]\n=== dishPage2\n", screen);
        Assert.EndsWith("DishesList:\n  1. (image http://recipes.example/img/lemon-baked-chicken.jpg) Lemon Baked Chicken\n"
            + "  2. (image http://recipes.example/img/honey-garlic.jpg) Honey Garlic Baked Chicken\n", screen);
    }

    [Fact]
    public void EmptyImageShowsTheBundledPicture()
    {
        // Dish 1 of main list entry 8 has an empty image, so the details page shows the app's
        // bundled picture.
        Assert.Contains("=== DishDetails\n(image /Assets/bgc.png)\nCountry Chicken Stew\n", Run("select MainList 8", "select DishesList 1"));
    }

    [Fact]
    public void FailureShowsTheToastThenTheMainPage()
    {
        // With the listener closed, every request the app makes fails.
        service.Dispose();
        Assert.Contains("favelist:\n" + Toast, Run("select MainList 1"));
        // This favourite is saved straight into the table that the first Run created again. It has
        // no Image, so the list shows Assets/Cream_Bookjjj.png, and opening it fails because the
        // service is down.
        using (var database = new SQLiteConnection("IceCream"))
            database.Execute("INSERT INTO FaveRecipe (Name, Url) VALUES (?, ?)", "Lemon Baked Chicken", "lemon-baked-chicken");
        Assert.Contains("1. (image Assets/Cream_Bookjjj.png) Lemon Baked Chicken\n" + Toast, Run("select favelist 1"));

        // The only dish here has a category, name, url and image. The list loads, but the details
        // answer has null fields, and the app shows the toast.
        var dishes = Path.GetTempFileName();
        File.WriteAllText(dishes, """[{"category":"roast-chicken","name":"Broken Roast","url":"broken-roast","image":"broken.jpg"}]""");
        // Serve replaces the field, so Dispose stops this second service; the first one was
        // stopped above.
        Serve(dishes);
        Assert.Contains("1. (image broken.jpg) Broken Roast\n" + Toast, Run("select MainList 10", "select DishesList 1"));
    }

    [Fact]
    public void FavouriteButtonSavesTheDishThenRemovesIt()
    {
        var screen = Run("select MainList 1", "select DishesList 1", "tap Fav");
        Assert.Contains("[Fav: Favorite /Assets/AppBar/like.png]\n[message] This Recipe is added to Favourites\n", screen);
        Assert.EndsWith("[Fav: Remove /Assets/AppBar/cancel.png]\n", screen);
        // The saved row holds the dish's name, url and image.
        Assert.Equal(["Lemon Baked Chicken lemon-baked-chicken http://recipes.example/img/lemon-baked-chicken.jpg"], Favourites());

        // A fresh app finds the saved dish, so the button starts as Remove and the tap deletes it;
        // the two backs return to the main page.
        screen = Run("select MainList 1", "select DishesList 1", "tap Fav", "back", "back");
        Assert.Contains("[Fav: Remove /Assets/AppBar/cancel.png]\n[message] This Recipe is removed from Favourites\n", screen);
        // Cutting at the last search box leaves the last page heading before it, which must be
        // MainPage.
        Assert.EndsWith("=== MainPage\nChicken Book\n", screen.Substring(0, screen.LastIndexOf("[SearchInput")));
        Assert.EndsWith("favelist:\n", screen);
        Assert.Empty(Favourites());
    }

    [Fact]
    public void FavouritesListOpensTheDishAndBackReturnsToTheMainPage()
    {
        // Saves dish 2 in one Run; the next Run, with a new app, reads it from the database into
        // favelist.
        Run("select MainList 1", "select DishesList 2", "tap Fav");
        var screen = Run("select favelist 1", "back");
        Assert.Contains("favelist:\n  1. (image http://recipes.example/img/honey-garlic.jpg) Honey Garlic Baked Chicken\n"
            + "=== DishDetails\n(image http://recipes.example/img/honey-garlic.jpg)\nHoney Garlic Baked Chicken\n", screen);
        Assert.EndsWith("=== MainPage\nChicken Book\n", screen.Substring(0, screen.LastIndexOf("[SearchInput")));
        Assert.EndsWith("favelist:\n  1. (image http://recipes.example/img/honey-garlic.jpg) Honey Garlic Baked Chicken\n", screen);
    }

    static string[] Favourites()
    {
        using var database = new SQLiteConnection("IceCream");
        // In SQLite, || gives NULL when any of its columns is NULL.
        return database.QueryScalars<string>("SELECT Name || ' ' || Url || ' ' || Image FROM FaveRecipe").ToArray();
    }
}
