namespace TELVORIX.PaveIR.PPM.SDK.ReportCreation
{
  /// <summary>
  /// GraphDrawBuilder.PlaceString(string text, float x, float y, Anchor a).
  /// Determines how a string's bounding box is placed in a report.
  /// </summary>
  public enum Anchor {
    /// <summary>
    /// (x,y) is the upper left corner of the box
    /// </summary>
    TopLeft,
    /// <summary>
    /// (x,y) is the center of the upper edge of the box
    /// </summary>
    TopCenter,
    /// <summary>
    /// (x,y) is the upper right corner of the box
    /// </summary>
    TopRight,
    /// <summary>
    /// (x,y) is the center of the left edge of the box
    /// </summary>
    CenterLeft,
    /// <summary>
    /// (x,y) is the center point of the box
    /// </summary>
    Center,
    /// <summary>
    /// (x,y) is the center of the right edge of the box
    /// </summary>
    CenterRight,
    /// <summary>
    /// (x,y) is the lower left corner of the box
    /// </summary>
    BottomLeft,
    /// <summary>
    /// (x,y) is the center of the lower edge of the box
    /// </summary>
    BottomCenter,
    /// <summary>
    /// (x,y) is the lower right corner of the box
    /// </summary>
    BottomRight,
  }
}
