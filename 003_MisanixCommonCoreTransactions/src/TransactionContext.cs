/*
 * Settable implementation of ITransactionContext that BizTransaction fills for each handler call;
 * Completed starts false and becomes true once the handler returns.
 */
using System;
using System.Data.Common;

namespace Misanix.Common.Core.Transactions
{
    public class TransactionContext : ITransactionContext
    {
        public TransactionContext()
        {
            this.Completed = false;
        }

        #region ITransactionContext Memebers

        public Guid TransactionID { get; set; }

        public bool Completed { get; set; }
      
        public DbConnection Connection { get; set; }
      
        public DbTransaction Transaction { get; set; }

        #endregion
    }
}
