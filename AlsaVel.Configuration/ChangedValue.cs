/*
 * Immutable record naming one key of a ConfigurationGrouping together with its original and
 * current ConfigurationValue; the constructor sets each readonly field once and checks nothing.
 */
namespace AlsaVel.Configuration
{
	public class ChangedValue
	{
		public readonly ConfigurationGrouping ConfigurationGrouping;
		public readonly string Name;
		public readonly ConfigurationValue OriginalConfigurationValue;
		public readonly ConfigurationValue CurrentConfigurationValue;

		public ChangedValue (ConfigurationGrouping configurationGrouping, string name, ConfigurationValue originalConfigurationValue, ConfigurationValue currentConfigurationValue)
		{
			this.ConfigurationGrouping = configurationGrouping;
			this.Name = name;
			this.OriginalConfigurationValue = originalConfigurationValue;
			this.CurrentConfigurationValue = currentConfigurationValue;
		}
	}
}
