/*
 * Collects handlers that each receive a provider, checks that every provider connects to the same
 * database and data source, then runs all handlers inside one database transaction on a single
 * connection. Callers create the object with BeginTransaction, add handlers with
 * AppendTransactionHandler, and finish with TryCommit. TryCommit commits only if every handler
 * returns without throwing.
 */
using System;
using System.Collections.Generic;

namespace Misanix.Common.Core.Transactions
{
    public sealed class BizTransaction
    {
        /// <summary>
        /// Handlers in the order they were appended; TryCommit runs them in this order.
        /// </summary>
        private List<TransactonFactor> TransactionFactors;

        public Guid TransactionID { get; private set; }

        /// <summary>
        /// Null until the first handler is appended. After that it holds the database, data source
        /// and connection of the most recently appended provider, which TryCommit uses for the
        /// whole transaction.
        /// </summary>
        private ConnectionCompare CurrentConnectionCompare;

        /// <summary>
        /// Private, so instances come only from BeginTransaction; each gets a fresh identifier that
        /// all of its contexts share.
        /// </summary>
        private BizTransaction()
        {
            CurrentConnectionCompare = null;

            this.TransactionID = Guid.NewGuid();

            TransactionFactors = new List<TransactonFactor>();
        }

        /// <summary>
        /// The provider's connection is created at append time, so a provider pointing elsewhere is
        /// rejected before any handler runs.
        /// </summary>
        public void AppendTransactionHandler<T>(T TransactionProvider, TransactionContractHandler handler) where T : ITransactionSupport
        {
            System.Data.Common.DbConnection connection = TransactionProvider.CreateConnection();

            if (connection == null) throw new ArgumentNullException(string.Format("事务接口提供者没有创建有效地数据连接:{0}", TransactionProvider.GetType()));

            ConnectionCompare ConnectionCompare = new ConnectionCompare { Database = connection.Database, DataSource = connection.DataSource, Connection = connection };

            if (CurrentConnectionCompare == null)
            {
                CurrentConnectionCompare = ConnectionCompare; ////保存第一个有效地因子数据连接
            }
            else
            {
                // On a matching database and data source, the earlier connection is disposed
                // unless the provider returned the same object, and the new one is kept, so one
                // connection stays alive.
                if (CurrentConnectionCompare.Compare(ConnectionCompare))
                {
                    if (CurrentConnectionCompare.Connection != connection) CurrentConnectionCompare.Connection.Dispose();
                    CurrentConnectionCompare = ConnectionCompare;
                }
                else
                {
                    // A provider that targets another database or server stops the append, and its
                    // handler is not added.
                    throw new ApplicationException("事务因子的数据连接一致性不够");
                }
            }

            TransactionFactors.Add(new TransactonFactor()
            {
                TransactionPointer = handler.Method.MethodHandle.GetFunctionPointer(),
                Handler = handler,
                TransactionProvider = TransactionProvider
            });
        }

        #region Static Method

        public static BizTransaction BeginTransaction()
        {
            return new BizTransaction();
        }

        /// <summary>
        /// Opens the kept connection and starts one transaction. For each factor it hands the
        /// provider a context carrying that connection and transaction before calling its handler.
        /// </summary>
        public bool TryCommit()
        {
            // Also thrown when no handler was appended, since only appending sets this field.
            if (CurrentConnectionCompare == null) throw new Exception("事务因子的数据连接一致性没有验证，或没有任何事务因子");

            // The using block disposes the connection when the method ends, whether it commits or
            // rolls back.
            using (var Connection = CurrentConnectionCompare.Connection)
            {
                Connection.Open();

                using (System.Data.Common.DbTransaction transaction = Connection.BeginTransaction())
                {
                    try
                    {
                        foreach (var factor in TransactionFactors)
                        {
                            TransactionContext TransactionContext = new TransactionContext
                            {
                                TransactionID = this.TransactionID,
                                Connection = Connection,
                                Transaction = transaction
                            };

                            // While their handler runs, providers reach the shared connection and
                            // transaction only through this property.
                            factor.TransactionProvider.TransactionContext = TransactionContext;

                            factor.Handler.Invoke(factor.TransactionProvider);

                            // Reached only if the handler returned without throwing.
                            TransactionContext.Completed = true;

                            factor.TransactionProvider.TransactionContext = null;
                        }

                        transaction.Commit();

                        return true;
                    }
                    catch
                    {
                        // Any exception from opening, a handler or the commit lands here; the
                        // whole transaction is rolled back and the failure surfaces only as false.
                        transaction.Rollback();

                        return false;
                    }
                }
            }
        }

        #endregion ////Method
    }
}
