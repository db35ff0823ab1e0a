using System;

namespace AlsaVel.Configuration
{
    /// <summary>
    /// Base type for configuration and transaction errors, so one catch handles them all.
    /// </summary>
    public class ConfigurationException : Exception
    {
        /** Exception for configuration */
        public ConfigurationException() { }
        public ConfigurationException(string message) : base(message) { }
        public ConfigurationException(string message, System.Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// Parent of every failure to do with transaction state, undo or redo.
    /// </summary>
    public class TransactionException : ConfigurationException
    {
        /** Exception for failures during transactions */
        public TransactionException() { }
        public TransactionException(string message) : base(message) { }
        public TransactionException(string message, System.Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// Thrown by the grouping indexer's setter when a change is attempted with no active
    /// transaction.
    /// </summary>
    public class TransactionNotActiveException : TransactionException
    {
        /** The user attempted an operation that required an active transaction */
        public TransactionNotActiveException() { }
        public TransactionNotActiveException(string message) : base(message) { }
        public TransactionNotActiveException(string message, System.Exception inner) : base(message, inner) { }
    }

    public class TransactionAlreadyActiveException : TransactionException
    {
        /** The user attempted to end/start an active transaction */
        public TransactionAlreadyActiveException() { }
        public TransactionAlreadyActiveException(string message) : base(message) { }
        public TransactionAlreadyActiveException(string message, System.Exception inner) : base(message, inner) { }
    }

    public class TransactionCannotBeActiveException : TransactionException
    {
        /** The user attempted an operation that required an inactive transaction */
        public TransactionCannotBeActiveException() { }
        public TransactionCannotBeActiveException(string message) : base(message) { }
        public TransactionCannotBeActiveException(string message, System.Exception inner) : base(message, inner) { }
    }
    
    public class NoTransactionToUndoException : TransactionException
    {
        /** The user attempted an undo, but there weren't any more transactions */
        public NoTransactionToUndoException() { }
        public NoTransactionToUndoException(string message) : base(message) { }
        public NoTransactionToUndoException(string message, System.Exception inner) : base(message, inner) { }
    }

    public class NoTransactionToRedoException : TransactionException
    {
        /** The user attempted a redo, but there weren't any more transactions */
        public NoTransactionToRedoException() { }
        public NoTransactionToRedoException(string message) : base(message) { }
        public NoTransactionToRedoException(string message, System.Exception inner) : base(message, inner) { }
    }
}
