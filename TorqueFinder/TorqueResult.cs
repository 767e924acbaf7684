/*
 * One torque result row, keyed by compressor model, bolt use, bolt, lubrication, note, unit and
 * modifier ids.
 */
namespace TorqueFinder
{
    public class TorqueResult
    {
        public TorqueResult()
        {
        }

        public int TorqueResultId { get; set; }
        public int EngineeringChangeId { get; set; }
        public int CompressorModelId { get; set; }
        public int BoltUseId { get; set; }
        public int BoltId { get; set; }
        public int LubricationId { get; set; }
        public int NoteId { get; set; }
        public int MeasurementUnitId { get; set; }
        /// <summary>
        /// The result is held twice, as an integer TorqueResultValue beside a double
        /// TorqueResultMetricValue.
        /// </summary>
        public int TorqueResultValue { get; set; }
        public double TorqueResultMetricValue { get; set; }
        public int TorqueModifierId { get; set; }
        public int IsActive { get; set; }

    }
}
