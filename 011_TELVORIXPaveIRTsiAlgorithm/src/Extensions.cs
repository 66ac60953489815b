/*
 * Provides the mean and standard deviation that the analyser uses on a segment's temperatures, and
 * both return 0 for an empty list.
 */
using System.Collections.Generic;

namespace TELVORIX.PaveIR.TsiAlgorithm
{
    static class Extensions
    {
        public static double StdDev(List<double> values)
        {
            var res = 0.0;
            var count = values.Count;
            if (count > 1)
            {
                var avg = Average(values);
                var sum = 0.0;
                foreach (var d in values)
                {
                    sum += (d - avg) * (d - avg);
                }

                // This divides by the count, which gives the population deviation, and a single
                // value gives 0. For {80, 84} the mean is 82, the squared sum is 8, and the result
                // is sqrt(4) = 2.
                res = System.Math.Sqrt(sum / count);
            }

            return res;
        }

        public static double Average(List<double> values)
        {
            if (values.Count == 0)
            {
                return 0.0;
            }

            var sum = 0.0;
            foreach (var d in values)
            {
                sum += d;
            }

            return sum / values.Count;
        }
    }
}
