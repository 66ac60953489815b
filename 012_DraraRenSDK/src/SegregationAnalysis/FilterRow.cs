/*
 * Stores one mask row's per-spot ignore flags, an array handed out by reference for the line
 * buffers to set, plus a whole-row flag.
 */
using System;
using System.Linq;

namespace DraraRen.SDK.SegregationAnalysis
{
    public class FilterRow
    {
        private bool[] m_Ignored;
        private bool m_IsRowIgnored;

        public FilterRow(int spotCount)
        {
            m_Ignored = new bool[spotCount];
        }

        public bool[] SpotIgnored
        {
            get { return m_Ignored; }
        }

        public bool IsRowIgnored
        {
            get { return m_IsRowIgnored; }
            set { m_IsRowIgnored = value; }
        }

        /// <summary>
        /// A whole-row ignore wins; otherwise each spot prints X when ignored and O when not, so
        /// three spots with the middle one ignored give [O,X,O].
        /// </summary>
        public override string ToString()
        {
            if (IsRowIgnored)
            {
                return "Ignored";
            }

            string[] ignores = new string[m_Ignored.Length];
            for (int i = 0; i < ignores.Length; i++)
            {
                ignores[i] = m_Ignored[i] ? "X" : "O";
            }

            var val = "[" + String.Join(",", ignores) + "]";
            return val;
        }
    }
}
