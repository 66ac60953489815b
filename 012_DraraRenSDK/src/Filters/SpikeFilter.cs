using System.Linq;

namespace DraraRen.SDK.Filters
{
    /// <summary>
    /// The idea is, if you are giving a range of acceptable values,
    /// and you get something outside of it, your sensor data is probably
    /// wrong.
    /// 
    /// Use this to throw away obviously wrong values.
    /// </summary>
    public class SpikeFilter
    {
        private int m_Count;
        private short m_UsedTemperature;

        /// <summary>
        /// Number of samples from the sensor before resetting
        /// </summary>
        private int samplecount;
        public int SampleCount
        {
            get
            {
                return samplecount; 
            }
            set
            {
                samplecount = value;
            }
        }

        /// <summary>
        /// When should we throw data away?
        /// </summary>
        private short threshold;
        public short Threshold
        {
            get
            {
                return threshold;
            }
            set
            {
                threshold = value;
            }
        }

        public SpikeFilter()
        {
            Reset();
        }

        public void Reset()
        {
            // Reset also puts SampleCount and Threshold back to these defaults, discarding values
            // set earlier.
            SampleCount = 5;
            Threshold = 200;
            m_Count = 0;
            // short.MaxValue means no reading yet; a first reading equal to it leaves the filter
            // still waiting for a starting value.
            m_UsedTemperature = short.MaxValue;
        }

        public short Filter(short temperature)
        {
            // if our used is still 32767
            if(m_UsedTemperature == short.MaxValue)
            {
                // this is our initial read
                m_UsedTemperature = temperature;
                // The first reading is kept even when it is zero.
                return m_UsedTemperature;
            }

            // another safety
            if(temperature == 0)
            {
                return m_UsedTemperature;
            }

            // These sums are done in int, so they cannot wrap. With used 1000 and Threshold 200,
            // only readings below 800 or above 1200 are spikes.
            bool lowerThanUsed = (temperature < m_UsedTemperature - Threshold);
            bool higherThanUsed = (m_UsedTemperature + Threshold < temperature);
            // if our temperature is outside our limit
            if (lowerThanUsed || higherThanUsed)
            {
                // increment how many samples we've thrown away
                // if we get greater than than count, this becomes the 
                // used value
                if (m_Count >= SampleCount)
                {
                    // With SampleCount 5, the sixth spike in a row is accepted here. The spikes
                    // need not agree with each other, and a SampleCount of 0 or less accepts every
                    // spike at once.
                    m_Count = 0;
                }
                else
                {
                    m_Count++;
                }
            }// spikes outside raw sample counter
            else
            {
                m_Count = 0;
            }

            if(m_Count == 0)
            {
                m_UsedTemperature = temperature;
            }

            return m_UsedTemperature;
        }

    }// end class
}// end ns
