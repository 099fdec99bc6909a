/*
 * SQLite row recording sync times under an integer id_sync primary key.
 */
using System;
using SQLite;

namespace VeldeZo.GenericClasses
{
    public class SyncData
    {
        [PrimaryKey]
        public int id_sync { get; set; }
        public DateTime LastSync { get; set; }
        public DateTime SyncDate { get; set; }
        /// <summary>
        /// The hash code is just id_sync, so rows with equal ids hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return id_sync;
        }
        public override string ToString()
        {
            return "SyncData";
        }
    }
}
