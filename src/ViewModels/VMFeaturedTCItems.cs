using System.Collections.Generic;
using VeldeZo.GenericClasses;

namespace VeldeZo.ViewModels
{
    /// <summary>
    /// Featured listings by their featuredType: "reco", "pop" and "top".
    /// </summary>
    public class VMFeaturedTCItems
    {
        public List<TCItemF> Reco { get; set; }
        public List<TCItemF> Pop { get; set; }
        public List<TCItemF> Top { get; set; }
    }
}
