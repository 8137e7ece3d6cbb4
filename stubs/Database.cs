// Stand-in for Enterprise Library's Database: runs a stored routine on PostgreSQL through Npgsql.
using System.Data;
using Npgsql;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public class Database
    {
        private readonly string connectionString;

        public Database(string connectionString)
        {
            this.connectionString = connectionString;
        }

        // Calls the routine with the values as its parameters, in their order, and returns what it answers.
        public DataSet ExecuteDataSet(string storedProcedureName, params object[] parameterValues)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(connectionString))
            using (NpgsqlCommand command = new NpgsqlCommand(storedProcedureName, connection))
            {
                command.CommandType = CommandType.StoredProcedure;
                foreach (object value in parameterValues)
                {
                    command.Parameters.Add(new NpgsqlParameter { Value = value });
                }
                DataSet dataSet = new DataSet();
                new NpgsqlDataAdapter(command).Fill(dataSet);
                return dataSet;
            }
        }
    }
}
