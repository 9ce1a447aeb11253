// Stand-in for Microsoft.Practices.EnterpriseLibrary.Data (Enterprise Library's data access block), which no
// package feed serves: the members the site calls, handing each stored procedure on to PostgreSQL through Npgsql
// as "SELECT * FROM name(@p0, @p1, ...)" with the values in order.
namespace Microsoft.Practices.EnterpriseLibrary.Data {
    public static class DatabaseFactory {
        /// <summary>The first argument is the connection string itself when isConnectionString, else a connectionStrings name.</summary>
        public static Database CreateDatabase(string name, bool isConnectionString) {
            return new Database(isConnectionString ? name : System.Configuration.ConfigurationManager.ConnectionStrings[name].ConnectionString);
        }
    }

    public class Database {
        private string connectionString;

        internal Database(string connectionString) {
            this.connectionString = connectionString;
        }

        public int ExecuteNonQuery(string storedProcedureName, params object[] parameterValues) {
            using (Npgsql.NpgsqlConnection connection = new Npgsql.NpgsqlConnection(this.connectionString)) {
                connection.Open();
                return this.CreateCommand(connection, storedProcedureName, parameterValues).ExecuteNonQuery();
            }
        }

        public System.Data.DataSet ExecuteDataSet(string storedProcedureName, params object[] parameterValues) {
            System.Data.DataSet dataSet = new System.Data.DataSet();
            using (Npgsql.NpgsqlConnection connection = new Npgsql.NpgsqlConnection(this.connectionString)) {
                new Npgsql.NpgsqlDataAdapter(this.CreateCommand(connection, storedProcedureName, parameterValues)).Fill(dataSet);
            }
            return dataSet;
        }

        private Npgsql.NpgsqlCommand CreateCommand(Npgsql.NpgsqlConnection connection, string storedProcedureName, object[] parameterValues) {
            Npgsql.NpgsqlCommand command = new Npgsql.NpgsqlCommand(string.Empty, connection);
            string[] names = new string[parameterValues.Length];
            for (int i = 0; i < parameterValues.Length; i++) {
                names[i] = "@p" + i;
                command.Parameters.AddWithValue("p" + i, parameterValues[i]);
            }
            command.CommandText = "SELECT * FROM " + storedProcedureName + "(" + string.Join(", ", names) + ")";
            return command;
        }
    }
}
