/*
 * Holds one difference found by ConfigurationMap.Compare: the grouping and name in the compared
 * map, its value there, and the value at the same path in the target.
 */
namespace AlsaVel.Configuration
{
    public class DifferingValue
    {
        public readonly ConfigurationGrouping ConfigurationGrouping;
        public readonly string Name;
        public readonly ConfigurationValue ConfigurationValue;
        /// <summary>
        /// Null when the target has no grouping at that path or no value under that name.
        /// </summary>
        public readonly ConfigurationValue TargetConfigurationValue;

        public DifferingValue(ConfigurationGrouping configurationGrouping, string name, ConfigurationValue originalConfigurationValue, ConfigurationValue targetConfigurationValue)
        {
            ConfigurationGrouping = configurationGrouping;
            Name = name;
            ConfigurationValue = originalConfigurationValue;
            TargetConfigurationValue = targetConfigurationValue;
        }
    }
}
