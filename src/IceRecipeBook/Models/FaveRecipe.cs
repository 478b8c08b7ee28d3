/*
 * Row type for one saved favourite recipe; sqlite-net assigns Id on insert.
 */
using SQLite;

namespace IceRecipeBook.Models
{
    internal class FaveRecipe
    {
        [AutoIncrement, PrimaryKey]
        public int Id { get; set; }
        public string Name { get; set; }
        public string Image { get; set; }
        public string Url { get; set; }
    }
}
