/*
 * Records one assignment within a transaction: the grouping and key that changed, the value before
 * it and the value after it.
 */
namespace AlsaVel.Configuration
{

    public class TransactionValue
    {
        public readonly ConfigurationGrouping ConfigurationGrouping;
        public readonly string Name;
        /// <summary>
        /// Null when the key did not exist before, as for every entry a clone records.
        /// </summary>
        public readonly ConfigurationValue PreviousConfigurationValue;
        public readonly ConfigurationValue ConfigurationValue;

        public TransactionValue(ConfigurationGrouping configurationGrouping, string name, ConfigurationValue previousConfigurationValue, ConfigurationValue configurationValue)
        {
            this.ConfigurationGrouping = configurationGrouping;
            this.Name = name;
            PreviousConfigurationValue = previousConfigurationValue;
            ConfigurationValue = configurationValue;
        }
    }
}
