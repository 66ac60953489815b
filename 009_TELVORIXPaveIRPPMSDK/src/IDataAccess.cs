
namespace TELVORIX.PaveIR.PPM.SDK
{
    /// <summary>
    /// View of the displayed data handed to analysis callbacks.
    /// </summary>
    public interface IDataAccess
    {
        ///<summary>
        ///Access to the displayed data
        ///</summary>
        IProfileInfo ProfileInfo { get; }

        ///<summary>
        ///Access to the units used to display numbers
        ///</summary>
        IUnits Units { get; }

        ///<summary>
        /// Access to which sensors are displayed
        ///(is 0 if not ignored, is 1 if ignored)
        ///</summary>
        DisplayedSensor[] DisplayedSensors { get; }



    }
}
