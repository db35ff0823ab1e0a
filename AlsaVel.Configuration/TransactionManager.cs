/*
 * Keeps a linear undo history of batches of recorded value changes. Begin opens a batch; End
 * stores it only if it recorded values, dropping any redoable batches first. _currentPosition
 * divides the list into batches that can be undone (before it) and redone (from it on). Undo and
 * redo are refused while a batch is open, and the first stored batch can never be undone.
 */
using System.Collections.Generic;

namespace AlsaVel.Configuration
{
    public class Transaction
    {
        /// <summary>
        /// Kept in recording order; Undo walks them backwards and Redo forwards.
        /// </summary>
        public IList<TransactionValue> TransactionValues;

        public Transaction()
        {
            TransactionValues = new List<TransactionValue>();
        }
    }

    public class TransactionManager
    {
        public List<Transaction> Transactions;
        /// <summary>
        /// Number of applied batches, from 0 to Transactions.Count.
        /// </summary>
        private int _currentPosition;

        /// <summary>
        /// The open batch, or null between End and the next Begin; Begin throws if one is already
        /// open.
        /// </summary>
        public Transaction Transaction { get; private set; }

        public TransactionManager()
        {
            Transactions = new List<Transaction>();
            _currentPosition = 0;
        }

        public void Begin()
        {
            if (Transaction != null)
            {
                throw new TransactionAlreadyActiveException();
            }
            Transaction = new Transaction();
        }

        public void End()
        {
            if (Transaction == null)
            {
                throw new TransactionNotActiveException();
            }
            // An empty batch is discarded, so a Begin/End pair with no changes leaves the undo and
            // redo state as it was.
            if (Transaction.TransactionValues.Count > 0)
            {
                if (_currentPosition != Transactions.Count)
                {
                    // Committing after an undo drops the undone batches; e.g. with 4 stored and
                    // position 2, batches 2 and 3 are removed, the new one goes in at index 2 and
                    // the position becomes 3.
                    Transactions = Transactions.GetRange(0, _currentPosition);
                }
                Transactions.Add(Transaction);
                _currentPosition++;
            }
            Transaction = null;
        }

        public bool CanUndo()
        {
            // Requires more than one applied batch so that Transactions[0] stays applied; at
            // position 1 nothing can be undone.
            return (_currentPosition > 1);
        }

        internal Transaction GetUndoTransaction()
        {
            if (!CanUndo())
            {
                throw new NoTransactionToUndoException();
            }
            if (Transaction != null)
            {
                throw new TransactionCannotBeActiveException();
            }
            // Decrementing first yields the newest applied batch; e.g. from position 3 it returns
            // Transactions[2] and leaves the position at 2.
            _currentPosition--;
            return Transactions[_currentPosition];
        }

        public bool CanRedo()
        {
            return (_currentPosition != Transactions.Count);
        }

        internal Transaction GetRedoTransaction()
        {
            if (!CanRedo())
            {
                throw new NoTransactionToRedoException();
            }
            if (Transaction != null)
            {
                throw new TransactionCannotBeActiveException();
            }
            // Returns the oldest undone batch and moves the position past it.
            var transaction = Transactions[_currentPosition];
            _currentPosition++;
            return transaction;
        }

        internal Transaction GetFirstTransaction()
        {
            // Null when nothing has been stored.
            return Transactions.Count > 0 ? Transactions[0] : null;
        }
    }
}
