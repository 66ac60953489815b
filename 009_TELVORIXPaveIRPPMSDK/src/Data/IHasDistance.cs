namespace TELVORIX.PaveIR.PPM.SDK.Data
{
  /// <summary>
  /// Provides a lookup distance value
  /// </summary>
    public interface IHasDistance
    {
      /// <summary>
      /// Distance starting from project beginning
      /// </summary>
      double Distance { get; }

    }
}
