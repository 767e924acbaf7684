/*
 * Plain record for a bolt type: its id, change id, grade value, description and image text, plus
 * an integer active flag.
 */
namespace TorqueFinder
{
    public class BoltType
    {
        public BoltType()
        {
        }

        public int BoltTypeId { get; set; }
        public int EngineeringChangeId { get; set; }
        public string BoltTypeGradeValue { get; set; }
        public string BoltTypeDescription { get; set; }
        public string BoltTypeImage { get; set; }
        public int IsActive { get; set; }
    }
}
