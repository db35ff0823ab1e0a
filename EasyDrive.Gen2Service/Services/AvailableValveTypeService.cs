using System;
using System.Collections.Generic;
using System.Linq;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.ViewModels;

namespace EasyDrive.Gen2Service.Services
{
    /// <summary>
    /// The first two filters remove entries from the passed dictionary itself and return it.
    /// FilterByType instead returns a new dictionary.
    /// </summary>
    public class AvailableValveTypeService
    {
        // filter valveTypes based on preferences (global setting)
        public static Dictionary<ValveType, string> FilterByPreferences(Dictionary<ValveType, string> valveTypeDictionary,
            PreferencesViewModel preferencesViewModel)
        {
            // filter rotaries if preferences denote they should be disabled
            if (!preferencesViewModel.EnableRotary)
            {
                // Remove does nothing for absent keys, so running this filter twice is harmless.
                valveTypeDictionary.Remove(ValveType.Rotary);
                valveTypeDictionary.Remove(ValveType.RotaryClockwise);
                valveTypeDictionary.Remove(ValveType.RotaryCounterClockwise);
            }
            return valveTypeDictionary;
        }

        // filter valve types based on properties of the connected controller
        public static Dictionary<ValveType, string> FilterByManufacturingData(Dictionary<ValveType, string> valveTypeDictionary,
            ManufacturingData manufacturingData)
        {
            int standaloneMajorRev = 1; // v1.1 is minimum major revision for standalone valves
            int standaloneMinorRev = 1; // v1.1 is minimum minor revision for standalone valves

            // Standalone types need flash revision 1.1 or later. Revisions 0.9 and 1.0 lose them,
            // while 1.1, 1.5 and 2.0 keep them.
            if (manufacturingData.FlashMajorRevision < standaloneMajorRev ||
                (manufacturingData.FlashMajorRevision == standaloneMajorRev && manufacturingData.FlashMinorRevision < standaloneMinorRev))
            {
                valveTypeDictionary.Remove(ValveType.StandaloneStopToStop);
                valveTypeDictionary.Remove(ValveType.StandaloneFixed050);
                valveTypeDictionary.Remove(ValveType.StandaloneFixed062);
                valveTypeDictionary.Remove(ValveType.StandaloneFixed075);
            }

            return valveTypeDictionary;
        }

        // filter valveType based on the user's defined machine system type
        public static Dictionary<ValveType, string> FilterByType(Dictionary<ValveType, string> valveTypeDictionary, string type)
        {
            var standaloneValveTypes = new[]
            {
                ValveType.StandaloneStopToStop,
                ValveType.StandaloneFixed050,
                ValveType.StandaloneFixed062,
                ValveType.StandaloneFixed075
            };

            // The match is exact and case-sensitive. Any other type, including null, yields the
            // valve types that are not standalone.
            if (type == "Standalone")
                return valveTypeDictionary.Where(valveTypePair => standaloneValveTypes.Contains(valveTypePair.Key))
                    .ToDictionary(p => p.Key, p => p.Value);
            return valveTypeDictionary.Where(valveTypePair => !standaloneValveTypes.Contains(valveTypePair.Key))
                .ToDictionary(p => p.Key, p => p.Value);
        }
    }
}
