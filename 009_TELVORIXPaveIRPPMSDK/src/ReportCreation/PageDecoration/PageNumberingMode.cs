/*
 * Three page numbering modes, each tagged with a localized display name whose key is the same as
 * the member name.
 */
using TELVORIX.PaveIR.PPM.SDK.Modules;
using DraraRen.SDK.Common;

namespace TELVORIX.PaveIR.PPM.SDK.ReportCreation.PageDecoration
{
  /// <summary>
  /// Page numbering mode
  /// </summary>
  public enum PageNumberingMode {
    [LocalizedDisplayName("PageNumber")]
    PageNumber,
    [LocalizedDisplayName("PageAmount")]
    PageAmount,
    [LocalizedDisplayName("PageNumberAndAmount")]
    PageNumberAndAmount,
  }
}
