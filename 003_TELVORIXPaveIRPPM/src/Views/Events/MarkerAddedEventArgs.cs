/*
 * Event arguments holding a single GeoCoordinate, set in the constructor and read-only from
 * outside the class.
 */
using System;
using System.Device.Location;

namespace TELVORIX.PaveIR.PPM.Views.Events
{
  public class MarkerAddedEventArgs : EventArgs
  {
    public GeoCoordinate Coordinate { get; private set; }

    public MarkerAddedEventArgs(GeoCoordinate coordinate)
    {
      Coordinate = coordinate;
    }
  }
}
