/*
 * Six delegate types for profile chart events. Each follows the (source, args) event pattern with
 * its own EventArgs type, so handlers receive typed arguments without casting.
 */
namespace TELVORIX.PaveIR.PPM.Views.Controls
{
    public delegate void PointOfInterestHandler(object source, PointOfInterestEventArgs args);
    public delegate void ProfileAreaEditedHandler(object source, ProfileAreaEventArgs args);
    public delegate void ProfileClickedHandler(object source, ProfileClickedEventArgs args);
    public delegate void ProfileEditedHandler(object source, ProfileEditedEventArgs args);
    public delegate void ProfileMeasureHandler(object source, ProfileMeasureEventArgs args);
    public delegate void ProfileZoomedHandler(object source, ProfileZoomedEventArgs args);
}
