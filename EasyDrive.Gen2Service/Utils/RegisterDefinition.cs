/*
 * Pairs a register index with a decimal scale factor. Both are set once by the constructor without
 * checks, so a zero or negative factor is accepted.
 */
namespace EasyDrive.Gen2Service.Utils
{
    public class RegisterDefinition
    {
        public ushort RegisterIndex { get; private set; }
        public decimal RegisterToRealWorldScaleFactor { get; private set; }

        public RegisterDefinition(ushort registerIndex, decimal registerToRealWorldScaleFactor)
        {
            RegisterIndex = registerIndex;
            RegisterToRealWorldScaleFactor = registerToRealWorldScaleFactor;
        }
    }
}
