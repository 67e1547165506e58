using System.Data.SQLite;

namespace LANMEVEX.DAL.SQLtools
{
    /// <summary>
    /// Die eine gemeinsame Verbindung zur DEBS und einfache Abfragen darauf.
    /// </summary>
    public static class SQLiteDAL
    {
        /// <summary>
        /// This connection is created without a connection string. It must be configured and opened
        /// before ExecuteScalar or ExecuteNonQuery runs, as neither opens it.
        /// </summary>
        public static SQLiteConnection SQLiteConnection { get; } = new SQLiteConnection();

        public static object ExecuteScalar(string sql)
        {
            using (SQLiteCommand command = new SQLiteCommand(sql, SQLiteConnection))
            {
                return command.ExecuteScalar();
            }
        }

        public static int ExecuteNonQuery(string sql)
        {
            using (SQLiteCommand command = new SQLiteCommand(sql, SQLiteConnection))
            {
                return command.ExecuteNonQuery();
            }
        }
    }
}
