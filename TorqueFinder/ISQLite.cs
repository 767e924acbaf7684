/*
 * Platform hook that supplies SQLite-net connections through two separate methods.
 */
using SQLite;

namespace TorqueFinder
{
    public interface ISQLite
    {
        SQLiteConnection GetConnection();
        SQLiteConnection ResetConnection();
    }
}
