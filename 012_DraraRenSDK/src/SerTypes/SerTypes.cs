using System;

namespace SerTypes
{
    /// <summary>
    /// Tags stored objects; values are implied by order, so new entries belong at the end.
    /// </summary>
    public enum SerializableTypeID
    {
        // project settings
        ProjectSettings = 0,

        // thermal row data
        ThermalRow,

        GPSPosition,

        PaveEvent,

        PaveEventV2,

        WeatherData,

        AsphaltDeliveryBill,
        ProjectSettingsV7,

        // GPS Position data with signal quality data
        GPSPositionWithQuality,

        // Information about thermal array
        ThermalSensorInfo,

        // Precise (RTK) GPS position
        GPSPositionPrecise,

        // Single infra red spot
        SingleIRSpot,

        // Information about single infra red array
        SingleIRSensorInfo,

        // v8
        ProjectSettingsV8,

        // One paving thickness measurement
        Thickness
    }

    /// <summary>
    /// Objects stored as raw bytes and rebuilt from them.
    /// </summary>
    public interface IByteArrayConvertible
    {
        byte[] ToByteArray();
        /// <summary>
        /// Expected to rebuild the object from bytes ToByteArray produced.
        /// </summary>
        void FromByteArray(byte[] rawObject);
        SerializableTypeID TypeID { get; }
    }

    public interface IHasTimeStamp
    {
        DateTime CreationDateTime { get; }
    }
}
