/*
 * Tests BizTransaction with a small provider over a temporary SQLite file. Each test makes a fresh
 * file holding a notes table, appends handlers that insert rows through Notes, then counts rows on
 * a separate connection. Commit is expected to apply every insert, a throwing handler to leave no
 * rows, and a provider on another database to be refused.
 */
using System;
using System.Data.Common;
using System.IO;
using Misanix.Common.Core.Transactions;
using Mono.Data.Sqlite;
using Xunit;

public class TransactionTests
{
    /// <summary>
    /// Add writes through TransactionContext's connection and transaction, not a connection of its
    /// own, so its insert joins whatever transaction is current there.
    /// </summary>
    private class Notes : TransactionSupportBase
    {
        private readonly Func<DbConnection> connect;

        public Notes(Func<DbConnection> connect)
        {
            this.connect = connect;
        }

        public override DbConnection CreateConnection()
        {
            return connect();
        }

        public void Add(string text)
        {
            DbCommand command = TransactionContext.Connection.CreateCommand();
            // Binding the command to the current transaction makes the insert roll back with the
            // others when a handler fails.
            command.Transaction = TransactionContext.Transaction;
            command.CommandText = "INSERT INTO notes VALUES (@text)";
            command.Parameters.Add(new SqliteParameter("@text", text));
            command.ExecuteNonQuery();
        }
    }

    private static string NewDatabase()
    {
        // A new file per test means every count starts at zero.
        string file = Path.GetTempFileName();
        using (var connection = new SqliteConnection("Data Source=" + file))
        {
            connection.Open();
            new SqliteCommand("CREATE TABLE notes (text TEXT)", connection).ExecuteNonQuery();
        }
        return file;
    }

    private static long Count(string file)
    {
        using (var connection = new SqliteConnection("Data Source=" + file))
        {
            connection.Open();
            // SQLite returns COUNT(*) as a 64-bit integer, hence the cast to long.
            return (long)new SqliteCommand("SELECT COUNT(*) FROM notes", connection).ExecuteScalar();
        }
    }

    private static Notes On(string file)
    {
        return new Notes(() => new SqliteConnection("Data Source=" + file));
    }

    [Fact]
    public void HandlersOfProvidersOnOneDatabaseCommitTogether()
    {
        string file = NewDatabase();
        BizTransaction transaction = BizTransaction.BeginTransaction();
        // One delegate appended twice, each time with a separate provider, is expected to run
        // twice: one, one, two gives 3 rows.
        TransactionContractHandler addOne = provider => ((Notes)provider).Add("one");
        transaction.AppendTransactionHandler(On(file), addOne);
        transaction.AppendTransactionHandler(On(file), addOne);
        transaction.AppendTransactionHandler(On(file), provider => ((Notes)provider).Add("two"));
        Assert.True(transaction.TryCommit());
        Assert.Equal(3, Count(file));
    }

    [Fact]
    public void AThrowingHandlerRollsEveryHandlerBack()
    {
        string file = NewDatabase();
        BizTransaction transaction = BizTransaction.BeginTransaction();
        transaction.AppendTransactionHandler(On(file), provider => ((Notes)provider).Add("one"));
        transaction.AppendTransactionHandler(On(file), provider => { throw new InvalidOperationException(); });
        Assert.False(transaction.TryCommit());
        Assert.Equal(0, Count(file));
    }

    [Fact]
    public void ProvidersOnDifferentDatabasesAreRefused()
    {
        var first = new SqliteConnection("Data Source=" + NewDatabase());
        var second = new SqliteConnection("Data Source=" + NewDatabase());
        first.Open();
        second.Open();
        BizTransaction transaction = BizTransaction.BeginTransaction();
        // These factories hand back connections already open on two different files; the second
        // append is expected to throw before any commit.
        transaction.AppendTransactionHandler(new Notes(() => first), provider => { });
        Assert.Throws<ApplicationException>(() => transaction.AppendTransactionHandler(new Notes(() => second), provider => { }));
    }
}
