namespace AlsaVel.Network
{
    /// <summary>
    /// A port of a network; two ports are equal when their names are.
    /// </summary>
    public class Port
    {
        public string PortName { get; private set; }

        public Port(string portName)
        {
            PortName = portName;
        }

        public override bool Equals(object obj)
        {
            var other = obj as Port;
            return other != null && PortName == other.PortName;
        }

        public override int GetHashCode()
        {
            return PortName == null ? 0 : PortName.GetHashCode();
        }

        public override string ToString()
        {
            return PortName;
        }
    }
}
