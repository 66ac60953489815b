namespace DraraRen.SDK
{
    #region Weather Provider Sources

    /// <summary>
    /// Sources weather data can come from.
    /// </summary>
    public enum WeatherDataProviders
    {
        None,
        WeatherStationWX110, // Network based
        Dummy
    }

    #endregion //Weather Provider Sources

    #region Thermal Provider Sources

    /// <summary>
    /// Sources thermal row data can come from.
    /// </summary>
    public enum ThermalDataProviders
    {
        None,
        Bars,
        MTPS,
        DigitalSensors,
        Simulator,
        MTPA
    }

    #endregion //Termal Provider Sources

    #region Motion Provider Sources

    /// <summary>
    /// Sources of distance or position used to place rows.
    /// </summary>
    public enum MotionDataProviders
    {
        None,
        Odo,
        GPS,
        Odo_Dummy,
        DF135,
        MTSC202MovementTrigger
    }

    #endregion //Motion Provider Sources

    #region Pave Events

    public enum PaveEvents
    {
        Unspecific,
        ProjectStarted,
        ProjectStopped
    }

    #endregion //Pave Events

    #region Sensor Status

    /// <summary>
    /// Byte-sized so a status fits in one stored byte.
    /// </summary>
    public enum SensorStatus : byte
    {
        OK,
        Missing,
        GeneralError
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
