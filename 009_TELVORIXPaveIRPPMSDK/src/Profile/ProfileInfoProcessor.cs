namespace TELVORIX.PaveIR.PPM.SDK.Profile
{
    using System.Collections.Generic;
    using System.Threading;
    using TELVORIX.PaveIR.PPM.SDK.Profile.ProfileActions;

    /// <summary>
    /// Queues and processes profile actions
    /// </summary>
    public class ProfileInfoProcessor
    {
        #region Private Fields

        /// <summary>
        /// The queue is filled by callers and drained by the pool thread under a lock on the queue.
        /// </summary>
        private readonly Queue<ProfileAction> _ActionQueue;
        private bool _StopQueuing;
        private bool _IsRunning;

        #endregion Private Fields

        #region Internal Constructors

        /// <summary>
        /// only gets instantiated from ProfileManager
        /// </summary>
        internal ProfileInfoProcessor()
        {
            _ActionQueue = new Queue<ProfileAction>(10);
        }

        #endregion Internal Constructors

        #region Public Methods

        /// <summary>
        /// Queues the profile action.
        /// </summary>
        /// <param name="action">The action.</param>
        public void QueueProfileAction(ProfileAction action)
        {
            // Actions that arrive before StartQueuing, or after a stop, are dropped
            // without any notice.
            if (_StopQueuing || !_IsRunning)
            {
                return;
            }
            ProfileManager.Logger.Trace("Enqueue {0}, Time = {1}.", action.GetType().Name, System.DateTime.Now.ToLongTimeString());
            lock (_ActionQueue) { _ActionQueue.Enqueue(action); }
        }

        /// <summary>
        /// Called as a thread to observe the queue and process its content.
        /// </summary>
        /// <param name="state">The state.</param>
        private void ObserveQueue(object state)
        {
            // The working profile is local to this thread. Listeners only ever receive clones, so
            // later actions never change an instance they already hold.
            ProfileInfo profileInfo = new ProfileInfo();

            ProfileManager.Logger.Debug("ObserveQueue Thread running.");
            while (!_StopQueuing)
            {
                if (_ActionQueue.Count == 0)
                {
                    Thread.Sleep(100);
                }
                else
                {
                    ProfileManager.Logger.Trace("Executing Profile actions. Time = {0}.", System.DateTime.Now.ToLongTimeString());

                    // All pending actions are applied before a single Validate and dispatch, so a
                    // burst of input produces one ProfileChanged.
                    while (_ActionQueue.Count > 0)
                    {
                        ProfileAction currentAction;
                        lock (_ActionQueue) { currentAction = _ActionQueue.Dequeue(); }
                        // A ProfileSetView replaces the profileInfo reference with its own
                        // instance.
                        currentAction?.RecursivePerform(ref profileInfo);
                    }
                    profileInfo.Validate();
                    ProfileManager.GetInstance().Dispatch(this, (ProfileInfo)profileInfo.Clone());
                }
            }
            lock (_ActionQueue) { _ActionQueue.Clear(); }
            _IsRunning = false;
            ProfileManager.Logger.Debug("ObserveQueue Thread terminated.");
        }

        /// <summary>
        /// Starts the queuing and processing thread.
        /// </summary>
        public void StartQueuing()
        {
            if (_IsRunning)
            {
                return;
            }
            // _IsRunning is set here, before the pool thread runs, so actions queued right away
            // are kept and a second call does not start a second observer.
            _StopQueuing = false;
            _IsRunning = true;
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.ObserveQueue));
        }

        public bool IsBusy
        {
            get
            {
                // The queue is empty as soon as the last action is dequeued, so this is false
                // while that batch is still running and before its dispatch.
                return _ActionQueue.Count > 0;
            }
        }

        /// <summary>
        /// Stops queuing the actions.
        /// </summary>
        public void StopQueuing()
        {
            _StopQueuing = true;
        }

        #endregion Public Methods
    }
}
