/*
 * Carries one flag, fixed at construction and false by default, that tells handlers whether the
 * changed settings need a reload.
 */
namespace TELVORIX.PaveIR.PPM.SDK.Data
{
    public class SettingsChangedEventArgs
    {
        public bool IsReloadRequired
        {
            get { return reloadRequired; }
        }
        private readonly bool reloadRequired;

        public SettingsChangedEventArgs(bool reloadRequired = false)
        { 
            this.reloadRequired = reloadRequired;
        }
    }
}
