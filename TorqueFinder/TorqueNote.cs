/*
 * Plain record for one note: id, change id, description text and an integer active flag.
 */
namespace TorqueFinder
{
    public class TorqueNote
    {
        public TorqueNote()
        {
        }
            
        public int NoteId { get; set; }
        public int EngineeringChangeId { get; set; }
        public string NoteDescription { get; set; }
        public int IsActive { get; set; }

    }
}
