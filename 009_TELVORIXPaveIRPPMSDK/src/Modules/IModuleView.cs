using System.Drawing;
using System.Windows.Forms;

namespace TELVORIX.PaveIR.PPM.SDK.Modules
{
  /// <summary>
  /// Module view
  /// </summary>
  public interface IModuleView
  {
    /// <summary>
    /// Display Icon
    /// </summary>
    Icon DisplayIcon { get; }

    /// <summary>
    /// Display name
    /// </summary>
    string DisplayName { get; }

    /// <summary>
    /// Tooltip text for the view tab.
    /// </summary>
    string ToolTip { get; }

    /// <summary>
    /// View
    /// </summary>
    UserControl View { get; }

    /// <summary>
    /// View context menu
    /// </summary>
    ContextMenuStrip ContextMenu { get; }
  }
}
