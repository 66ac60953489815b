/*
 * Holds one boolean flag marked with the PersistAsPluginUserSetting attribute from the SDK.
 */
using TELVORIX.PaveIR.PPM.SDK.Data;

namespace TELVORIX.PaveIR.PPM.Model
{
    class AdvancedUserPreferences
    {
        [PersistAsPluginUserSetting]
        public bool IsExportSegmentEnabled { get; set; }
    }
}
