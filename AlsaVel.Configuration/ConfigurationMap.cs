/*
 * Wraps a tree of configuration groupings with undo and redo: groupings added through the map
 * share its TransactionManager, and changes are batched between BeginTransaction and
 * EndTransaction. Undo and Redo replay a stored batch's recorded previous or new values through
 * SetValue. Each of them, like EndTransaction, raises OnUndoRedoAvailable with the current undo
 * and redo state. The first stored batch acts as a baseline: it cannot be undone, and
 * GetAllChangedValues reports where current values differ from it. Compare walks the tree by name
 * path and lists values that differ from another map.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AlsaVel.Configuration
{
    public class ConfigurationMap : ICloneable
    {
        /// <summary>
        /// Shared with every grouping created through AddConfigurationGrouping; the deserializer
        /// also hands it to the groupings it builds.
        /// </summary>
        public readonly TransactionManager TransactionManager;
        public readonly ConfigurationGroupings ConfigurationGroupings;

        public event UndoRedoAvailable OnUndoRedoAvailable;

        /// <summary>
        /// Starts with an empty history, and nothing can be undone until two non-empty batches have
        /// been committed.
        /// </summary>
        public ConfigurationMap() : this(new TransactionManager(), new ConfigurationGroupings()) {}

        /// <summary>
        /// Private so Clone can supply a manager that the cloned groupings already use.
        /// </summary>
        private ConfigurationMap(TransactionManager transactionManager, ConfigurationGroupings configurationGroupings)
        {
            TransactionManager = transactionManager;
            ConfigurationGroupings = configurationGroupings;
        }

        /// <summary>
        /// Looks a grouping up by its path of names from the root, e.g. map["net", "eth0"]; Compare
        /// catches KeyNotFoundException from this lookup for paths the target lacks.
        /// </summary>
        public ConfigurationGrouping this[params string[] keys]
        {
            get
            {
                return ConfigurationGroupings[keys];
            }
        }

        public void BeginTransaction()
        {
            TransactionManager.Begin();
        }

        public void EndTransaction()
        {
            // End throws if no batch is open and stores the batch only if it recorded values;
            // listeners then hear the resulting undo and redo state.
            TransactionManager.End();
            NotifyUndoRedoAvailable();
        }

        public ConfigurationGrouping AddConfigurationGrouping(params string[] keys)
        {
            // Passing the map's TransactionManager lets the new grouping take part in the shared
            // undo history.
            return ConfigurationGroupings.Add(TransactionManager, keys);
        }

        public void Undo()
        {
            var transaction = TransactionManager.GetUndoTransaction();
            foreach (var transactionValue in transaction.TransactionValues.Reverse())
            {
                // Restores the previous values recorded in the transaction, newest first, so a key
                // set twice gets back its value from before the transaction. Throws if no earlier
                // batch exists or a transaction is still open.
                transactionValue.ConfigurationGrouping.SetValue(transactionValue.Name, transactionValue.PreviousConfigurationValue);
            }
            NotifyUndoRedoAvailable();
        }

        public void Redo()
        {
            var transaction = TransactionManager.GetRedoTransaction();
            foreach (var transactionValue in transaction.TransactionValues)
            {
                // Re-applies the newer values in their recorded order, so a key set twice ends
                // with its last value; throws if nothing has been undone since the last commit or
                // a batch is open.
                transactionValue.ConfigurationGrouping.SetValue(transactionValue.Name, transactionValue.ConfigurationValue);
            }
            NotifyUndoRedoAvailable();
        }

        private void NotifyUndoRedoAvailable()
        {
            // Nothing is raised when no handler is attached; BeginTransaction does not notify
            // because the undo and redo state cannot change until the batch ends.
            if (OnUndoRedoAvailable != null)
            {
                OnUndoRedoAvailable(this, TransactionManager.CanUndo(), TransactionManager.CanRedo());
            }
        }

        public IList<ChangedValue> GetAllChangedValues()
        {
            // Transactions[0], or null when nothing has been committed, in which case an empty
            // list is returned.
            var transaction = TransactionManager.GetFirstTransaction();
            var changedValues = new List<ChangedValue>();
            if (transaction == null)
            {
                return changedValues;
            }
            foreach (var transactionValue in transaction.TransactionValues)
            {
                var configurationValue = transactionValue.ConfigurationGrouping[transactionValue.Name];
                // Each entry of the first batch is checked against the grouping's current value
                // under that name; e.g. a value loaded as 5 and now 7 gives a ChangedValue holding
                // 5 and 7. A name recorded twice in that batch is checked once per entry.
                if (!transactionValue.ConfigurationValue.Equals(configurationValue))
                {
                    changedValues.Add(new ChangedValue(transactionValue.ConfigurationGrouping, transactionValue.Name, transactionValue.ConfigurationValue, configurationValue));
                }
            }
            return changedValues;
        }

        public object Clone()
        {
            // The copy gets its own history and no OnUndoRedoAvailable handlers; whatever the
            // cloned groupings record into the new manager while copying lands in one batch, which
            // becomes the copy's baseline if non-empty.
            var transactionManager = new TransactionManager();
            transactionManager.Begin();
            var configurationMap = new ConfigurationMap(transactionManager, ConfigurationGroupings.Clone(transactionManager));
            transactionManager.End();
            return configurationMap;
        }

        /// <summary>
        /// Depth-first walk: startingNames is the parent's path, and each grouping is looked up in
        /// target by that path plus its own name. Only values present in this map are checked, so a
        /// grouping or value that exists only in target is not reported.
        /// </summary>
        private void CompareConfigurationGroupings(IList<DifferingValue> differingValues, string[] startingNames, ICollection<ConfigurationGrouping> configurationGroupings, ConfigurationMap target)
        {
            var length = startingNames.Length;
            // A fresh array per call, so recursion never disturbs the path the caller reuses for
            // its remaining siblings. For example, startingNames ["net"] with children "eth0" and
            // "eth1" looks up ["net","eth0"] and then ["net","eth1"].
            var names = new string[length + 1];
            Array.Copy(startingNames, 0, names, 0, length);
            foreach (var configurationGrouping in configurationGroupings)
            {
                names[length] = configurationGrouping.Name;
                // A group or value missing from the target is reported against a null target value.
                ConfigurationGrouping targetConfigurationGrouping = null;
                try { targetConfigurationGrouping = target[names]; } catch (KeyNotFoundException) {}
                foreach (var keyValuePair in configurationGrouping.ConfigurationValues)
                {
                    var name = keyValuePair.Key;
                    ConfigurationValue targetConfigurationValue = null;
                    if (targetConfigurationGrouping != null) targetConfigurationGrouping.ConfigurationValues.TryGetValue(name, out targetConfigurationValue);
                    // Equals is called on this map's value, which may be handed a null target
                    // value.
                    if (!keyValuePair.Value.Equals(targetConfigurationValue))
                    {
                        differingValues.Add(new DifferingValue(configurationGrouping, name, keyValuePair.Value, targetConfigurationValue));
                    }
                }
                CompareConfigurationGroupings(differingValues, names, configurationGrouping.ConfigurationGroupings.ChildConfigurationGroupings.Values, target);
            }
        }

        public IList<DifferingValue> Compare(ConfigurationMap target)
        {
            IList<DifferingValue> differingValues = new List<DifferingValue>();
            string[] startingNames = {};
            // Starts from the root groupings with an empty path; results follow this map's walk
            // order.
            CompareConfigurationGroupings(differingValues, startingNames, ConfigurationGroupings.ChildConfigurationGroupings.Values, target);
            return differingValues;
        }

        public bool IsConfigurationMapModified()
        {
            // Asks the grouping tree rather than the transaction history.
            return ConfigurationGroupings.AreConfigurationGroupingsModified();
        }
    }
}
