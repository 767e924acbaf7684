/*
 * Plain record tying a described bolt use to its bolt group, with a change id and an integer
 * active flag.
 */
namespace TorqueFinder
{
    public class BoltApplication
    {
        public BoltApplication()
        {
        }

        public int BoltUseId { get; set; }
        public int EngineeringChangeId { get; set; }
        public int BoltGroupId { get; set; }
        public string BoltUseDescription { get; set; }
        public int IsActive { get; set; }
    }
}
