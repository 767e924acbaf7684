/*
 * BoltSize orders size records by turning their description text into a number with
 * doubleFromFraction and comparing those numbers.
 */
using System;

namespace TorqueFinder
{
    public class BoltSize : IComparable<BoltSize>
    {
        public BoltSize()
        {
        }

        public int BoltSizeId { get; set; }
        public int EngineeringChangeId { get; set; }
        public string BoltSizeDescription { get; set; }

        public int CompareTo(BoltSize other)
        {
            if (other != null)
            {
                return BoltSize.doubleFromFraction(this.BoltSizeDescription).CompareTo(BoltSize.doubleFromFraction(other.BoltSizeDescription));
            }
            return 0;
        }

        /// <summary>
        /// "1-1/2" splits on the hyphen into "1" and "1/2", giving 1 + 0.5 = 1.5, and "3/4" gives
        /// 0.75. Any text with "#" or a quote mark returns -1, so it sorts ahead of every parsed
        /// size. Text that isn't numeric makes Int32.Parse throw FormatException.
        /// </summary>
        public static double doubleFromFraction(string fract) 
        {
            if (fract.Contains("#") || fract.Contains("\"") )
            {
                return -1.0;
            }

            string[] mixed = fract.Split(new char[] { '-' });
            int pos = 0;
            double final = 0;
            // Text with no slash, such as "1" or "12", counts as a whole number; other text with no
            // hyphen is read as a bare fraction.
            if (mixed.Length > 1 || !fract.Contains("/")) { 
                final += Int32.Parse(mixed[pos++]);
            }

            if (fract.Contains("/")) {
                string[] fracture = mixed[pos].Split(new char[] { '/' });
                // A part with more than one slash, such as "1/2/3", fails this check and adds
                // nothing.
                if (fracture.Length == 2)
                {
                    int num = Int32.Parse(fracture[0]);
                    int denom = Int32.Parse(fracture[1]);

                    final += ((double)num) / ((double)denom);
                }
            }
            return final;
        }
    }
}
