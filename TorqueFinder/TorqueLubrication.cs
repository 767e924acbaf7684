/*
 * Plain record for a lubrication option: id, description, change id and an integer active flag.
 */
namespace TorqueFinder
{
    public class TorqueLubrication
    {
        public TorqueLubrication()
        {
        }

        public int LubricationId { get; set; }
        public string LubricationDescription { get; set; }
        public int EngineeringChangeId { get; set; }
        public int IsActive { get; set; }

    }
}
