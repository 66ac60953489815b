namespace TELVORIX.PaveIR.PPM.SDK.Profile.ProfileActions
{
    /// <summary>
    /// Base class for all profile actions
    /// </summary>
    public abstract class ProfileAction
    {
        /// <summary>
        /// Perform the action on the given profile info
        /// </summary>
        /// <param name="profileInfo">tThe profile info to change.</param>
        protected abstract void Perform(ref ProfileInfo profileInfo);

        private ProfileAction _ChildAction;

        #region Public Properties

        public ProfileAction ChildAction
        {
            get
            {
                return _ChildAction;
            }
            set
            {
                _ChildAction = value;
            }
        }
        #endregion Public Properties
        #region Internal Methods

        /// <summary>
        /// Perform the action recursively with all child actions.
        /// </summary>
        /// <param name="profileInfo">The profile info.</param>
        internal void RecursivePerform(ref ProfileInfo profileInfo)
        {
            Perform(ref profileInfo);
            // Children run after the parent, each on the result of the one before, so they form a
            // chain in order.
            _ChildAction?.RecursivePerform(ref profileInfo);
        }

        #endregion Internal Methods
    }
}
