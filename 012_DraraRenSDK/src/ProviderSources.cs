/*
 * Enumerations for choosing weather, thermal and motion data sources, and for paving events,
 * sensor states and single infrared sensor selection.
 */
namespace DraraRen.SDK
{
    #region Weather Provider Sources

    public enum WeatherDataProviders
    {
        None,
        WeatherStationWX110, // Network based
        Dummy
    }

    #endregion //Weather Provider Sources

    #region Thermal Provider Sources

    public enum ThermalDataProviders
    {
        None,
        Bars,
        MTPS,
        DigitalSensors,
        Simulator,
        MTPA,
        MTPS_Dummy,
        MTSC,
        GMP,
        CommTool,
        /// <summary>
        /// BARS and MTPSDummy reuse the values of Bars and MTPS_Dummy, so either spelling compares
        /// equal and parses to the same value.
        /// </summary>
        BARS = Bars,
        MTPSDummy = MTPS_Dummy
    }

    #endregion //Termal Provider Sources

    #region Motion Provider Sources

    public enum MotionDataProviders
    {
        None = 0,
        Odo = 1,
        GPS = 2,
        /// <summary>
        /// Odo_Dummy takes 3, right after the explicit GPS = 2, so DF135 is 4 and
        /// MTSC202MovementTrigger is 5; the uppercase and joined names below are aliases of these
        /// values.
        /// </summary>
        Odo_Dummy,
        DF135,
        MTSC202MovementTrigger,
        ODO = Odo,
        ODO_DUMMY = Odo_Dummy,
        OdoDummy = Odo_Dummy
    }

    #endregion //Motion Provider Sources

    #region Pave Events

    public enum PaveEvents
    {
        Unspecific,
        ProjectStarted,
        ProjectStopped,
        /// <summary>
        /// Start, Stop and SCREED_OPERATION_START share the values of ProjectStarted and
        /// ProjectStopped.
        /// </summary>
        Start = ProjectStarted,
        Stop = ProjectStopped,
        SCREED_OPERATION_START = ProjectStarted
    }

    #endregion //Pave Events

    #region Sensor Status

    /// <summary>
    /// Stored in one byte; OK is 0 and Active is 8.
    /// </summary>
    public enum SensorStatus : byte
    {
        OK,
        Missing,
        GeneralError,
        Unknown,
        Defect,
        Disabled,
        OffMat,
        OnMat,
        Active
    }

    #endregion //Sensor Status

    #region Single IR Sensors

    public enum SingleIRSensors
    {
        None,
        Any,
        Specific
    }

    #endregion //Single IR Sensors
}
