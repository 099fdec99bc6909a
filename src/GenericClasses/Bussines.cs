/*
 * SQLite table row for a business keyed by the id_Bussines string, with an image URL, texts and a
 * sync timestamp.
 */
using System;
using SQLite;

namespace VeldeZo.GenericClasses
{
    public class Bussines
    {
        [PrimaryKey]
        public string id_Bussines { get; set; }
        public string url_image { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public DateTime SyncDate { get; set; }
        /// <summary>
        /// Returns the type label only, not any field value.
        /// </summary>
        public override string ToString()
        {
            return "Bussines";
        }
    }
}
