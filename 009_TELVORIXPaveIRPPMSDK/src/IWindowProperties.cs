using System;

namespace TELVORIX.PaveIR.PPM.SDK
{
  /// <summary>
  /// Window layout properties that can be saved to a file and read back.
  /// </summary>
  public interface IWindowProperties
  {
    /// <summary>
    /// Raised when the layout properties change, so they can be saved again.
    /// </summary>
    event EventHandler PropertiesChanged;

    /// <summary>
    /// Do not store or provide data, simply serialize your properties
    /// </summary>
    /// <returns>Layout properties</returns>
    object GetProperties();

    /// <summary>
    /// Name shown for the window.
    /// </summary>
    string WindowDisplayName { get; }

    /// <summary>
    /// Writes the properties to fileName.
    /// </summary>
    void PersistProperties(string fileName);

    /// <summary>
    /// Restores the properties from fileName.
    /// </summary>
    void ReadPropertiesFromFile(string fileName);
  }
}
