/*
 * Holds settable flags and a data source choice for drawing a profile.
 */
namespace TELVORIX.PaveIR.PPM.SDK.Rendering
{
    public class ProfileRenderingOptions
    {
        /// <summary>
        /// Builds a new instance on each get, so changing one never alters later defaults. It
        /// selects the temperature source, hides stations and switches every other flag on.
        /// </summary>
        public static ProfileRenderingOptions Default
        {
            get
            {
                return new ProfileRenderingOptions()
                {
                    DataSource = ProfileRenderDataSource.Temperature,
                    IsAreaNumbersVisible = true,
                    IsIgnoredAreasVisible = true,
                    IsMarkedAreasVisble = true,
                    IsProfileInterpolated = true,
                    IsStationsVisible = false,
                };
            }
        }

        public ProfileRenderDataSource DataSource { get; set; }

        public bool IsProfileInterpolated { get; set; }

        public bool IsIgnoredAreasVisible { get; set; }

        public bool IsMarkedAreasVisble { get; set; }

        public bool IsStationsVisible { get; set; }

        public bool IsAreaNumbersVisible { get; set; }
    }
}
