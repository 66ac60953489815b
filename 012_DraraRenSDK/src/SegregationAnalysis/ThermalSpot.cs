/*
 * A single temperature reading: the row it came from, its sensor index across that row, and its
 * value in the row's spot units.
 */
using SerTypes;

namespace DraraRen.SDK.SegregationAnalysis
{
    public class ThermalSpot
    {
        #region Constructor

        /// <summary>
        /// The temperature is passed separately rather than read from the row, so it holds whatever
        /// the caller supplied; GetAnalysedSpots passes row.Spots[index].
        /// </summary>
        public ThermalSpot(ThermalRow row, int index, short temperature)
        {
            m_ThermalRow = row;
            m_Index = index;
            m_Temperature = temperature;
        }

        #endregion //Constructor
        #region private members

        private ThermalRow m_ThermalRow;
        private int m_Index;
        private short m_Temperature;

        #endregion //private members
        #region public members

        public int Index
        {
            get { return m_Index; }
            set { m_Index = value; }
        }

        public ThermalRow ThermalRow
        {
            get { return m_ThermalRow; }
            set { m_ThermalRow = value; }
        }

        public short Temperature
        {
            get { return m_Temperature; }
            set { m_Temperature = value; }
        }

        #endregion //public members
    }
}
