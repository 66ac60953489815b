/*
 * Contract for the profile window. It extends ISynchronizeInvoke, so callers on other threads can
 * check InvokeRequired and marshal calls onto the window's thread. The caller supplies the
 * rendered profile as a bitmap and reads ProfileControlSize, and it listens for RedrawRequired and
 * Scroll. The four Activate methods line up with the four EProfileEditorMode values.
 */
using System;
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.Views.Properties;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TelvorixAccessFileFormat.SDK;

namespace TELVORIX.PaveIR.PPM.Views.Contract
{
    internal interface IProfileWindow : System.ComponentModel.ISynchronizeInvoke
    {
        event EventHandler RedrawRequired;
        event ScrollEventHandler Scroll;

        ProfileProperties Properties { get; }
        System.Drawing.Size ProfileControlSize { get; }

        void SetProfileDataImage(System.Drawing.Bitmap dataImage);
        void SetScrollFactor(double zoomFactor, double offset);
        void SetDataProvider(IProjectDataProvider provider, ISettingsProvider settingsProvider);
        void UpdateProperties();
        void SetHoveredDistance(double distance);
        void SetToolTip(string text);

        void ActivateNormalMode();
        void ActivateMarkerMode();

        void ActivateIgnoreSensorsMode();

        void ActivateMeasureMode();

        void NotifyMouseWheel();
        IProfileControl ProfileControl { get; }
    }
}
