using System.Drawing;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.SDK.Rendering
{
    /// <summary>
    /// Renders a project profile to a given image
    /// </summary>
    public interface IProjectRenderer {
        /// <summary>
        /// Render image
        /// </summary>
        /// <param name="image">Destination bitmap</param>
        void RenderProfile(Bitmap image);
        /// <summary>
        /// Render image
        /// </summary>
        /// <param name="image">Destination bitmap</param>
        /// <param name="options">Optional rendering options</param>
        void RenderProfile(Bitmap image, ProfileRenderingOptions options);
        /// <summary>
        /// Render image
        /// </summary>
        /// <param name="image">Destination bitmap</param>
        /// <param name="meta">Project metadata</param>
        void RenderProfile(Bitmap image, ProjectMetaInformation meta);
        /// <summary>
        /// Render image
        /// </summary>
        /// <param name="image">Destination bitmap</param>
        /// <param name="meta">Project metadata</param>
        /// <param name="options">Optional rendering options</param>
        void RenderProfile(Bitmap image, ProjectMetaInformation meta, ProfileRenderingOptions options);

        /// <summary>
        /// Render temperature or thickness (PaveIR v4) color scheme
        /// </summary>
        /// <param name="image">Destination bitmap</param>
        /// <param name="showTemperatures">Or thickness</param>
        void RenderColorScheme(Bitmap image, bool showTemperatures);

        /// <summary>
        /// Render map
        /// </summary>
        /// <param name="image">Destination bitmap</param>
        void RenderMap(Bitmap image);

        /// <summary>
        /// Render map
        /// </summary>
        /// <param name="image">Destination bitmap</param>
        /// <param name="bounds">Map positions</param>
        void RenderMap(Bitmap image, GeoFence bounds);
    }
}
