/*
 * Read-only view onto part of a logfile or the displayed data: zoom, position and length values,
 * an index range into the data, and lookups returning sample rows, spots, weather and single-IR
 * spots.
 */
using System;
using System.Collections.Generic;
using SerTypes;

namespace TELVORIX.PaveIR.PPM.SDK {
  /// <summary>
  /// Access to part of the logfile data or the displayed data
  /// </summary>
  public interface IProfileInfo {
    double ZoomFactor { get; }
    double StartLocation { get; }
    double ProfileLength { get; }
    int DataIndexStart { get; }
    int DataIndexCount { get; }
    double LogfileMeasuringDistance { get; }
    ILogfile Logfile { get; }

    /// <summary>
    /// Finds a spot from two location factors, one per axis.
    /// </summary>
    ISampleSpot GetSampleSpot(double locationFactorX, double locationFactorY);


    ISampleRow GetSampleRow(double locationFactor);

    ISampleRow[] GetProfileSampleRows();

    WeatherData[] GetProfileWeatherData();

    /// <summary>
    /// Single-IR spots come back grouped under a byte key.
    /// </summary>
    Dictionary<byte, List<SingleIRSpot>> GetProfileSingleIRSpots();

    List<Tuple<double, double>> GetSPoIsGPSProfiledAndVisible();
  }
}
