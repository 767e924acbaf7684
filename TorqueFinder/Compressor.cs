/*
 * Compressor holds one compressor model row, including its image bytes and a line sort position.
 */
namespace TorqueFinder
{
    public class Compressor
    {
        public Compressor()
        {
        }

        /// <summary>
        /// Copies all six properties. The image array is shared by reference, so changing its bytes
        /// through either object affects both.
        /// </summary>
        public Compressor(Compressor copy)
        {
            this.CompressorModelId = copy.CompressorModelId;
            this.CompressorModelDescription = copy.CompressorModelDescription;
            this.EngineeringChangeId = copy.EngineeringChangeId;
            this.CompressorModelImage = copy.CompressorModelImage;
            this.IsActive = copy.IsActive;
            this.LineSortPosition = copy.LineSortPosition;
        }
        
        public int CompressorModelId { get; set; }
        public int EngineeringChangeId { get; set; }
        public string CompressorModelDescription { get; set; }
        public byte [] CompressorModelImage { get; set; }
        public int IsActive { get; set; }
        public int LineSortPosition { get; set; }

    }
}
