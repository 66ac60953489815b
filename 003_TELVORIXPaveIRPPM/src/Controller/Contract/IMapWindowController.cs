/*
 * Renders the map to a bitmap of the given pixel size, optionally limited to a geofence's bounds.
 */
using GMap.NET;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.Controller.Contract
{
	internal interface IMapWindowController
	{
		System.Drawing.Bitmap GetMapImage(int width, int height);
		System.Drawing.Bitmap GetMapImage(int width, int height, GeoFence bounds);
	}
}
