using SQLite;

namespace VeldeZo
{
    /// <summary>
    /// The app's local database, given by each platform through DependencyService.
    /// </summary>
    public interface ISQLiteDb
    {
        SQLiteAsyncConnection GetConnection();
    }
}
