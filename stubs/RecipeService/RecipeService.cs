// Stand-in for the recipe web service at recipes.example, which can't be had here: it answers the app's two requests,
// which reach it as their proxy, from the dishes in dishes.json beside it.
using System.Net;
using System.Text.Json;

public class RecipeService : IDisposable
{
    public record Dish(string category, string name, string url, string image, string content, string calories, string ingredients, string directions, string time);

    readonly HttpListener listener = new HttpListener();
    readonly List<Dish> dishes;

    // Every address of the port, since proxy-form requests name recipes.example as their host.
    public RecipeService(int port, string dishesFile = null)
    {
        dishes = JsonSerializer.Deserialize<List<Dish>>(File.ReadAllText(dishesFile ?? Path.Combine(AppContext.BaseDirectory, "dishes.json")));
        listener.Prefixes.Add("http://+:" + port + "/");
        listener.Start();
        Task.Run(Serve);
    }

    // stubs/start runs it on the port given, until it is stopped.
    static void Main(string[] args)
    {
        using var service = new RecipeService(int.Parse(args[0]));
        Thread.Sleep(Timeout.Infinite);
    }

    // home.php?q=: the dishes whose category is q or whose name holds it; index.php?url=: one dish's details, else 404.
    async Task Serve()
    {
        while (listener.IsListening)
        {
            var context = await listener.GetContextAsync();
            var q = context.Request.QueryString["q"] ?? "";
            object answer = context.Request.Url.AbsolutePath switch
            {
                "/test/food/home.php" => new { list = dishes.Where(d => d.category.Equals(q, StringComparison.OrdinalIgnoreCase) || d.name.Contains(q, StringComparison.OrdinalIgnoreCase)).Select(d => new { d.name, d.url, img = d.image }) },
                "/test/food/index.php" => dishes.Where(d => d.url == context.Request.QueryString["url"]).Select(d => new { d.image, d.content, d.calories, d.ingredients, d.directions, d.time }).FirstOrDefault(),
                _ => null
            };
            if (answer == null)
                context.Response.StatusCode = 404;
            else
                await context.Response.OutputStream.WriteAsync(JsonSerializer.SerializeToUtf8Bytes(answer));
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        listener.Close();
    }
}
