/*
 * Holds a firmware image's description, version and build date together with its data chunks in a
 * list, either set through the full constructor or left unset by the parameterless one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EasyDrive.Gen2Service.Reprogramming
{
    public class FirmwareImage
    {
        public List<FirmwareImageDataChunk> ImageChunks;

        public string Description { get; set; }

        public string Version { get; set; }

        public DateTime BuildDate { get; set; }
        
        public FirmwareImage(string description, string version, DateTime buildDate, IEnumerable<FirmwareImageDataChunk> imageData)
        {
            Description = description;
            Version = version;
            BuildDate = buildDate;

            // ToList copies the sequence, so later changes to imageData do not reach ImageChunks.
            ImageChunks = imageData.ToList();
        }

        /// <summary>
        /// ImageChunks stays null here until assigned.
        /// </summary>
        public FirmwareImage()
        {
        }
    }
}
