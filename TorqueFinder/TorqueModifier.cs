/*
 * Plain record of a torque modifier's id, description and integer active flag, without a change
 * id.
 */
namespace TorqueFinder
{
    public class TorqueModifier
    {
        public TorqueModifier()
        {
        }

        public int TorqueModifierId { get; set; }
        public string TorqueModifierDescription { get; set; }
        public int IsActive { get; set; }
    }
}
