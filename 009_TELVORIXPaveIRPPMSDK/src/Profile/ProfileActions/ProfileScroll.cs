/*
 * Concrete profile actions, each of which rewrites the start location and/or length of a
 * ProfileInfo passed by ref. ProfileManager builds one action per command and queues it. The
 * processor thread runs the queued actions in order through RecursivePerform on one working
 * ProfileInfo, and only then calls Validate, so values set here may lie outside the data and are
 * clamped afterwards. Scroll actions move only the start. Zoom actions take the new length as a
 * share of the logfile's full measuring distance, then shift the start so that a chosen point of
 * the view stays in place.
 */
namespace TELVORIX.PaveIR.PPM.SDK.Profile.ProfileActions
{
    using System.Diagnostics;

    /// <summary>
    /// Scrolls by a given offset
    /// </summary>
    [DebuggerDisplay("Offset factor = {_OffsetFactor}")]
    public class ProfileScroll : ProfileAction
    {
        /// <summary>
        /// Fraction of the current profile length to move by. A negative value lowers the start,
        /// and nothing bounds the factor here.
        /// </summary>
        readonly double _OffsetFactor;

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileScroll"/> class.
        /// </summary>
        /// <param name="offsetFactor">The offset factor.</param>
        public ProfileScroll(double offsetFactor)
        {
            _OffsetFactor = offsetFactor;
        }

        #endregion Public Constructors

        #region Protected Methods

        protected override void Perform(ref ProfileInfo profileInfo)
        {
            // The offset in meters is relative to the visible length: a length of 200 m and a
            // factor of 0.25 give +50 m, and a factor of 1 moves by one whole view.
            double offset = profileInfo.ProfileLength * _OffsetFactor;
            ProfileManager.Logger.Trace(" ProfileScroll (OffsetFactor = {0}, Meter offset = {1}).", _OffsetFactor, offset);

            // The start is not clamped here; the Validate call that follows the drained queue
            // pulls it back inside the data.
            profileInfo.StartLocation += offset;
        }

        #endregion Protected Methods
    }

    public class ProfileScrollToEnd : ProfileAction
    {
        #region Protected Methods

        protected override void Perform(ref ProfileInfo profileInfo)
        {
            // Requires a logfile implementing ILogfileData with at least one row. With the start
            // at the last row's distance there is no room for the view, so Validate lowers the
            // start to first distance plus span minus length, and the view ends at the end of the
            // data.
            double location = ((ILogfileData)(profileInfo.Logfile)).Data[((ILogfileData)(profileInfo.Logfile)).Data.Count - 1].Distance;
            ProfileManager.Logger.Trace(" ProfileScrollToStart (start = {0}).", location);

            profileInfo.StartLocation = location;
        }

        #endregion Protected Methods
    }

    public class ProfileScrollToStart : ProfileAction
    {
        #region Protected Methods

        protected override void Perform(ref ProfileInfo profileInfo)
        {
            // Has the same cast and non-empty precondition as scrolling to the end. The first
            // row's distance is already the lowest start that Validate allows.
            double location = ((ILogfileData)(profileInfo.Logfile)).Data[0].Distance;
            ProfileManager.Logger.Trace(" ProfileScrollToStart (start = {0}).", location);

            profileInfo.StartLocation = location;
        }

        #endregion Protected Methods
    }

    [DebuggerDisplay("Location = {_profileStartLocation}")]
    public class ProfileSetScroll : ProfileAction
    {
        #region Private Fields

        /// <summary>
        /// Absolute start in meters, applied as given; the length is left untouched.
        /// </summary>
        readonly double _ProfileStartLocation;

        #endregion Private Fields

        #region Public Constructors

        public ProfileSetScroll(double profileStartLocation)
        {
            _ProfileStartLocation = profileStartLocation;
        }
        #endregion Public Constructors

        #region Protected Methods

        protected override void Perform(ref ProfileInfo profileInfo)
        {
            ProfileManager.Logger.Trace(" ProfileSetScroll (Start location = {0}).", _ProfileStartLocation);
            profileInfo.StartLocation = _ProfileStartLocation;
        }

        #endregion Protected Methods
    }

    public class ProfileSetView : ProfileAction
    {
        #region Private Fields

        /// <summary>
        /// The info to install, stored by reference and not copied.
        /// </summary>
        readonly ProfileInfo _ProfileInfo;

        #endregion Private Fields

        #region Public Constructors

        public ProfileSetView(ProfileInfo profileInfo)
        {
            _ProfileInfo = profileInfo;
        }
        #endregion Public Constructors

        #region Protected Methods

        protected override void Perform(ref ProfileInfo profileInfo)
        {
            ProfileManager.Logger.Trace(" ProfileSetView (Profile start = {0}, Profile length = {1}).", _ProfileInfo.StartLocation, _ProfileInfo.ProfileLength);
            // Replaces the caller's whole info with the stored object, so its logfile, start,
            // length and index fields all take effect. Later actions in the same batch then modify
            // this stored object.
            profileInfo = _ProfileInfo;
        }

        #endregion Protected Methods
    }

    [DebuggerDisplay("Zoom factor = {_Factor}, Offset factor = {_OffsetFactor}")]
    public class ProfileSetZoom : ProfileAction
    {
        #region Private Fields

        private double _Factor = 0;
        private double _OffsetFactor = 0;

        #endregion Private Fields

        #region Public Properties

        public double OffsetFactor
        {
            get
            {
                return _OffsetFactor;
            }
            set
            {
                _OffsetFactor = value;
            }
        }

        public double ZoomFactor
        {
            get
            {
                return _Factor;
            }
            set
            {
                // Clamped to 0..1 because the factor is a share of the logfile's full measuring
                // distance; OffsetFactor has no such clamp.
                _Factor = System.Math.Min(1, System.Math.Max(0, value));
            }
        }

        #endregion Public Properties

        #region Protected Methods

        protected override void Perform(ref ProfileInfo profileInfo)
        {
            ProfileManager.Logger.Trace(" ProfileSetZoom (Zoom factor = {0}, Offset factor = {1}).", _Factor, _OffsetFactor);
            // The new length is the share of the full span, but at least the configured minimum.
            // For example, 1000 m at 0.4 gives 400 m, and a factor of 0 gives the minimum.
            double newProfileLength = System.Math.Max(ProfileInfo.MinimumProfileLength, profileInfo.LogfileMeasuringDistance * _Factor);
            // This is positive when zooming in and negative when zooming out. Scaling it by the
            // offset factor keeps the point at that fraction of the view fixed: with an old length
            // of 500 m, a new one of 400 m and a factor of 0.5, the start moves 50 m forward and
            // the centre stays at start + 250 m.
            double maximumStartChange = profileInfo.ProfileLength - newProfileLength;
            double startChange = maximumStartChange * _OffsetFactor;
            double newProfileStart = profileInfo.StartLocation + startChange;

            profileInfo.StartLocation = newProfileStart;
            profileInfo.ProfileLength = newProfileLength;
        }

        #endregion Protected Methods
    }

    public class ProfileZoomIn : ProfileSetZoom
    {
        #region Protected Methods

        protected sealed override void Perform(ref ProfileInfo profileInfo)
        {
            // The zoom is read from the info at run time, so queued zoom-ins compound: 0.5 becomes
            // 0.4, then 0.32.
            ZoomFactor = profileInfo.ZoomFactor * 0.8;
            base.Perform(ref profileInfo);
        }

        #endregion Protected Methods

       
    }

    public class ProfileZoomOut : ProfileSetZoom
    {
        #region Protected Methods

        protected sealed override void Perform(ref ProfileInfo profileInfo)
        {
            // Grows the share by 20%, for example from 0.5 to 0.6. From 0.9 the result would be
            // 1.08, which the setter caps at 1, the whole logfile.
            ZoomFactor = profileInfo.ZoomFactor * 1.2;
            base.Perform(ref profileInfo);
        }

        #endregion Protected Methods
       
    }
}
