/*
 * Bolt holds one bolt record's ids. It orders bolts by looking up their size and thread-per-inch
 * rows through TorqueData.Database.
 */
using System;

namespace TorqueFinder
{
    public class Bolt
    {
        public Bolt()
        {
        }
            
        public int BoltId { get; set; }
        public int EngineeringChangeId { get; set; }
        public int BoltTypeId { get; set; }
        public int BoltSizeId { get; set; }
        public int BoltThreadPerInchId { get; set; }
        public int IsActive { get; set; }

        /// <summary>
        /// Sorts by size first, and by threads per inch only when the sizes tie. A null other
        /// counts as equal and returns 0.
        /// </summary>
        public int CompareTo(Bolt other)
        {
            int order = 0;

            if (other != null)
            {
                order = TorqueData.Database.GetBoltSizeById(this.BoltSizeId).CompareTo(TorqueData.Database.GetBoltSizeById(other.BoltSizeId));
                if(order == 0)
                {
                    order = TorqueData.Database.GetBoltTpiById(this.BoltThreadPerInchId).CompareTo(TorqueData.Database.GetBoltTpiById(other.BoltThreadPerInchId));
                }
            }

            return order;
        }
    }
}
