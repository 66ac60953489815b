/*
 * Chooses whether a profile renders temperature or thickness data.
 */
namespace TELVORIX.PaveIR.PPM.SDK.Rendering {
  public enum ProfileRenderDataSource {
    Temperature,
    ThicknessData,
  }
}
