/*
 * Holds one parsed image line: target address, declared byte count and data.
 */
namespace EasyDrive.Gen2Service.Reprogramming
{
    public class FirmwareImageDataChunk
    {
        public uint Address { get; set; }
        public byte Length { get; set; }
        /// <summary>
        /// Always Length bytes long; missing hex digits leave zero bytes.
        /// </summary>
        public byte[] Data { get; set; }
    }
}
