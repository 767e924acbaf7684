/*
 * Plain record pairing a bolt group id with its description and change id.
 */
namespace TorqueFinder
{
    public class BoltGroup
    {
        public BoltGroup()
        {
        }
        public int BoltGroupId { get; set; }
        public string BoltGroupDescription { get; set; }
        public int EngineeringChangeId { get; set; }
    }
}
