namespace TELVORIX.PaveIR.PPM.SDK
{
    /// <summary>
    /// Unit labels and conversions between the metric base and the unit system chosen for display.
    /// Stored values stay metric, and these methods convert only for display and input.
    /// </summary>
    public interface IUnits
    {///<summary>
        /// For metric Systems it is km/h
        /// For Imperial systems it is mph
        ///</summary>
        string LowSpeed { get; }

        ///<summary>
        /// For metric Systems it is mps (meters per seconds)
        /// For Imperial systems it is fps (foot per seconds)
        ///</summary>
        string HighSpeed { get; }

        ///<summary>
        /// For metric Systems it is meters
        /// For Imperial systems it is yards
        ///</summary>
        string HighDistance { get; }

        ///<summary>
        /// For metric Systems it is Centimeters
        /// For Imperial systems it is feet
        ///</summary>
        string LowDistance { get; }

        ///<summary>
        /// For metric Systems it is degree Celsius
        /// For Imperial systems it is degree Fahrenheit
        ///</summary>
        string Degree { get; }

        ///<summary>
        /// returns the unit system 
        /// if true: metric 
        /// if false: imperial
        ///</summary>
        bool IsMetric { get; }

        /// <summary>
        /// Default or loaded speed unit
        /// </summary>
        string SpecialSpeed { get; }



        /// <summary>
        /// Convert a degree specified in metric system to current unit system.
        /// If current system is metric, no conversion occurs.
        /// </summary>
        /// <param name="metricDegrees">Degrees in metric</param>
        /// <returns>Temperature in current unit system</returns>
        double ConvertRelativeDegreesToCurrent(double metricDegrees);

        /// <summary>
        /// Convert a degree specified in metric system to current unit system.
        /// If current system is metric, no conversion occurs.
        /// </summary>
        /// <param name="metricDegrees">Degrees in metric</param>
        /// <returns>Degrees in current unit system</returns>
        double ConvertDegreesToCurrent(double metricDegrees);

        /// <summary>
        /// Convert a degree specified in metric system to current unit system.
        /// If current system is metric, no conversion occurs.
        /// </summary>
        /// <param name="metricDegrees">Degrees in metric</param>
        /// <returns>Degrees in current unit system</returns>
        short ConvertDegreesToCurrent(short metricDegrees);

        /// <summary>
        /// Convert a degree specified in metric system to current unit system.
        /// If current system is metric, no conversion occurs.
        /// </summary>
        /// <param name="metricDegrees">Degrees in metric</param>
        /// <returns>Degrees in current unit system</returns>
        float ConvertDegreesToCurrent(float metricDegrees);

        ///<summary>
        /// Convert a distance specified in the metric system to current unit system.
        /// If current system is metric, no conversion occurs.
        ///</summary>
        ///<param name="metricHighDistance">Distance in metric</param>
        ///<returns>Distance in current unit system</returns>

        double ConvertHighDistanceToCurrent(double metricHighDistance);
        ///<summary>
        /// Convert a distance specified in the metric system to current unit system.
        /// If current system is metric, no conversion occurs.
        ///</summary>
        ///<param name="metricLowDistance">Distance in metric</param>
        ///<returns>Distance in current unit system</returns>
        double ConvertLowDistanceToCurrent(double metricLowDistance);

        /// <summary>
        /// Convert a degree specified in the current unit system to metric system.
        /// If current system is metric, no conversion occurs.
        /// </summary>
        /// <param name="degrees">Degrees in current unit system</param>
        /// <returns>Degrees in metric</returns>
        double ConvertRelativeDegreesFromCurrent(double degrees);

        /// <summary>
        /// Convert a degree specified in the current unit system to metric system.
        /// If current system is metric, no conversion occurs.
        /// </summary>
        /// <param name="degrees">Degrees in current unit system</param>
        /// <returns>Degrees in metric</returns>
        double ConvertDegreesFromCurrent(double degrees);
        ///<summary>
        /// Convert a distance specified in the current unit system to metric system.
        /// If current system is metric, no conversion occurs.
        ///</summary>
        ///<param name="highDistance">Distance in current unit system</param>
        ///<returns>Distance in metric</returns>
        double ConvertHighDistanceFromCurrent(double highDistance);

        ///<summary>
        /// Convert a distance specified in the current unit system to metric system.
        /// If current system is metric, no conversion occurs.
        ///</summary>
        ///<param name="lowDistance">Distance in current unit system</param>
        ///<returns>Distance in metric</returns>
        double ConvertLowDistanceFromCurrent(double lowDistance);
    }
}
