using AlsaVel.Network;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Collections;

namespace AlsaVel.Protocol.Hart
{
    /// <summary>
    /// Hart protocol object to help handle protocol communications to hart devices
    /// </summary>
    [Export(typeof(IProtocol))]
    public class HartProtocol : IProtocol
    {
        /// <summary>
        /// Gets the protocol name, recommended implementation is to create a static string to hold the name that can be re-used if this string is needed elsewhere.
        /// </summary>
        public static readonly string HartProtocolName = "HART";

        /// <summary>
        /// Gets the protocol name
        /// </summary>
        public string ProtocolName
        {
            get { return HartProtocolName; }
        }

        /// <summary>
        /// Gets the protocol description, human readable description of the protocol.
        /// </summary>
        public string Description
        {
            get { return "HART Protocol"; }
        }

        /// <summary>
        /// Gets the available networks
        /// </summary>
        public IEnumerable<INetwork> AvailableNetworks
        {
            get { return _availableNetworks; }
        }

        /// <summary>
        /// ImportMany accepts zero exports, so with no plug-in present this becomes an empty
        /// sequence and GetNetworkByName returns null.
        /// </summary>
        [ImportMany(typeof(IHartNetwork))]
        private IEnumerable<IHartNetwork> _availableNetworks;

        /// <summary>
        /// Initializes a new instance of the HartProtocol class.
        /// </summary>
        public HartProtocol()
        {
            DoImports();
        }

        /// <summary>
        /// Gets the network using the network name
        /// </summary>
        /// <param name="networkName">Network Name</param>
        /// <returns>The network if it exist else null</returns>
        public INetwork GetNetworkByName(string networkName)
        {
            // The match is ordinal and case-sensitive, and the first plug-in wins when two report
            // the same name. A plug-in whose NetworkName is null throws here.
            return _availableNetworks.FirstOrDefault(network => network.NetworkName.Equals(networkName));
        }

        /// <summary>
        /// Imports assemblies that implementas IHartNetwork interface.
        /// </summary>
        private void DoImports()
        {
            List<ComposablePartCatalog> catalogs = new List<ComposablePartCatalog>();
            var uri = new Uri(Assembly.GetExecutingAssembly().CodeBase);
            // Only DLLs whose file name contains VELLEDEX and that sit in the same folder as this
            // assembly are scanned for network plug-ins; a plug-in placed anywhere else, or named
            // otherwise, is never found.
            var directoryCatalog = new DirectoryCatalog(Path.GetDirectoryName(uri.LocalPath), "*VELLEDEX*.dll");
            catalogs.Add(directoryCatalog);
           
            AggregateCatalog aggregatedCatalog = new AggregateCatalog(catalogs);
            CompositionContainer container = new CompositionContainer(aggregatedCatalog);
            // ComposeParts fills _availableNetworks through the ImportMany field; if this is not
            // reached, AvailableNetworks and GetNetworkByName see a null collection.
            container.ComposeParts(this);
        }
    }
}
