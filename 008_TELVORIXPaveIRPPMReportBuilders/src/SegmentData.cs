using System;
using System.Collections.Generic;
using System.Device.Location;
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.ReportBuilders
{
  /// <summary>
  /// Collected values of one displayed segment. Min and ground temperatures start at
  /// double.MaxValue and max at double.MinValue until a value is found.
  /// </summary>
  class SegmentData
  {
    public DateTime StartTime { get; set; }
    public DateTime EndTime { get; set; }
    public GeoCoordinate StartCoordinate { get; set; }
    public GeoCoordinate EndCoordinate { get; set;  }
    /// <summary>
    /// Set nowhere in the extractor; the stop count is PaverStopBubbles.Count.
    /// </summary>
    public int PaverStopCount { get; set;  }

    public double GroundTemp { get; set; }
    public double MinTemp { get; set; }
    public double MaxTemp { get; set; }
    public double AvgTemp { get; set; }

    public double AmbientTemp { get; set; }
    public double WindSpeed { get; set; }
    public double Humidity { get; set; }
    public double Pressure { get; set; }

    public AnnotationBubble MinTempBubble { get; set; }
    public AnnotationBubble MaxTempBubble { get; set; }
    public AnnotationBubble GroundTempBubble { get; set; }

    private readonly List<AnnotationBubble> paverStopBubbles = new List<AnnotationBubble>();
    public List<AnnotationBubble> PaverStopBubbles { get { return paverStopBubbles; } }

    private readonly List<AnnotationBubble> commentBubbles = new List<AnnotationBubble>();
    public List<AnnotationBubble> CommentBubbles { get { return commentBubbles; } }

    public GeoFence GeoBounds { get; set; }

    public SegmentData()
    {
      MinTemp = double.MaxValue;
      MaxTemp = double.MinValue;
      GroundTemp = double.MaxValue;
    }

    /// <summary>
    /// Gets a list of all bubbles to be displayed in the segment.
    /// The bubbles will be sorted and distributed, so that they do not overlap and have an aproximately equal distance..
    /// </summary>
    /// <param name="totalBubbleSpace">The total space available for annotation bubbles in display units.</param>
    /// <returns>A sorted list of all bubbles within the space.</returns>
    public List<List<AnnotationBubble>> GetAllBubblesSortedAndDistributed(float totalBubbleSpace)
    {
      // Only stop, comment and max temperature bubbles are laid out here. The min and ground
      // bubbles are not included.
      var bubbles = new List<AnnotationBubble>();

      foreach (var bubble in this.paverStopBubbles)
      {
        AddBubbleSorted(bubbles, bubble);
      }

      foreach (var bubble in this.commentBubbles)
      {
        AddBubbleSorted(bubbles, bubble);
      }

      AddBubbleSorted(bubbles, MaxTempBubble);

      var ret = new List<List<AnnotationBubble>>();
      var retList = new List<AnnotationBubble>();
      ret.Add(retList);
      float currentlyUsedSpace = 0f;

      // Greedy grouping: a new group starts once this bubble would push the group past 90% of the
      // space. Each bubble also adds 0.01 of gap. A bubble taller than the limit still gets a
      // group of its own.
      foreach (var bubble in bubbles)
      {
        if (currentlyUsedSpace + bubble.Height > (0.9f * totalBubbleSpace))
        {
          retList = new List<AnnotationBubble>();
          ret.Add(retList);
          currentlyUsedSpace = 0f;
        }

        retList.Add(bubble);
        currentlyUsedSpace += bubble.Height + 0.01f;
      }

      foreach (var list in ret)
      {
        DistributeBubbles(list, totalBubbleSpace);
      }

      return ret;
    }

    /// <summary>
    /// Adds the new bubble to the list of bubbles in sorted position.
    /// </summary>
    /// <param name="bubbles">The list of currently added bubbles.</param>
    /// <param name="newBubble">The new bubble to be added.</param>
    private void AddBubbleSorted(List<AnnotationBubble> bubbles, AnnotationBubble newBubble)
    {
      if (newBubble == null)
      {
        return; // Max temp bubble can be null.
      }

      // Resets the layout position to the distance position, so repeated calls start again from
      // the unspread layout.
      newBubble.DistributedPosition = newBubble.RelativePosition.X;

      for (int i = 0; i < bubbles.Count; i++)
      {
        // Strict less-than places a bubble after others at the same position, so equal positions
        // keep insertion order.
        if (newBubble.DistributedPosition < bubbles[i].DistributedPosition)
        {
          bubbles.Insert(i, newBubble);
          return;
        }
      }

      bubbles.Add(newBubble);
    }

    /// <summary>
    /// Distributes positions of the bubbles relative to their size in a sorted order.
    /// </summary>
    /// <param name="bubbles">The orederd collection of all bubbles.</param>
    /// <param name="totalBubbleSpace">The space available for displaying the bubbles.</param>
    private void DistributeBubbles(List<AnnotationBubble> bubbles, float totalBubbleSpace)
    {
      bool distributionMade = true;
      // Passes repeat until nothing moves, capped at n cubed passes so crowded groups still end.
      // With 4 bubbles that is 64 passes.
      for (int i = 0; distributionMade && i < bubbles.Count * bubbles.Count * bubbles.Count; ++i)
      {
        distributionMade = false;

        for (int j = 1; j < bubbles.Count; ++j)
        {
          if (DistributeBubbles(bubbles[j - 1], bubbles[j], totalBubbleSpace))
          {
            distributionMade = true;
          }
        }
      }
    }

    /// <summary>
    /// Separates the position of twoo bubbles if they are overlapping each other.
    /// </summary>
    /// <param name="first">The preceding bubble.</param>
    /// <param name="second">The succeding bubble.</param>
    /// <param name="totalBubbleSpace">The space availabe for displaying bubbles.</param>
    /// <returns>True if the bubbles space has been corrected, false otherwise.</returns>
    private bool DistributeBubbles(AnnotationBubble first, AnnotationBubble second, float totalBubbleSpace)
    {
      // Both heights are halved and scaled to the relative 0 to 1 range, plus a 0.01 margin. Two
      // bubbles 10 high in a space of 100 need 0.11 between them.
      var spaceNeeded = ((first.Height + second.Height) / (2 * totalBubbleSpace)) + 0.01f;
      // Each step moves both bubbles by a fifth of the smaller height, relative to the space.
      // Heights 10 and 20 in 100 give 0.02.
      var correction = (float)Math.Min(first.Height, second.Height) / (5 * totalBubbleSpace);

      if (System.Math.Abs(first.DistributedPosition - second.DistributedPosition) > spaceNeeded)
      {
        return false;
      }

      first.DistributedPosition -= correction;
      // Clamped to the 0 to 1 range, so bubbles at an edge can stay overlapped until the pass cap
      // is reached.
      if (first.DistributedPosition < 0)
      {
        first.DistributedPosition = 0;
      }

      second.DistributedPosition += correction;
      if (second.DistributedPosition > 1)
      {
        second.DistributedPosition = 1;
      }

      return true;
    }
  }
}
