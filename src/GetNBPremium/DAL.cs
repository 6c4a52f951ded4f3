using MySqlConnector;
using System;
using System.Collections;
using System.Configuration;
using System.Data;

namespace GetNBPremium
{
    /// <summary>
    /// Runs the service log's stored procedures, each Hashtable entry ("@Name", value) as one
    /// parameter, on the connection string named ServiceLog in Web.config.
    /// </summary>
    public class DAL
    {
        /// <summary>Runs the procedure and returns the id that it hands back.</summary>
        public int execute_sprc_with_return(string sprc, Hashtable hashtable)
        {
            using (MySqlConnection con = Open())
                return Convert.ToInt32(Command(con, sprc, hashtable).ExecuteScalar());
        }

        public void execute_sprc(string sprc, Hashtable hashtable)
        {
            using (MySqlConnection con = Open())
                Command(con, sprc, hashtable).ExecuteNonQuery();
        }

        private static MySqlConnection Open()
        {
            MySqlConnection con = new MySqlConnection(ConfigurationManager.ConnectionStrings["ServiceLog"].ConnectionString);
            con.Open();
            return con;
        }

        private static MySqlCommand Command(MySqlConnection con, string sprc, Hashtable hashtable)
        {
            MySqlCommand cmd = new MySqlCommand(sprc, con);
            cmd.CommandType = CommandType.StoredProcedure;
            foreach (DictionaryEntry entry in hashtable)
                cmd.Parameters.AddWithValue((string)entry.Key, entry.Value);
            return cmd;
        }
    }
}
