using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace TELVORIX.PaveIR.PPM.SDK.Data
{
    /// <summary>
    /// Represents a color scheme through a series of color values. Within the scheme's temperature range,
    /// color interpolation is being used (e.g. white at 0 degree, black at -100, blue at -50, so
    /// no color steps but "washed out" colors.
    /// 
    /// Provides a static access to a range of predefined color schemes
    /// </summary>
    public class ColorScheme
    {
        /// <summary>
        /// Created lazily on first access and then shared; the lazy check has no locking.
        /// </summary>
        private static ColorScheme schemeIron;
        private static ColorScheme schemeRainbow;
        private string name;
        public string Name
        {
            get { return name; }
        }


        /// <summary>
        /// Positions are in percent of the value range and are expected to be in ascending order;
        /// ColorMapping scans them in sequence.
        /// </summary>
        private readonly List<Tuple<short, Color>> colorNodes = new List<Tuple<short, Color>>();
        public Tuple<short, Color>[] ColorNodes
        {
            // Returns a new array on every call, so callers cannot change the scheme's node list.
            get { return colorNodes.ToArray(); }
        }

        private Color colorBelowMin = Color.Black;
        public Color ColorBelowMin
        {
            get { return colorBelowMin; }
        }

        private ColorScheme()
        {

        }


        /// <summary>
        /// Provides access to the (predefined) iron color scheme
        /// </summary>
        public static ColorScheme Iron
        {
            get
            {
                if (schemeIron == null)
                {
                    schemeIron = new ColorScheme();
                    schemeIron.name = "Iron";

                    // create basic nodes of all colors (ie iron color scheme with 100 color nodes would be allocated  
                    // (0, black), (5, violet), (20, red), (40, orange), (60, yellow), (80, lightyellow), (100, white))                   
                    schemeIron.colorNodes.Add(new Tuple<short, Color>(0, Color.Black));
                    schemeIron.colorNodes.Add(new Tuple<short, Color>(5, Color.FromArgb(122, 0, 168)));
                    schemeIron.colorNodes.Add(new Tuple<short, Color>(20, Color.FromArgb(244, 91, 53)));
                    schemeIron.colorNodes.Add(new Tuple<short, Color>(40, Color.FromArgb(255, 150, 0)));
                    schemeIron.colorNodes.Add(new Tuple<short, Color>(60, Color.FromArgb(255, 192, 0)));
                    schemeIron.colorNodes.Add(new Tuple<short, Color>(80, Color.FromArgb(255, 228, 50)));
                    schemeIron.colorNodes.Add(new Tuple<short, Color>(100, Color.White));
                }

                return schemeIron;
            }
        }

        /// <summary>
        /// provides access to the (predefined) rainbow color scheme
        /// </summary>
        public static ColorScheme Rainbow
        {
            get
            {
                if (schemeRainbow == null)
                {
                    schemeRainbow = new ColorScheme();
                    schemeRainbow.name = "Rainbow";

                    // create basic nodes of all colors (ie rainbow color scheme with 100 color nodes would be allocated  
                    // (0, blue), (20, turquoise), (40, green), (60, yellowish), (80, red), (100, magenta))                   
                    schemeRainbow.colorNodes.Add(new Tuple<short, Color>(0, Color.Blue));
                    schemeRainbow.colorNodes.Add(new Tuple<short, Color>(20, Color.Turquoise));
                    schemeRainbow.colorNodes.Add(new Tuple<short, Color>(40, Color.FromArgb(0, 255, 0)));
                    schemeRainbow.colorNodes.Add(new Tuple<short, Color>(60, Color.Yellow));
                    schemeRainbow.colorNodes.Add(new Tuple<short, Color>(80, Color.Red));
                    schemeRainbow.colorNodes.Add(new Tuple<short, Color>(100, Color.FromArgb(255, 0, 255)));
                }

                return schemeRainbow;
            }
        }

        /// <summary>
        /// Compares names exactly, with case mattering, and throws ArgumentException for any other
        /// name, including null.
        /// </summary>
        public static ColorScheme Parse(string name)
        {
            if (name == Iron.Name)
            {
                return Iron;
            }
            else if (name == Rainbow.Name)
            {
                return Rainbow;
            }
            else
            {
                throw new ArgumentException("'" + name + "' is not a valid ColorScheme");
            }
        }

        /// <summary>
        /// Creates a dynamic colmap that goes red -> orange -> green -> light green -> blue depending on whether inside of boundaries.
        /// Optionally creates a full color map with distinguished values for detection threshold,
        /// specification threshold, and thickness specification range
        /// </summary>
        /// <param name="minValid"></param>
        /// <param name="maxValid"></param>
        /// <returns></returns>
        public static ColorScheme CreateThicknessScheme(double minValid, double maxValid, bool colorMap=false)
        {
            // A maximum of zero or less is replaced by 1 so the position calculation below does
            // not divide by zero.
            if(maxValid <=0)
            {
                maxValid = 1; // cap div/0
            }

            // color below 0% is just highlighting and red, as negative values should not be present
            var result = new ColorScheme
            {
                name = "Thickness",
                colorNodes = { new Tuple<short, Color>(-1, Color.Red) },
                colorBelowMin = Color.Red
            };

            // calculate position of valid min/max
            Int16 minPos = (Int16)((100.0 * minValid) / maxValid);
            // The light-green node sits halfway between the minimum position and 100. For example,
            // minValid 2 and maxValid 10 give minPos 20 and a middle of 60.
            Int16 greenMiddlePos = (Int16)((minPos / 2) + 50);
            // In full color-map mode the node positions are fixed at 33 and 66, whatever the
            // limits are.
            if(colorMap)
            {
                minPos = 33;
                greenMiddlePos = 66;
            }

            // no masuring taking place
            result.colorNodes.Add(new Tuple<short, Color>(minPos, Color.Orange));

            // below spec
            result.colorNodes.Add(new Tuple<short, Color>(minPos, Color.Green));

            // Two nodes share minPos, making a zero-width interval that ColorMapping skips. As a
            // result the color jumps from orange straight to green at minPos instead of blending.
            result.colorNodes.Add(new Tuple<short, Color>(greenMiddlePos, Color.LightGreen));

            // within spec
            result.colorNodes.Add(new Tuple<short, Color>(100, Color.Blue));

            return result;
        }

    }
}
