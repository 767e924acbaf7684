/*
 * Plain record pairing a measurement unit id with its description and change id.
 */
namespace TorqueFinder
{
    public class MeasurementUnit
    {
        public MeasurementUnit()
        {
        }

        public int MeasurementUnitId { get; set; }
        public int EngineeringChangeId { get; set; }
        public string MeasurementUnitDescription { get; set; }
    }
}
