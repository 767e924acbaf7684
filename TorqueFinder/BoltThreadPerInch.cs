/*
 * Thread-per-inch record whose CompareTo orders by the integer value of its description.
 */
using System;

namespace TorqueFinder
{
    public class BoltThreadPerInch
    {
        public BoltThreadPerInch()
        {
        }

        public int BoltThreadPerInchId { get; set; }
        public int EngineeringChangeId { get; set; }
        public string BoltThreadPerInchDescription { get; set; }

        /// <summary>
        /// The descriptions must be whole numbers, or int.Parse throws FormatException. A null
        /// other compares as equal.
        /// </summary>
        public int CompareTo(BoltThreadPerInch other)
        {
            if (other != null)
            {
                return int.Parse(this.BoltThreadPerInchDescription).CompareTo(int.Parse(other.BoltThreadPerInchDescription));
            }
            return 0;
        }
    }
}
