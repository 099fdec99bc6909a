/*
 * SQLite row for one image of an item, keyed by an integer id_itemimage and linked to its item
 * through the id_item string.
 */
using System;
using SQLite;

namespace VeldeZo.GenericClasses
{
    public class ItemImage
    {
        [PrimaryKey]
        public int id_itemimage { get; set; }
        public string id_item { get; set; }
        public string name { get; set; }
        public string urlImage { get; set; }
        public string description { get; set; }
        /// <summary>
        /// Kept as a string, not a bool.
        /// </summary>
        public string isfeature { get; set; }
        public DateTime SyncDate { get; set; }

        public override string ToString()
        {
            return "ItemImage";
        }
    }
}
