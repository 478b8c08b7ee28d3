using galvelor;
using Phone;
using SQLite;
using Xunit;

// The tests share Application.Current and the IceCream file in the working directory.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs the app as example/ does, typing the input lines, and reads what the screen showed.
public class AppTests
{
    public AppTests()
    {
        using var database = new SQLiteConnection("IceCream");
        database.Execute("DROP TABLE IF EXISTS FaveRecipe");
    }

    static string Run(params string[] input)
    {
        new App();
        App.RootFrame.Navigate(new Uri("/FlashPage.xaml", UriKind.Relative));
        var output = new StringWriter();
        Screen.Run(App.RootFrame, new StringReader(string.Join("\n", input)), output);
        return output.ToString();
    }

    [Fact]
    public void StartCreatesTheFavouritesTableThenShowsTheMainPage()
    {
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
        var screen = Run("back", "cancel", "back", "ok");
        Assert.Contains("favelist:\n[message] Chicken Book: Do you want to exit? (ok/cancel)\n=== MainPage\n", screen);
        Assert.EndsWith("favelist:\n[message] Chicken Book: Do you want to exit? (ok/cancel)\n(the app has ended)\n", screen);
    }
}
