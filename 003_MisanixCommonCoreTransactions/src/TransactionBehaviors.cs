/*
 * Defines what a provider implements to join a BizTransaction: it creates a connection on request
 * and accepts the context set around each handler call.
 */
using System.Data.Common;

namespace Misanix.Common.Core.Transactions
{
    /// <summary>
    /// Receives the provider it was appended with, typed as the interface.
    /// </summary>
    public delegate void TransactionContractHandler(ITransactionSupport ContractProvider);

    public interface ITransactionSupport
    {
        ITransactionContext TransactionContext { get; set; }

        DbConnection CreateConnection();
    }

    public abstract class TransactionSupportBase : ITransactionSupport
    {
        public ITransactionContext TransactionContext { get; set; }

        public abstract DbConnection CreateConnection();
    }

    public interface ITransactionContext
    {
        System.Guid TransactionID { get; }

        bool Completed { get; }

        DbConnection Connection { get; }

        DbTransaction Transaction { get; }
    }
}
