// Stand-in for the external pattern-recognition program TSat_Application.exe that 006's
// PatternRecognitionPlugin starts as PatternRecognition/TSat_Application.exe with the argument "input.xml".
// Reads that segment file (<segment><row dist=".."><spot>temperature</spot>...</row>...</segment>), prints
// "Progress: <0..1>" lines as ProgressOutputListener reads them, and writes result.xml beside the input
// (<data><row segmentResult=".." distance=".." quality="0..1"/>...</data>) with patterns computed from the
// temperatures: cold streaks, cold or hot bands and uniform stretches, per window of rows.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace TSatApplication
{
  static class Program
  {
    const int    WINDOW_ROWS = 10;   // rows judged together
    const double DIFFERENTIAL = 10;  // temperature difference (°C) that counts as an anomaly
    const double SEVERE = 25;        // difference that gives quality 1

    static int Main(string[] args)
    {
      var inputPath = Path.GetFullPath(args.Length > 0 ? args[0] : "input.xml");
      if (!File.Exists(inputPath))
      {
        Console.Error.WriteLine("Input file not found: " + inputPath);
        return 1;
      }
      var rows = XDocument.Load(inputPath).Root.Elements("row")
        .Select(r => (Dist: (double)r.Attribute("dist"), T: r.Elements("spot").Select(s => (double)s).Where(t => !double.IsNaN(t)).ToArray()))
        .Where(r => r.T.Length > 0).ToList();
      var result = new XElement("data");
      if (rows.Count > 0)
      {
        var median = Median(rows.SelectMany(r => r.T));
        var lastPercent = -1;
        for (var start = 0; start < rows.Count; start += WINDOW_ROWS)
        {
          var window = rows.Skip(start).Take(WINDOW_ROWS).ToList();
          var found = result.Elements().Count();
          var windowMean = window.SelectMany(r => r.T).Average();
          if (median - windowMean > DIFFERENTIAL)
          {
            // the whole stretch is colder than the segment: a cold truck load
            Add(result, "LOAD_TO_LOAD_SEGREGATION", window[0].Dist, median - windowMean);
          }
          else
          {
            // a short cold band across the width (end of a load) or a hot band (screed standing still)
            var coldest = window.OrderBy(r => r.T.Average()).First();
            var hottest = window.OrderBy(r => r.T.Average()).Last();
            if (median - coldest.T.Average() > DIFFERENTIAL)
              Add(result, "END_OF_LOAD_SEGREGATION", coldest.Dist, median - coldest.T.Average());
            if (hottest.T.Average() - median > DIFFERENTIAL)
              Add(result, "SCREED_HEAT_EFFECT", hottest.Dist, hottest.T.Average() - median);
          }
          // a sensor column that stays cold through the window: a streak along the paving direction
          var width = window.Min(r => r.T.Length);
          for (var column = 0; column < width; column++)
          {
            var coldRows = window.Count(r => r.T.Average() - r.T[column] > DIFFERENTIAL);
            if (coldRows * 10 >= window.Count * 8)
            {
              Add(result, "THERMAL_STREAKING", window[0].Dist, window.Average(r => r.T.Average() - r.T[column]));
              break;
            }
          }
          if (result.Elements().Count() == found)
          {
            // nothing found: how uniform the window is, from its temperature spread
            var temps = window.SelectMany(r => r.T).OrderBy(t => t).ToArray();
            var spread = temps[temps.Length * 9 / 10] - temps[temps.Length / 10];
            result.Add(Row("UNIFORM_THERMAL_RESULTS", window[0].Dist, Math.Max(0, 1 - spread / SEVERE)));
          }
          var percent = Math.Min(rows.Count, start + WINDOW_ROWS) * 100 / rows.Count;
          if (percent != lastPercent) Console.WriteLine("Progress: " + (lastPercent = percent) / 100.0);
        }
      }
      result.Save(Path.Combine(Path.GetDirectoryName(inputPath), "result.xml"));
      Console.WriteLine($"{result.Elements().Count()} patterns found in {rows.Count} rows");
      return 0;
    }

    static void Add(XElement result, string name, double distance, double difference)
      => result.Add(Row(name, distance, Math.Min(1, difference / SEVERE)));

    static XElement Row(string name, double distance, double quality)
      => new XElement("row", new XAttribute("segmentResult", name), new XAttribute("distance", distance), new XAttribute("quality", quality));

    static double Median(System.Collections.Generic.IEnumerable<double> values)
    {
      var sorted = values.OrderBy(v => v).ToArray();
      return sorted[sorted.Length / 2];
    }
  }
}
