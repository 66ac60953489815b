/*
 * Models a straight line y = Delta * x + Offset. The coefficients are set through the constructors
 * or properties, or fitted to sample points by least squares in InitFromRegression. F then
 * evaluates the line in double or float precision.
 */
using System.Windows.Forms;
using TELVORIX.PaveIR.PPM.SDK;
using TELVORIX.PaveIR.PPM.SDK.Data;
using TELVORIX.PaveIR.PPM.SDK.Modules;
using TELVORIX.PaveIR.PPM.SDK.Report;
using TELVORIX.PaveIR.PPM.SDK.Units;
using TELVORIX.PaveIR.PPM.Modules.Forms;
using M = MathNet.Numerics.LinearAlgebra;

namespace TELVORIX.PaveIR.PPM.Modules
{
    public class Function
    {
        private double m_Delta;
        private double m_Offset;

        public double Offset
        {
            get { return m_Offset; }
            set { m_Offset = value; }
        }

        public double Delta
        {
            get { return m_Delta; }
            set { m_Delta = value; }
        }

        /// <summary>
        /// The default line is the identity, so F(x) returns x until the coefficients change.
        /// </summary>
        public Function()
            : this(1.0, 0.0)
        {
        }

        public Function(double delta, double offset)
        {
            m_Delta = delta;
            m_Offset = offset;
        }

        /// <summary>
        /// Least-squares fit. Example: x = {0,1,2} and y = {1,3,5} give means 1 and 3, a sum of
        /// dx*dy of 4 and a sum of dx² of 2, so Delta = 2 and Offset = 3 - 2*1 = 1. y needs at
        /// least x.Length entries.
        /// </summary>
        public void InitFromRegression(double[] x, double[] y)
        {
            double xm = 0;
            double ym = 0;

            for (int i = 0; i < x.Length; i++)
            {
                xm += x[i];
                ym += y[i];
            }

            xm /= (double)x.Length;
            ym /= (double)y.Length;

            double[] dx = new double[x.Length];
            double[] dy = new double[x.Length];

            double[] dx2 = new double[x.Length];
            double[] dxdy = new double[x.Length];

            double sumdx2 = 0;
            double sumdxdy = 0;

            for (int i = 0; i < x.Length; i++)
            {
                dx[i] = x[i] - xm;
                dy[i] = y[i] - ym;

                dx2[i] = dx[i] * dx[i];
                dxdy[i] = dx[i] * dy[i];

                sumdx2 += dx2[i];
                sumdxdy += dxdy[i];
            }
            // Empty input, or x values that are all equal, make sumdx2 zero, which leaves Delta
            // and Offset infinite or NaN.
            m_Delta = sumdxdy / sumdx2;
            m_Offset = ym - m_Delta * xm;
        }

        public double F(double x)
        {
            return m_Delta * x + m_Offset;
        }

        public float F(float x)
        {
            // The arithmetic runs in double and is narrowed to float only at the end.
            return (float)(m_Delta * x + m_Offset);
        }
    }
}
