/*
 * Pairs a handler with the provider it will receive and the native pointer of the handler's
 * method.
 */
using System;

namespace Misanix.Common.Core.Transactions
{
    public class TransactonFactor
    {
        public IntPtr TransactionPointer { get; set; }

        public TransactionContractHandler Handler { get; set; }

        public ITransactionSupport TransactionProvider { get; set; }
    }
}
