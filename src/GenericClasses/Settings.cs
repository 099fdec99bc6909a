/*
 * Holds an empty oEntities class, a one-field SearchRequest and an isLoading flag.
 */
using Xamarin.Forms;

namespace VeldeZo.GenericClasses
{
    class oEntities
    {
    }

    public class SearchRequest
    {
        public string texto { get; set; }
    }

    public class ActionStatus
    {
        public bool isLoading { get; set; }
    }
}
