/*
 * Holds one header name and value pair as two settable strings; the empty constructor leaves both
 * null.
 */
namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
    public class TourneyListClass
    {
        public string HeaderName { get; set; }
        public string Value { get; set; }

        public TourneyListClass()
        {

        }
    }
}
