using System;
using System.IO;
using SQLite;
using Xamarin.Forms;

[assembly: Dependency(typeof(VeldeZo.LocalDB.SQLiteDb))]
namespace VeldeZo.LocalDB
{
    /// <summary>
    /// One database file in the app's personal folder. Opened without FullMutex, so that each
    /// operation, a whole InsertAll transaction included, holds the connection's lock.
    /// </summary>
    public class SQLiteDb : ISQLiteDb
    {
        public SQLiteAsyncConnection GetConnection()
        {
            var documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            return new SQLiteAsyncConnection(Path.Combine(documentsPath, "listings.db3"), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.SharedCache);
        }
    }
}
