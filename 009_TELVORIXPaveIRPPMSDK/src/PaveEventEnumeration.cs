/*
 * Three event kinds, with Unspecific as the default zero value.
 */
namespace TELVORIX.PaveIR.PPM.SDK {
  public enum PaveEventEnumeration {
    Unspecific, ProjectStarted, ProjectStopped,
  }
}
