/*
 * Place record linked to an item by id_item, storing name, vicinity and coordinates as strings,
 * with no primary key attribute.
 */
using System;
using SQLite;

namespace VeldeZo.GenericClasses
{
    public class Locations
    {
        public string id_item { get; set; }
        public string Place_Name { get; set; }
        public string Place_Vicinity { get; set; }
        public string Place_Latitude { get; set; }
        public string Place_Longitude { get; set; }
        public DateTime SyncDate { get; set; }
        
    }
}
