using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace AlsaVel.Configuration
{
    /** Handler of ConfigurationGrouping modifications */
    public delegate void ConfigurationGroupingModified(ConfigurationGrouping configurationGrouping, bool modifiedFromInitial);
    /** Handler of ConfigurationValue modifications */
    public delegate void ConfigurationValueModified(ConfigurationGrouping configurationGrouping, string key, bool modifiedFromInitial);

    /** Basic unit of data configuration that holds ConfigurationValues */
    public class ConfigurationGrouping : INotifyPropertyChanged
    {
        readonly private TransactionManager _transactionManager;
        /** Name of the configuration grouping */
        public readonly string Name;
        /** Children ConfigurationGroupings this ConfigurationGrouping owns */
        public readonly ConfigurationGroupings ConfigurationGroupings;
        /** ConfigurationValues this ConfigurationGrouping owns */
        public readonly IDictionary<string, ConfigurationValue> ConfigurationValues;
        /** Count of all modified ConfigurationValues, including all ConfigurationValues of children ConfigurationGroupings */
        private int _modifiedConfigurationValuesCount;
        /** Trigger when a ConfigurationValue has been set */
        public event PropertyChangedEventHandler PropertyChanged;
        /** Trigger when a ConfigurationGrouping has been modified *from initial read* */
        public event ConfigurationGroupingModified OnConfigurationGroupingModified;
        /** Trigger when a ConfigurationValue has been modified *from initial read* */
        public event ConfigurationValueModified OnConfigurationValueModified;

        public ConfigurationGrouping(TransactionManager transactionManager, string name)
			: this (transactionManager, name, new ConfigurationGroupings(), new Dictionary<string,ConfigurationValue>()) {}

        private ConfigurationGrouping(TransactionManager transactionManager,
            string name,
            ConfigurationGroupings configurationGroupings,
            IDictionary<string, ConfigurationValue> configurationValues)
        {
            _transactionManager = transactionManager;
            Name = name;
            this.ConfigurationGroupings = configurationGroupings;
            ConfigurationValues = configurationValues;
            _modifiedConfigurationValuesCount = 0;
            // Lets a child grouping walk from its ConfigurationGroupings back up to this grouping,
            // which is how modified-value counts reach the parent.
            this.ConfigurationGroupings.OwningConfigurationGrouping = this;
        }

        /// <summary>
        /// Recurses to the root before adding its own name, so the list runs from outermost
        /// grouping to this one. A grouping whose OwningConfigurationGroupings was never set throws
        /// here.
        /// </summary>
        private IList<string> ConfigurationGroupingNames(IList<string> names)
        {
            var owningConfigurationGrouping = OwningConfigurationGroupings.OwningConfigurationGrouping;
            if (owningConfigurationGrouping != null)
                owningConfigurationGrouping.ConfigurationGroupingNames(names);
            names.Add(Name);
            return names;
        }

        /// <summary>
        /// Returns the path of grouping names, root first; for a child "b" under "a" this gives
        /// ["a", "b"].
        /// </summary>
        public string[] ConfigurationGroupingNames()
        {
            var names = ConfigurationGroupingNames(new List<string>());
            var retArray = new string[names.Count];
            names.CopyTo(retArray, 0);
            return retArray;
        }

        /** Add a child ConfigurationGrouping - returns any existing one */
        public ConfigurationGrouping AddConfigurationGrouping(params string[] keys)
        {
            return this.ConfigurationGroupings.Add(_transactionManager, keys);
        }

        /** Operation to get/set a ConfigurationValues within the ConfigurationGrouping - set overrides any existing */
        public ConfigurationValue this[string key]
        {
            get { return ConfigurationValues[key]; }
            set
            {
                ConfigurationValue currentValue = null;
                if (ConfigurationValues.ContainsKey(key))
                {
                    currentValue = ConfigurationValues[key];
                    // A key keeps the runtime type of its first value, so a byte value cannot
                    // later be replaced by a uint one even when both hold the same number.
                    if (currentValue.Type() != value.Type()) throw new ConfigurationException("Type of a value cannot be changed");
                }
                var transaction = _transactionManager.Transaction;
                // The type check runs before the transaction check, so a type mismatch is reported
                // even when no transaction is active.
                if (transaction == null) throw new TransactionNotActiveException();
                // Setting an equal value records nothing and raises no events. A new key is never
                // equal, so it is always recorded with a null previous value.
                if (!(currentValue != null && currentValue.Equals(value)))
                {
                    // The change is added to the transaction before it is applied, so the
                    // transaction holds the previous value even if a handler raised by SetValue
                    // throws.
                    AddToTransaction(this, key, currentValue, value);
                    SetValue(key, value);
                }
            }
        }

        /// <summary>
        /// Uses the target grouping's own transaction manager, which lets Clone record values
        /// against the manager of the new copy.
        /// </summary>
        private void AddToTransaction(ConfigurationGrouping configurationGrouping, string key, ConfigurationValue existingValue, ConfigurationValue value)
        {
            configurationGrouping._transactionManager.Transaction.TransactionValues.Add(new TransactionValue(configurationGrouping, key, existingValue, value));
        }

        private Transaction _firstTransaction;

        /// <summary>
        /// Caches the first transaction once it exists; while the manager has none, each access
        /// asks again.
        /// </summary>
        private Transaction FirstTransaction
        {
            get
            {
                return _firstTransaction ?? (_firstTransaction = _transactionManager.GetFirstTransaction());
            }
        }

        /// <summary>
        /// Finds the value the first transaction recorded for the key, or null if it recorded none.
        /// Matching uses this grouping, not the configurationGrouping argument.
        /// </summary>
        public ConfigurationValue GetOriginalConfigurationValue(ConfigurationGrouping configurationGrouping, string key)
        {
            ConfigurationValue originalConfigurationValue = null;
            foreach (var transactionValue in FirstTransaction.TransactionValues)
            {
                if (transactionValue.ConfigurationGrouping == this && transactionValue.Name.Equals(key))
                {
                    originalConfigurationValue = transactionValue.ConfigurationValue;
                    break;
                }
            }
            return originalConfigurationValue;
        }

        /// <summary>
        /// A key the first transaction never recorded always counts as unmodified.
        /// </summary>
        public bool ModifiedFromOriginal(string key, ConfigurationValue value = null)
        {
            var modified = false;
            if (FirstTransaction == null) throw new ConfigurationException();
            // When no value is passed, the stored value is compared, which throws
            // KeyNotFoundException for an unknown key.
            if (value == null) value = this[key];
            var original = GetOriginalConfigurationValue(this, key);
            if (original != null) modified = !original.Equals(value);
            return modified;
        }

        internal void SetValue(string key, ConfigurationValue newConfigurationValue)
        {
            ConfigurationValue currentConfigurationValue;
            ConfigurationValues.TryGetValue(key, out currentConfigurationValue);
            // The old value is read before overwriting because the count change below depends on
            // whether it matched the original.
            // A null value, restored by undoing the transaction that added the key, removes it.
            if (newConfigurationValue != null) ConfigurationValues[key] = newConfigurationValue;
            else ConfigurationValues.Remove(key);
            NotifyPropertyChanged(key);
            if (FirstTransaction != null && newConfigurationValue != null)
            {
                var originalValue = GetOriginalConfigurationValue(this, key);
                var modifiedFromOriginal = ModifiedFromOriginal(key, newConfigurationValue);
                int diff;
                // Moving back to the original lowers the count by 1; leaving the original raises
                // it by 1; moving between two non-original values leaves it unchanged. Setting the
                // original value again when it is already current would give -1, but the indexer
                // setter never passes an equal value. A key the first transaction never recorded
                // has no original and leaves the count unchanged.
                if (newConfigurationValue.Equals(originalValue)) diff = -1;
                else diff = originalValue != null && originalValue.Equals(currentConfigurationValue) ? 1 : 0;
                NotifyConfigurationValueModified(key, modifiedFromOriginal);
                ModifyConfigurationValuesCount(diff);
            }
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        internal void ModifyConfigurationValuesCount(int diff)
        {
            // The count covers this grouping and all of its children, so each change is added here
            // and then passed up through the owning groupings to the root.
            _modifiedConfigurationValuesCount += diff;
            OwningConfigurationGroupings.ModifyConfigurationValuesCount(diff);
            // Raised on every count change, including a diff of 0, so handlers may see the same
            // state repeated.
            NotifyConfigurationGroupingModified();
        }

        public bool IsConfigurationGroupingModified()
        {
            // Nonzero means at least one value here or below differs from the first transaction.
            return (_modifiedConfigurationValuesCount != 0);
        }

        private void NotifyConfigurationValueModified(string key, bool modifiedFromOriginal)
        {
            if (OnConfigurationValueModified != null)
            {
                OnConfigurationValueModified(this, key, modifiedFromOriginal);
            }
        }

        private void NotifyConfigurationGroupingModified()
        {
            if (OnConfigurationGroupingModified != null)
            {
                OnConfigurationGroupingModified(this, IsConfigurationGroupingModified());
            }
        }

        private ConfigurationGroupings _owningConfigurationGroupings;

        public ConfigurationGroupings OwningConfigurationGroupings
        {
            get { return _owningConfigurationGroupings; }
            internal set { _owningConfigurationGroupings = value; }
        }

        /** Creates a copy of this ConfigurationGrouping */
        internal ConfigurationGrouping Clone(TransactionManager transactionManager)
        {
            var configurationValues = new Dictionary<string, ConfigurationValue>();
			var configurationGroupings = ConfigurationGroupings.Clone(transactionManager);
            // Children are cloned first so that the new grouping's constructor can attach itself
            // as their owner.
            var configurationGrouping = new ConfigurationGrouping(transactionManager, Name, configurationGroupings, configurationValues);
            foreach (var pair in ConfigurationValues)
            {
                // Each copied value is recorded as a new entry, with a null previous value, in the
                // target manager's active transaction, so that manager needs one before cloning.
                AddToTransaction(configurationGrouping, pair.Key, null, pair.Value);
                // Values are written straight into the dictionary, bypassing SetValue, so no
                // notifications fire and no counts change during the copy.
                configurationValues[pair.Key] = pair.Value;
            }
			configurationGrouping.OwningConfigurationGroupings = configurationGroupings;
            return configurationGrouping;
        }
    }
}
