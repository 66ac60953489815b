using System;
using System.Drawing;
using System.Device.Location;

namespace TELVORIX.PaveIR.PPM.ReportBuilders
{
  /// <summary>
  /// A marker on the report. X of RelativePosition is the relative distance and Y the relative
  /// sensor position. DistributedPosition is the spread-out X used for layout.
  /// </summary>
  class AnnotationBubble
  {
    public enum BubbleType
    {
      GroundTemperature,
      MinTemperature,
      MaxTemperature,
      PaverStop,
      Segregation,
      MarkedArea
    }

    private readonly BubbleType _type;
    private readonly GeoCoordinate _location;
    /// <summary>
    /// Only paver stop bubbles set a duration. Value stays 0 for them and for comment bubbles.
    /// </summary>
    private TimeSpan _duration;
    private readonly double _value;
    private PointF _relativePosition;
    private readonly string _text;
    private readonly float _height;

    public float DistributedPosition { get; set; }

    public BubbleType Type { get { return _type; } }
    public GeoCoordinate Location { get { return _location; } }

    public TimeSpan Duration { get { return _duration; } }
    public double Value { get { return _value; } }
    public PointF RelativePosition { get { return _relativePosition; } }

    public string Text { get { return _text; } }

    public float Height { get { return _height; } }

    /// <summary>
    /// Creates an annotation bubble for a paver stop.
    /// </summary>
    /// <param name="position">The relative position on the profile. x: dist, y: sensor.</param>
    /// <param name="location">The geographic position of the gps sample.</param>
    /// <param name="duration">The duriation of the paver stop.</param>
    /// <param name="height">The height of in display units.</param>
    public AnnotationBubble(PointF position, GeoCoordinate location, TimeSpan duration, float height)
    {
      _type = BubbleType.PaverStop;
      _relativePosition = position;
      _location = location;
      _duration = duration;
      _height = height;
    }

    /// <summary>
    /// Creates a new annotation bubble for a temperature value.
    /// </summary>
    /// <param name="type">The kind of temperature the bubble represents. Ground temp, max temp or min temp.</param>
    /// <param name="position">The relative position on the profile. x: dist, y: sensor.</param>
    /// <param name="location">The geographic position of the gps sample.</param>
    /// <param name="value">The temperature value.</param>
    /// <param name="height">The height of in display units.</param>
    public AnnotationBubble(BubbleType type, PointF position, GeoCoordinate location, double value, float height)
    {
      _type = type;
      _relativePosition = position;
      _location = location;
      _value = value;
      _height = height;
    }

    /// <summary>
    /// Creates a bubble for a marker comment. It has no location, so Location stays null.
    /// </summary>
    public AnnotationBubble(PointF position, string comment, float textHeight)
    {
      _type = BubbleType.MarkedArea;
      _relativePosition = position;
      _text = comment;
      _height = textHeight;
    }
  }
}
