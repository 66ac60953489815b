using System;
using System.Drawing;

namespace TELVORIX.PaveIR.PPM.SDK.Data
{
    /// <summary>
    /// Provides mapping between a value domain (e.g. temperature) and a color domain, based on the
    /// selected color scheme, selected boundaries, and the requested number of colors steps.
    /// </summary>
    public class ColorMapping
    {
        /// <summary>
        /// ARGB values are cached once per instance so the int-returning lookups avoid converting
        /// Color on every call.
        /// </summary>
        readonly int COLOR_BLACK = Color.Black.ToArgb();
        readonly int COLOR_WHITE = Color.White.ToArgb();

        /// <summary>
        /// Instiantes a color mapping within the provided boundaries. Values below the MinValue are mapped
        /// to the scheme's color below min, values above the MaxValue are capped to White.
        /// </summary>
        public ColorMapping(ColorScheme colorScheme, double minValue, double maxValue, int colorCount= 100)
        {
            // Set before the range check, so an inverted range still reports its bounds and its
            // below-min color.
            MinValue = minValue;
            MaxValue = maxValue;
            colorBelowMin = colorScheme.ColorBelowMin;
            colorValueBelowMin = colorBelowMin.ToArgb();

            // With min above max the tables are never built and ColorCount stays 0. Any later
            // lookup that reaches a table will throw, because the arrays are null.
            if(minValue > maxValue)
            {
                return;
            }
            valueRange = maxValue - minValue;

            ColorCount = colorCount;

            // There is one extra slot, so both ends of the range have an entry: index 0 is
            // MinValue and index ColorCount is MaxValue.
            colorMap = new Color[ColorCount + 1];
            colorMapARGB = new int[ColorCount + 1];

            // create pre-calculated gray scale colors
            colorMapARGBGrayScale = new int[ColorCount + 1];


            // create colors in 0.1% steps
            for (Int16 i = 0; i < ColorCount + 1; i++)
            {
                // Maps each step onto a 0 to 1000 scale in tenths of a percent. For example, with
                // ColorCount 100, step 37 gives 370. The multiplication is done as int before the
                // cast to Int16, and the loop counter itself is Int16.
                Int16 value = (Int16)((i * 1000) / ColorCount);

                // we know the number of color steps and their separations, we can calculate through iteration
                for (int j = 0; j < colorScheme.ColorNodes.Length - 1; j++)
                {
                    var first = colorScheme.ColorNodes[j];
                    var second = colorScheme.ColorNodes[j + 1];

                    var firstCol = first.Item2;
                    var secondCol = second.Item2;

                    var firstVal = first.Item1 * 10; // we're using 0.1% steps
                    var secondVal = second.Item1 * 10; // we're using 0.1% steps

                    double colDistributionBase = secondVal - firstVal;
                    // The first interval whose range contains the step wins, so a value on a
                    // shared node takes the lower interval's end color. Zero-width intervals are
                    // skipped to avoid dividing by zero; a step covered by no interval stays as
                    // the default color 0.
                    if (value >= firstVal && value <= secondVal && colDistributionBase != 0)
                    {
                        // if we get here, this is the color interval for this step

                        int percent = (int)((value - firstVal) * 100 / colDistributionBase);
                        Color result = interpolateColor(firstCol, secondCol, percent);

                        colorMap[i] = result;
                        colorMapARGB[i] = result.ToArgb();

                        // calculate greyscale
                        int gray = (int)((result.R * 0.3) + (result.G * 0.59) + (result.B * 0.11));
                        colorMapARGBGrayScale[i] = Color.FromArgb(gray, gray, gray).ToArgb();

                        break;
                    }
                }
            }
        }


        private readonly Color[] colorMap;
        private readonly int[] colorMapARGB;
        private readonly int[] colorMapARGBGrayScale;

        private readonly Color colorBelowMin;

        private readonly int colorValueBelowMin;


        /// <summary>
        /// Provides access to the actual number of colors generated
        /// </summary>
        public int ColorCount
        {
            get;
        }

        /// <summary>
        /// Provides access to the biggest value assigned to a color
        /// </summary>
        public double MaxValue
        {
            get;
        }

        /// <summary>
        /// Provides access to the smallest value assigned to a color
        /// </summary>
        public double MinValue
        {
            get;
        }

        /// <summary>
        /// Direct color access by index. Useful e.g. when iterating everything line wise
        /// </summary>
        /// <returns></returns>
        public Color GetColorByIndex(int index)
        {
            // Negative indices and indices past the end are mapped to black and white instead of
            // throwing.
            if (index < 0)
            {
                //colors leading to Black (used for illustrating unknown values)
                return Color.Black;
            }
            if (colorMap.Length <= index)
            {
                //colors Above White  
                return Color.White;
            }

            return colorMap[index];
        }

        private readonly double valueRange;

        /// <summary>
        /// Provides the color for a given temperature value
        /// </summary>
        /// <param name="temp"></param>
        /// <param name="grayScale"></param>
        /// <returns></returns>
        public Color GetColorForValue(double temp, bool grayScale = false)
        {
            if(double.IsNaN(temp))
            {
                // colors leading to Black (used for illustrating unknown values)
                return Color.Black;
            }

            // Values at or below -100 are treated as missing readings and shown black, even when
            // MinValue is lower than that.
            if (temp <= -100)
            {
                //colors leading to Black (used for illustrating unknown values)
                return Color.Black;

            }
            if (temp < MinValue)
            {
                // colors below MinValue
                return colorBelowMin;
            }
            else if (temp > MaxValue)
            {
                // colors Above MaxValue  
                return Color.White;

            }
            // calculate color index
            int val = valueRange == 0 ? 0 : (int)((temp - MinValue) / valueRange * (colorMap.Length - 1));

            Color c = colorMap[val];

            if (grayScale)
            {
                int gray = (int)((c.R * 0.3) + (c.G * 0.59) + (c.B * 0.11));             
               return Color.FromArgb(gray, gray, gray);
            }

            return c;
        }

        /// <summary>
        /// Same mapping as GetColorForValue, but it returns ARGB ints and uses the grayscale table
        /// built in the constructor.
        /// </summary>
        public int GetColorValueForValue(double temp, bool grayScale = false)
        {
            if (double.IsNaN(temp))
            {
                // colors leading to Black (used for illustrating unknown values)
                return COLOR_BLACK;
            }

            if (temp <= -100)
            {
                //colors leading to Black (used for illustrating unknown values)
                return COLOR_BLACK;

            }
            if (temp < MinValue)
            {
                // colors below MinValue
                return colorValueBelowMin;
            }
            else if (temp > MaxValue)
            {
                // colors Above MaxValue  
                return COLOR_WHITE;

            }
            // calculate color index
            int val = valueRange == 0 ? 0 : (int)((temp - MinValue) / valueRange * (colorMap.Length - 1));          

            // if we need grayscale, return pre-calculated values
            if(grayScale)
            {
                return colorMapARGBGrayScale[val];
            }

            return colorMapARGB[val];

        }

        /// <summary>
        ///  Mix two colors based on a requested ratio (try not to use too often)
        /// </summary>
        private Color interpolateColor(Color first, Color second, int percent)
        {
            // Integer blend of the two colors, where percent 0 gives the first color and 100 gives
            // the second. For example, R values 0 and 200 at percent 85 give 170.
            int resultR = ((first.R * (100 - percent)) + (second.R * percent)) / 100;
            int resultG = ((first.G * (100 - percent)) + (second.G * percent)) / 100;
            int resultB = ((first.B * (100 - percent)) + (second.B * percent)) / 100;

            return Color.FromArgb(resultR, resultG, resultB);
        }
    }
}
