/*
 * A plain mutable record pairing a sensor's address and status with its index within a thermal
 * row. Every property reads and writes its backing field directly, with no checks.
 */
namespace TELVORIX.PaveIR.PPM.SDK
{
    public class ThermalSensorInfo
    {
        private SensorStatus m_SensorStatus;

        private uint m_Address;
        private int m_IndexInThermalRow;

        public int IndexInThermalRow
        {
            get { return m_IndexInThermalRow; }
            set { m_IndexInThermalRow = value; }
        }

        public uint Address
        {
            get { return m_Address; }
            set { m_Address = value; }
        }

        public SensorStatus SensorStatus
        {
            get { return m_SensorStatus; }
            set { m_SensorStatus = value; }
        }
    }
}
