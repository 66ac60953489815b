/*
 * Draws project output into bitmaps the caller supplies: temperature profiles, color scheme
 * legends and map images. Profile and color scheme renders build a color mapping from the
 * manager's application settings and pass the drawing to GraphicUtils. Map renders ask the map
 * window controller for an image and copy it onto the bitmap. Overloads without metadata or
 * options use the current project's metadata and the default options.
 */
using System.Drawing;
using TELVORIX.PaveIR.PPM.Controller.Contract;
using TELVORIX.PaveIR.PPM.Model;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Rendering;

namespace TELVORIX.PaveIR.PPM.Views
{
  /// <summary>
  /// Wrapper around our GraphicUtils
  /// </summary>
  class ProjectRendererImpl : IProjectRenderer
  {
    private readonly IMapWindowController _mapWindowController;
    private readonly IProjectManager _manager;

    public ProjectRendererImpl(IProjectManager manager, IMapWindowController mapWindowController)
    {
      _manager = manager;
      _mapWindowController = mapWindowController;
    }

    public void RenderProfile(Bitmap image)
    {
      RenderProfile(image, ProfileRenderingOptions.Default);
    }

    public void RenderProfile(Bitmap image, ProfileRenderingOptions options)
    {
      RenderProfile(image, _manager.CurrentProject.MetaInformation, options);
    }

    public void RenderProfile(Bitmap image, ProjectMetaInformation meta)
    {
      RenderProfile(image, meta, ProfileRenderingOptions.Default);
    }

    public void RenderProfile(Bitmap image, ProjectMetaInformation meta, ProfileRenderingOptions options)
    {
      var appSettings = _manager.ApplicationSettings;
      // Settings are read on every call, so a change to the color scheme or temperature range
      // shows up in the next render without rebuilding this object.
      var mapping = new ColorMapping(appSettings.ColorScheme,
        appSettings.ProfileMinTemperature,
        appSettings.ProfileMaxTemperature, 100);

      GraphicUtils.RenderProfile(image, mapping, meta, _manager.CurrentProject, options);
    }

    public void RenderColorScheme(Bitmap image, bool showTemperatures)
    {
      var appSettings = _manager.ApplicationSettings;
      var mapping = new ColorMapping(appSettings.ColorScheme,
        appSettings.ProfileMinTemperature,
        appSettings.ProfileMaxTemperature, 100);

      GraphicUtils.RenderColorMap(image, mapping, Units.getInstance(), showTemperatures);
    }

    public void RenderMap(Bitmap image)
    {
      RenderMap(image, bounds: null /*nothing*/);
    }

    public void RenderMap(Bitmap image, GeoFence bounds)
    {
      var g = Graphics.FromImage(image);
      // The map is requested at the bitmap's own width and height, so drawing it at the origin
      // fills the bitmap.
      var map = _mapWindowController.GetMapImage(image.Width, image.Height, bounds);
      g.DrawImage(map, new Point());
    }
  }
}
