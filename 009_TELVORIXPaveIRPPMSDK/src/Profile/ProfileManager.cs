/*
 * Single access point for the profile view. Zoom, scroll and set-view commands become profile
 * actions queued on a ProfileInfoProcessor, which runs them on a pool thread, validates the result
 * and passes a clone to Dispatch. Dispatch stores that info and raises ProfileChanged, so handlers
 * run on the processor's thread. InitStructure must run before any command, and each command does
 * nothing while no logfile is set. ShutDown stops the processor and drops the singleton.
 */
namespace TELVORIX.PaveIR.PPM.SDK.Profile
{
    using NLog;
    using System;
    using System.Threading;
    using TELVORIX.PaveIR.PPM.SDK.Profile.ProfileActions;

    public delegate void ProfileChangedDelegate(object sender, ProfileChangedEventArgs e);

    /// <summary>
    /// Manages the profile; controls ProfileInfoProcessor; fires ProfileChangedEvent
    /// </summary>
    public class ProfileManager
    {
        #region Private Fields

        /// <summary>
        /// Created lazily by GetInstance and cleared by ShutDown.
        /// </summary>
        private static ProfileManager _Instance;

        private ProfileInfoProcessor _ProfileInfoProcessor;
        private ILogfile _Logfile;
        /// <summary>
        /// The last info received through Dispatch; it is null before the first dispatch and after
        /// the logfile is unloaded.
        /// </summary>
        private ProfileInfo _LastProfileInfo;

        #endregion Private Fields

        #region Public Events

        public event ProfileChangedDelegate ProfileChanged;

        #endregion Public Events

        #region Public Properties

        /// <summary>
        /// Shared logger that the profile actions, ProfileInfo and the processor also write
        /// through.
        /// </summary>
        public readonly static NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        public ILogfile Logfile
        {
            get
            {
                return this._Logfile;
            }
            set
            {
                _Logfile = value;
            }
        }

        public ProfileInfo ProfileInfo
        {
            get
            {
                return _LastProfileInfo;
            }
        }

        /// <summary>
        /// show the complete profile (capture measurement)
        /// </summary>
        public ProfileInfo CompleteProfileInfo
        {
            get
            {
                if (_LastProfileInfo == null)
                {
                    return null;
                }
                // Works on a clone so the last dispatched info stays unchanged. The clone's
                // logfile must have rows.
                ProfileInfo completeProfileInfo = (ProfileInfo)_LastProfileInfo.Clone();
                completeProfileInfo.StartLocation = ((ILogfileData)(completeProfileInfo.Logfile)).Data[0].Distance;
                completeProfileInfo.ProfileLength = _LastProfileInfo.LogfileMeasuringDistance;
                // Validate recomputes the row index range for the full span, and raises the length
                // to the minimum if the data is shorter than that.
                completeProfileInfo.Validate();
                return completeProfileInfo;
            }
        }

        #endregion Public Properties

        #region Private Constructors

        private ProfileManager()
        {
            Logger.Debug("ProfileManager instantiated");
        }

        #endregion Private Constructors

        #region Public Methods

        public static ProfileManager GetInstance()
        {
            if (_Instance == null)
            {
                // Lazy creation without any locking; the constructor only logs.
                _Instance = new ProfileManager();
            }
            return _Instance;
        }

        public void InitStructure()
        {
            Logger.Trace("BEGIN InitStructure.");
            // Must run before the zoom and scroll methods, which use the processor without a null
            // check. StartQueuing starts its observer thread at once.
            _ProfileInfoProcessor = new ProfileInfoProcessor();
            _ProfileInfoProcessor.StartQueuing();
            Logger.Trace("End InitStructure.");
        }

        public void ShutDown()
        {
            Logger.Trace("BEGIN ShutDown.");
            // The processor thread is stopped and the singleton reference is cleared.
            _ProfileInfoProcessor?.StopQueuing();
            // The next GetInstance call builds a fresh manager without the old handlers, logfile
            // or last info.
            _Instance = null;
            Logger.Trace("END ShutDown.");
        }

        public void ZoomFull()
        {
            if (_Logfile == null)
            {
                return;
            }
            ProfileInfo profileInfo = new ProfileInfo
            {
                Logfile = _Logfile
            };
            // The view starts at the first row and spans the whole measured distance.
            // ProfileSetView then replaces the processor's working info with this object.
            profileInfo.StartLocation = ((ILogfileData)(profileInfo.Logfile)).Data[0].Distance;
            profileInfo.ProfileLength = profileInfo.LogfileMeasuringDistance;
            _ProfileInfoProcessor.QueueProfileAction(new ProfileSetView(profileInfo));
        }

        public void ZoomAt(double centerOffsetFactor, bool enlarge)
        {
            if (_Logfile == null)
            {
                return;
            }
            ProfileSetZoom newAction;
            if (enlarge)
            {
                // The offset factor anchors the zoom within the view, so 0.5 keeps the centre
                // fixed; see ProfileSetZoom.
                newAction = new ProfileZoomIn
                {
                    OffsetFactor = centerOffsetFactor
                };
            }
            else
            {
                newAction = new ProfileZoomOut
                {
                    OffsetFactor = centerOffsetFactor
                };
            }
            _ProfileInfoProcessor.QueueProfileAction(newAction);
        }

        public void SetView(double start, double length)
        {
            if (_Logfile == null)
            {
                return;
            }
            // Start and length are taken as given, and the processor's Validate clamps them to the
            // data after the batch.
            ProfileInfo profileInfo = new ProfileInfo
            {
                Logfile = _Logfile,
                StartLocation = start,
                ProfileLength = length
            };
            _ProfileInfoProcessor.QueueProfileAction(new ProfileSetView(profileInfo));
        }

        public void SetZoom(double factor)
        {
            if (_Logfile == null)
            {
                return;
            }
            // Zooms about the centre of the current view to the given share of the logfile, which
            // the setter clamps to 0..1.
            ProfileSetZoom newAction = new ProfileSetZoom
            {
                ZoomFactor = factor,
                OffsetFactor = 0.5
            };
            _ProfileInfoProcessor.QueueProfileAction(newAction);
        }

        public void Scroll(double offsetFactor)
        {
            if (_Logfile == null)
            {
                return;
            }
            ProfileScroll newAction = new ProfileScroll(offsetFactor);
            _ProfileInfoProcessor.QueueProfileAction(newAction);
        }

        public void ScrollToStart()
        {
            if (_Logfile == null)
            {
                return;
            }
            _ProfileInfoProcessor.QueueProfileAction(new ProfileScrollToStart());
        }

        public void ScrollToEnd()
        {
            if (_Logfile == null)
            {
                return;
            }
            _ProfileInfoProcessor.QueueProfileAction(new ProfileScrollToEnd());
        }

        internal void Dispatch(object sender, ProfileInfo profileInfo)
        {
            Logger.Trace("Firing ProfileChanged event.");
            // The info is stored before the event fires, so handlers that read ProfileInfo see the
            // new value.
            _LastProfileInfo = profileInfo;

            ProfileChanged?.Invoke(sender, new ProfileChangedEventArgs(profileInfo));
        }

        public void Handle_LogfileUnloaded(object sender, EventArgs e)
        {
            _Logfile = null;
            // Dispatching null clears the last info and tells handlers there is no profile;
            // CompleteProfileInfo then returns null.
            Dispatch(this, null);
        }

        public void InvalidateProfile()
        {
            Logger.Trace("Firing ProfileChanged event.");

            // Re-raises ProfileChanged with the stored info without queuing any action.
            ProfileChanged?.Invoke(this, new ProfileChangedEventArgs(_LastProfileInfo));
        }

        public void FlushProfileActions()
        {
            // Busy-waits until the queue is empty. IsBusy counts only queued actions, so this can
            // return while the last dequeued action is still running and before its ProfileChanged
            // fires.
            while (_ProfileInfoProcessor.IsBusy)
            {
                Thread.Sleep(1);
            }
        }

#endregion Public Methods
    }
}
