using System;
using VeldeZo.GenericClasses;
using Xamarin.Forms;

namespace VeldeZo
{
    public static class MultiMaps
    {
        /// <summary>
        /// Opens the device's maps at the place, labelled with its name.
        /// </summary>
        public static void LaunchMapApp(Locations location)
        {
            var place = $"{location.Place_Latitude},{location.Place_Longitude}";
            Device.OpenUri(new Uri($"geo:{place}?q={place}({Uri.EscapeDataString(location.Place_Name ?? "")})"));
        }
    }
}
