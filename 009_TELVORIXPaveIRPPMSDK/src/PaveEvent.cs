/*
 * Holds one event record: an event number, a timestamp and a text that is never null.
 */
using System;

namespace TELVORIX.PaveIR.PPM.SDK
{
    public partial class PaveEvent
    {
        private DateTime m_TimeStamp;

        private PaveEvents m_EventNr;
        private string m_Text = string.Empty;

        public PaveEvent()
        {
        }

        public string Text
        {
            get { return m_Text; }
            set
            {
                // Assigning null stores an empty string, so callers reading Text need no null
                // check.
                if (value == null)
                {
                    m_Text = string.Empty;
                    return;
                }
                m_Text = value;
            }
        }

        public PaveEvents EventNr
        {
            get { return m_EventNr; }
            set { m_EventNr = value; }
        }

        public DateTime TimeStamp
        {
            get { return m_TimeStamp; }
            set { m_TimeStamp = value; }
        }
    }
}
