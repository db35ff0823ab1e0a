/*
 * Holds the child ConfigurationGroupings of one ConfigurationGrouping, keyed by name, and so forms
 * the tree through which groupings are found, created and cloned. Add and the indexer both walk a
 * name path one level at a time, stepping from each grouping into its own ConfigurationGroupings.
 * Add creates missing levels, while the indexer requires every level to exist. Each child records
 * the collection that holds it and each collection records its owning grouping;
 * ModifyConfigurationValuesCount uses these links to pass count changes up toward the root.
 */
using System.Collections.Generic;

namespace AlsaVel.Configuration
{
    public class ConfigurationGroupings
    {
        private ConfigurationGrouping _owningConfigurationGrouping;
        public readonly IDictionary<string, ConfigurationGrouping> ChildConfigurationGroupings;

        public ConfigurationGroupings() : this(new Dictionary<string, ConfigurationGrouping>()){}

        private ConfigurationGroupings(IDictionary<string, ConfigurationGrouping> childConfigurationGroupings)
        {
            ChildConfigurationGroupings = childConfigurationGroupings;
        }

        public ConfigurationGrouping OwningConfigurationGrouping
        {
            get { return _owningConfigurationGrouping; }
            internal set { _owningConfigurationGrouping = value; }
        }

        /// <summary>
        /// Returns the grouping at the end of the path and reuses levels that already exist: with
        /// only "a" present, ("a","b") reuses "a", creates "b" inside a's collection and returns
        /// "b". An empty path returns null.
        /// </summary>
        public ConfigurationGrouping Add(TransactionManager transactionManager, params string[] names)
        {
            ConfigurationGrouping configGroup = null;
            var configGroupings = this;
            foreach (var name in names)
            {
                if (configGroupings.ChildConfigurationGroupings.ContainsKey(name))
                {
                    configGroup = configGroupings.ChildConfigurationGroupings[name];
                }
                else
                {
                    // Setting the owner link here lets the new grouping report count changes to
                    // its parent.
                    configGroup = new ConfigurationGrouping(transactionManager, name)
                                                   {
                                                       OwningConfigurationGroupings = configGroupings
                                                   };
                    configGroupings.ChildConfigurationGroupings[name] = configGroup;
                }
                configGroupings = configGroup.ConfigurationGroupings;
            }
            return configGroup;
        }

        /// <summary>
        /// Unlike Add, a missing name throws KeyNotFoundException from the dictionary; an empty
        /// path returns null.
        /// </summary>
        public ConfigurationGrouping this[params string[] names]
        {
            get
            {
                ConfigurationGrouping configGrouping = null;
                var configGroupings = this;
                foreach (var name in names)
                {
                    configGrouping= configGroupings.ChildConfigurationGroupings[name];
                    configGroupings = configGrouping.ConfigurationGroupings;
                }
                return configGrouping;
            }
        }

        /// <summary>
        /// A collection with no owning grouping ends the upward propagation.
        /// </summary>
        internal void ModifyConfigurationValuesCount(int diff)
        {
            if (OwningConfigurationGrouping != null)
            {
                OwningConfigurationGrouping.ModifyConfigurationValuesCount(diff);
            }
        }

        internal bool AreConfigurationGroupingsModified()
        {
            var modified = false;
            foreach (var configGroup in ChildConfigurationGroupings)
            {
                modified |= configGroup.Value.IsConfigurationGroupingModified();
                // Stops at the first modified child; with no children the result is false.
                if (modified) break;
            }
            return modified;
        }

        /** Creates a copy of these ConfigurationGroupings */
        internal ConfigurationGroupings Clone(TransactionManager transactionManager)
        {
            var childConfigurationGroupings = new Dictionary<string, ConfigurationGrouping>();
            foreach (var pair in ChildConfigurationGroupings)
            {
                childConfigurationGroupings[pair.Key] = pair.Value.Clone(transactionManager);
            }
            var configurationGroupings = new ConfigurationGroupings(childConfigurationGroupings);
            foreach (var child in childConfigurationGroupings.Values)
            {
                // Overwrites the owner link each cloned child received in
                // ConfigurationGrouping.Clone, so that it points at the collection that now holds
                // it.
                child.OwningConfigurationGroupings = configurationGroupings;
            }
            return configurationGroupings;
        }
    }
}
