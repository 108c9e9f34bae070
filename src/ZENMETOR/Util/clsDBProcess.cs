using System;
using Npgsql;

namespace ZENMETOR.Util
{
    /// <summary>
    /// Queries the POS database that the settings' db connection names.
    /// </summary>
    public static class clsDBProcess
    {
        /// <summary>
        /// The first column of the first row as a string; "" when there is no row or the query
        /// fails, the failure logged when logError is set.
        /// </summary>
        public static string DBSelect(string sql, bool logError)
        {
            try
            {
                using (var connection = new NpgsqlConnection(clsConfig.setting("db")))
                using (var command = new NpgsqlCommand(sql, connection))
                {
                    connection.Open();
                    object value = command.ExecuteScalar();
                    return value == null || value is DBNull ? "" : value.ToString();
                }
            }
            catch (Exception ex)
            {
                if (logError)
                    clsUtil.writeerrlog("DBSelect error" + Environment.NewLine + sql + Environment.NewLine + ex, true);
                return "";
            }
        }
    }
}
