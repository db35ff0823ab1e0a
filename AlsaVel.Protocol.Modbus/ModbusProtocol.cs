/*
 * Presents Modbus as a pluggable protocol. It exports itself through MEF as an IProtocol and, on
 * construction, imports every IModbusNetwork found in matching assemblies in its own directory.
 * Those networks are then listed through AvailableNetworks and found by name through
 * GetNetworkByName.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using AlsaVel.Network;

namespace AlsaVel.Protocol.Modbus
{
    [Export(typeof (IProtocol))]
    public class ModbusProtocol : IProtocol
    {
        public const string ModbusProtocolName = "Modbus";

        [ImportMany(typeof (IModbusNetwork))]
        private IEnumerable<IModbusNetwork> _availableNetworks;

        public IEnumerable<INetwork> AvailableNetworks
        {
            get { return _availableNetworks; }
        }


        public ModbusProtocol()
        {
            DoImports();
        }


        private void DoImports()
        {
            var catalog = new AggregateCatalog();
            // CodeBase is a URI string, so it goes through Uri.LocalPath to get a file path whose
            // directory is scanned for the DLL pattern.
            var assemblyUri = new Uri(Assembly.GetExecutingAssembly().CodeBase);
            var locationOfTarget = new DirectoryCatalog(Path.GetDirectoryName(assemblyUri.LocalPath), "*VELLEDEX*.dll");

            catalog.Catalogs.Add(locationOfTarget);

            var container = new CompositionContainer(catalog);

            // Fills _availableNetworks; if an imported part cannot be composed, the composition
            // exception escapes from the constructor.
            container.ComposeParts(this);
        }

        public INetwork GetNetworkByName(string networkName)
        {
            // Returns the first network whose name matches exactly (ordinal, case-sensitive), or
            // null when none matches.
            return _availableNetworks.FirstOrDefault(network => network.NetworkName.Equals(networkName));
        }

        public string ProtocolName
        {
            get { return ModbusProtocolName; }
        }

        public string Description
        {
            get { return "Modbus Protocol"; }
        }
    }
}
