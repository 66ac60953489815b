/*
 * Two enums carried by main-menu events. EDefaultViewType picks one of five standard docked views
 * to open, and EMenuActions names each command that a menu item can raise.
 */
namespace TELVORIX.PaveIR.PPM.Views.Contract.Data
{
    public enum EDefaultViewType
    {
        Profile,
        ColorMap,
        ProjectProperties,
        Properties,
        Map
    }

    public enum EMenuActions
    {
        ToggleBadSpotFilter,
        ToggleDistanceHovering,
        OpenDownloadFromTelvorix,
        Export,
        ExportSegment,
        SaveCopy,
        MergeProjects,
        OpenPreferences,
        ConvertToTsiModel,
        InputCustomLocation,
        ManageReports,
        GenerateReport,
        ManageCloud
    }
}
