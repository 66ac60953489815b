/*
 * Event handler signature taking a sender and profile-change arguments.
 */
namespace TELVORIX.PaveIR.PPM.SDK.Profile {
  public delegate void ProfileChangedDelegate(object sender, ProfileChangedEventArgs e);
}
