/*
 * Event argument classes, each carrying one value from a menu choice or open request to its
 * handler. Each value is set in the constructor and exposed through a get-only property.
 */
using System;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.Views.Contract.Data;

namespace TELVORIX.PaveIR.PPM.Model
{
    /// <summary>
    /// A project to open, given either by its file name or by its meta information.
    /// </summary>
    public class OpenFileRequestedEventArgs : EventArgs
    {
        public string FileName { get; }
        public ProjectMetaInformation MetaInformation { get; }

        /// <summary>
        /// Only one of FileName and MetaInformation gets a value; the other stays null, so a
        /// handler can tell the two kinds of request apart by checking for null.
        /// </summary>
        public OpenFileRequestedEventArgs(string fileName) { FileName = fileName; }

        /// <summary>
        /// A null metaInformation gives arguments in which both properties are null.
        /// </summary>
        public OpenFileRequestedEventArgs(ProjectMetaInformation metaInformation) { MetaInformation = metaInformation; }
    }

    public class DefaultViewSelectedEventArgs : EventArgs
    {
        public EDefaultViewType ViewType { get; }
        public DefaultViewSelectedEventArgs(EDefaultViewType viewType) { ViewType = viewType; }
    }

    public class MenuActionEventArgs : EventArgs
    {
        public EMenuActions MenuAction { get; }
        public MenuActionEventArgs(EMenuActions menuAction) { MenuAction = menuAction; }
    }

    public class DataModeSelectedEventArgs : EventArgs
    {
        public DataMode DataMode { get; }
        public DataModeSelectedEventArgs(DataMode dataMode) { DataMode = dataMode; }
    }

    public class MenuOptionToggledEventArgs : EventArgs
    {
        public bool IsEnabled { get; }
        public MenuOptionToggledEventArgs(bool isEnabled) { IsEnabled = isEnabled; }
    }
}
