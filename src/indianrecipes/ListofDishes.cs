/*
 * JSON shapes for the dish list service: an object holding an array of name, url, img entries.
 */
namespace indianrecipes
{
    class ListofDishes
    {
        public DishList[] list { get; set; }
    }

    public class DishList
    {
        public string name { get; set; }
        public string url { get; set; }
        public string img { get; set; }
    }
}
