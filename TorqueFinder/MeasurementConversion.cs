/*
 * Holds one unit-conversion record pairing an integer US value with a double metric value; the
 * lowercase usValue and metricValue properties read and write the same backing values.
 */
namespace TorqueFinder
{
    public class MeasurementConversion
    {
        public int MeasurementConversionId { get; set; }
        public int EngineeringChangeId { get; set; }
        public int MeasurementUnitId { get; set; }
        public int MeasurementUSValue { get; set; }
        public int usValue { get { return MeasurementUSValue; } set { MeasurementUSValue = value; } }
        public double MeasurementConversionValue { get; set; }
        public double metricValue { get { return MeasurementConversionValue; } set { MeasurementConversionValue = value; } }
        public int isActive { get; set; }
    }
}
