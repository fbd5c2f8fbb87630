/*
 * Holds a connection with its database and data source names and decides whether two entries
 * target the same database.
 */
using System;

namespace Misanix.Common.Core.Transactions
{
    public class ConnectionCompare
    {
        public String Database { get; set; }

        public String DataSource { get; set; }

        public System.Data.Common.DbConnection Connection { get; set; }

        /// <summary>
        /// Ordinal, case-insensitive match on both names, so "Sales" equals "SALES"; the connection
        /// objects are not compared.
        /// </summary>
        public bool Compare(ConnectionCompare ConnectionCompare)
        {
            return string.Equals(Database, ConnectionCompare.Database, StringComparison.OrdinalIgnoreCase) && string.Equals(DataSource, ConnectionCompare.DataSource, StringComparison.OrdinalIgnoreCase);
        }
    }
}
