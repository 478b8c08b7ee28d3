/*
 * Plain holder of string-only dish detail fields, with no logic or defaults.
 */
namespace IceRecipeBook
{
    class listdishdetails
    {
        public string image { get; set; }
        public string content { get; set; }
        public string calories { get; set; }
        public string ingredients { get; set; }
        public string directions { get; set; }
        public string time { get; set; }
    }
}
