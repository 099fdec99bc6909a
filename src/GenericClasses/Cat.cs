/*
 * SQLite table row for a category keyed by the id_cat string, holding a name, icon URL and sync
 * timestamp.
 */
using System;
using SQLite;

namespace VeldeZo.GenericClasses
{
    public class Cat
    {
        [PrimaryKey]
        public string id_cat { get; set; }
        public string name { get; set; }
        public string url_icon { get; set; }
        public DateTime SyncDate { get; set; }
        public override string ToString()
        {
            return "Cat";
        }
    }
}
