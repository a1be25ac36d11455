#region NameSpaces
using System;
using System.Data;

using Npgsql;

using Bralerio.Shared.Report;
#endregion

namespace Bralerio.Shared.DataAccess
{
    /// <summary>
    /// Data Library
    /// Description				: Connection to the PostgreSQL database, running the Data Access Layer's commands
    /// </summary>
    public class DataLib
    {
        /// <summary>
        /// Environment variable that holds the connection string of the default constructor
        /// </summary>
        public const string ConnectionStringVariable = "BRALERIO_CONNECTION_STRING";

        /// <summary>
        /// Null when the default constructor finds BRALERIO_CONNECTION_STRING unset.
        /// </summary>
        private string connectionString = null;

        #region Constructors

        /// <summary>
        /// Default Constructor, taking the connection string from BRALERIO_CONNECTION_STRING
        /// </summary>
        public DataLib()
            : this(Environment.GetEnvironmentVariable(ConnectionStringVariable))
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="connectionString">Npgsql connection string</param>
        public DataLib(string connectionString)
        {
            this.connectionString = connectionString;
        }

        #endregion

        #region PublicMethods

        /// <summary>
        /// Runs the command text with each parameter bound by its name (@Name)
        /// </summary>
        /// <param name="commandText">One or more SQL statements</param>
        /// <param name="parameters">Parameters bound to the command</param>
        /// <param name="tableNames">Name of the table of each result set, in order</param>
        /// <returns>DataSet with one table per result set</returns>
        public DataSet ExecuteDataSet(string commandText, ProcessParameters parameters, params string[] tableNames)
        {
            DataSet dataSet = new DataSet();

            // Each call opens its own connection and disposes it. Semicolon-separated statements
            // run as one batch.
            using (NpgsqlConnection connection = new NpgsqlConnection(connectionString))
            using (NpgsqlCommand command = new NpgsqlCommand(commandText, connection))
            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(command))
            {
                foreach (ProcessParameter parameter in parameters)
                {
                    // A null value is bound as DBNull.Value.
                    command.Parameters.AddWithValue(parameter.Name, parameter.Value ?? DBNull.Value);
                }

                for (int i = 0; i < tableNames.Length; i++)
                {
                    // The adapter names result sets "Table", "Table1", "Table2" and so on. Unnamed
                    // sets keep those names. With no names, statements that return no rows add no
                    // tables.
                    adapter.TableMappings.Add(i == 0 ? "Table" : "Table" + i, tableNames[i]);
                }

                adapter.Fill(dataSet);
            }

            return dataSet;
        }

        #endregion
    }
}
