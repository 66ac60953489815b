/*
 * Builds the report data for the displayed distance range of a project. It filters the provider's
 * profile rows, paver stops, weather samples and commented markers with meta.IsInRange, and folds
 * them into one SegmentData with temperature extremes, averages, start and end points and
 * annotation bubbles. Profile rows pass row by row through a list of characteristic extractors,
 * and their results are read only after every row has been fed. Bubble positions are relative: x
 * is the distance offset divided by meta.TotalDistance, and y is a sensor fraction. A static
 * helper computes the ground, min, average and max values for a single row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using TELVORIX.PaveIR.PPM.ReportBuilders.CharacteristicExtractors;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.ReportBuilders
{
  class SegmentDataExtractor
  {
    private readonly IProjectDataProvider _dataProvider;

    public SegmentDataExtractor(IProjectDataProvider dataProvider)
    {
      _dataProvider = dataProvider;
    }

    /// <summary>
    /// Extracts the data of a segment up to a specified distance.
    /// </summary>
    /// <param name="meta">The meta data of the project with information about the displayed range.</param>
    /// <param name="defaultBubbleHeight">The height of an annotation bubble in display units.</param>
    /// <param name="measurer">An object which can be used to get the height of the text for the annotation bubble.</param>
    /// <returns>The extracted segment data.</returns>
    public SegmentData ExtractDataToDistance(ProjectMetaInformation meta, float defaultBubbleHeight, StringHeightMeasurer measurer)
    {
      var data = new SegmentData();

      var geoExtractor = new GeoFenceExtractor();
      var maxTempExtractor = new MaxTemperatureExtractor();
      var minTempExtractor = new MinTemperatureExtractor();
      var avgTempExtractor = new AverageTemperatureExtractor();
      var groundTempExtractor = new GroundTemperatureExtractor();

      var characteristicsExtractors = new List<IProfileCharacteristicExtractor>
      {
        geoExtractor,
        maxTempExtractor,
        minTempExtractor,
        avgTempExtractor,
        groundTempExtractor
      };

      // The query is lazy, so ToList, Any, First and Last below each rerun the IsInRange filter
      // over ProfileRows.
      var displayedProfileRows = _dataProvider.ProfileRows.Where(r => meta.IsInRange(r.Distance));
      // Every displayed row goes to every extractor in list order, so each extractor has seen the
      // whole range before its result is read below.
      displayedProfileRows.ToList().ForEach(r => characteristicsExtractors.ForEach(e => e.ExtractCharacteristic(r, meta)));

      // With no displayed rows, the start and end coordinates stay null and the times stay
      // default(DateTime).
      if (displayedProfileRows.Any())
      {
        data.StartCoordinate = displayedProfileRows.First().Location;
        data.StartTime = displayedProfileRows.First().TimeStamp;
        data.EndCoordinate = displayedProfileRows.Last().Location;
        data.EndTime = displayedProfileRows.Last().TimeStamp;
      }

      data.AvgTemp = avgTempExtractor.ExtractedValue;
      data.GeoBounds = geoExtractor.IsValid ? geoExtractor.GetGeoFence() : null;

      // An ExtractedValue still at double.MinValue counts as no maximum. MaxTemp then keeps its
      // constructor default and MaxTempBubble stays null, which AddBubbleSorted skips.
      if (maxTempExtractor.ExtractedValue > double.MinValue)
      {
        data.MaxTemp = maxTempExtractor.ExtractedValue;
        data.MaxTempBubble = new AnnotationBubble(
          AnnotationBubble.BubbleType.MaxTemperature,
          maxTempExtractor.RelativePosition,
          maxTempExtractor.Location,
          maxTempExtractor.ExtractedValue,
          defaultBubbleHeight);
      }

      // The min and ground values are copied without a check, so their bubbles exist even when no
      // row matched.
      data.MinTemp = minTempExtractor.ExtractedValue;
      data.MinTempBubble = new AnnotationBubble(
        AnnotationBubble.BubbleType.MinTemperature,
        minTempExtractor.RelativePosition,
        minTempExtractor.Location,
        minTempExtractor.ExtractedValue,
        defaultBubbleHeight);

      data.GroundTemp = groundTempExtractor.ExtractedValue;
      data.GroundTempBubble = new AnnotationBubble(
        AnnotationBubble.BubbleType.GroundTemperature,
        groundTempExtractor.RelativePosition,
        groundTempExtractor.Location,
        groundTempExtractor.ExtractedValue,
        defaultBubbleHeight);

      foreach (var stop in _dataProvider.PaverStops.Where(stop => meta.IsInRange(stop.Distance)))
      {
        // Example: with StartDistance 100 and TotalDistance 50, a stop at 125 gives x = 0.5. Paver
        // stop bubbles always sit at y = 0.
        var pos = (float)((stop.Distance - meta.StartDistance) / meta.TotalDistance);
        var p = _dataProvider.GetRowAtDistance(stop.Distance);
        // A stop with no profile row at its distance gets no bubble.
        if (p != null)
        {
          data.PaverStopBubbles.Add(new AnnotationBubble(new PointF(pos, 0f), p.Location, stop.Duration, defaultBubbleHeight));
        }
      }

      var weather = _dataProvider.WeatherData.Where(w => meta.IsInRange(w.Distance));

      // If no weather sample lies in range, the four weather fields keep 0.
      if (weather.Any())
      {
        data.AmbientTemp = weather.Average(w => w.Temperature);
        data.Humidity = weather.Average(w => w.Humidity);
        data.Pressure = weather.Average(w => w.Pressure);
        data.WindSpeed = weather.Average(w => w.WindSpeed);
      }

      // Markers with a null or empty comment are skipped. The bubble height comes from the
      // measured comment text rather than defaultBubbleHeight.
      foreach (var marker in _dataProvider.MetaInformation.Markers.Where(m => meta.IsInRange(m.CenterDistance) && !String.IsNullOrEmpty(m.Comment)))
      {
        var height = measurer.GetStringHeight(marker.Comment);
        var pos = (float)((marker.CenterDistance - meta.StartDistance) / meta.TotalDistance);
        // Integer division: sensors 3 to 6 give a center of 4, and with 16 DisplayedSensors
        // entries y = 0.25.
        var centerIndex = (marker.FirstSensorIndex + marker.LastSensorIndex) / 2;
        var sensor = centerIndex / (float)meta.DisplayedSensors.Length;
        data.CommentBubbles.Add(new AnnotationBubble(new PointF(pos, sensor), marker.Comment, height));
      }

      return data;
    }

    /// <summary>
    /// Scans the displayed sensors of one row. It returns the lowest reading as ground, the min and
    /// max over readings above 80, and the mean of all displayed readings. The bubbles start with
    /// double.MaxValue or double.MinValue at y = 0 and are replaced whenever a reading beats them,
    /// so they keep those values if no reading qualifies.
    /// </summary>
    public static Tuple<AnnotationBubble, AnnotationBubble, double, AnnotationBubble> getRowGroundMinAvgMax(ProfileRow row, ProjectMetaInformation meta, float defaultBubbleRelativeHeight)
    {
        var pos = (float)((row.Distance - meta.StartDistance) / meta.TotalDistance);
        var groundBubble = new AnnotationBubble(AnnotationBubble.BubbleType.GroundTemperature, new PointF(pos, 0), row.Location, double.MaxValue, defaultBubbleRelativeHeight);
        var minBubble = new AnnotationBubble(AnnotationBubble.BubbleType.MinTemperature, new PointF(pos, 0), row.Location, double.MaxValue, defaultBubbleRelativeHeight);
        var maxBubble = new AnnotationBubble(AnnotationBubble.BubbleType.MaxTemperature, new PointF(pos, 0), row.Location, double.MinValue, defaultBubbleRelativeHeight);
        double avgTemp = 0;
        int count = 0;

        for (int s = 0; s < row.Spots.Length; s++)
        {
            if (meta.DisplayedSensors[s])
            {
                // Here y is the spot index divided by this row's spot count.
                var sensorPos = s / (float)row.Spots.Length;
                var temp = row.Spots[s].Temperature;
                if (temp < groundBubble.Value)
                {
                    groundBubble = new AnnotationBubble(AnnotationBubble.BubbleType.GroundTemperature, new PointF(pos, sensorPos), row.Spots[s].Location, temp, defaultBubbleRelativeHeight);
                }
                // The bound is strict, so readings of 80 or lower count only toward ground and the
                // average. Example: readings 20, 120 and 150 give ground 20, min 120, max 150 and
                // an average of about 96.67.
                if (80 < temp && temp < minBubble.Value)
                {
                    minBubble = new AnnotationBubble(AnnotationBubble.BubbleType.MinTemperature, new PointF(pos, sensorPos), row.Spots[s].Location, temp, defaultBubbleRelativeHeight);
                }
                if (80 < temp && temp > maxBubble.Value)
                {
                    maxBubble = new AnnotationBubble(AnnotationBubble.BubbleType.MaxTemperature, new PointF(pos, sensorPos), row.Spots[s].Location, temp, defaultBubbleRelativeHeight);
                }

                avgTemp += row.Spots[s].Temperature;
                ++count;
            }
        }

        // When no sensor is displayed, the average stays 0.
        if (count > 0)
        {
            avgTemp /= count;
        }

        return new Tuple<AnnotationBubble, AnnotationBubble, double, AnnotationBubble>(groundBubble, minBubble, avgTemp, maxBubble);
    }
  }
}
