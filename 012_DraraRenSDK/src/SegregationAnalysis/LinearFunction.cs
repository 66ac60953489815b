/*
 * Represents y = Delta * x + Offset and can fit Delta and Offset to sample points by ordinary
 * least squares.
 */
namespace DraraRen.SDK.SegregationAnalysis
{
    internal class LinearFunction
    {
        private double m_Delta;
        private double m_Offset;

        public LinearFunction()
            : this(1.0, 0.0)
        {
        }

        public LinearFunction(double delta, double offset)
        {
            m_Delta = delta;
            m_Offset = offset;
        }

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
        /// Delta is the sum of (x - mean x)(y - mean y) over the sum of (x - mean x) squared, and
        /// Offset puts the line through both means. For x {0,1,2} and y {1,3,5} the means are 1 and
        /// 3 and the sums 4 and 2, so Delta is 2 and Offset 1. y must be at least as long as x;
        /// empty input or all-equal x give a zero divisor, so the results become NaN or infinite.
        /// </summary>
        public void InitFromRegression(double[] x, double[] y)
        {
            double middleX = 0;
            double middleY = 0;

            for (int i = 0; i < x.Length; i++)
            {
                middleX += x[i];
                middleY += y[i];
            }

            middleX /= x.Length;
            middleY /= y.Length;

            double[] xMinusMiddleX = new double[x.Length];
            double[] yMinusMiddleY = new double[x.Length];
            double[] xMinusMiddleXSquared = new double[x.Length];
            double[] xMinusMiddleXMulyMinusMiddleY = new double[x.Length];

            double sumOfxMinusMiddleXSquared = 0;
            double sumOfxMinusMiddleXMulyMinusMiddleY = 0;

            for (int i = 0; i < x.Length; i++)
            {
                xMinusMiddleX[i] = x[i] - middleX;
                yMinusMiddleY[i] = y[i] - middleY;
                xMinusMiddleXSquared[i] = xMinusMiddleX[i] * xMinusMiddleX[i];
                xMinusMiddleXMulyMinusMiddleY[i] = xMinusMiddleX[i] * yMinusMiddleY[i];
                sumOfxMinusMiddleXSquared += xMinusMiddleXSquared[i];
                sumOfxMinusMiddleXMulyMinusMiddleY += xMinusMiddleXMulyMinusMiddleY[i];
            }

            m_Delta = sumOfxMinusMiddleXMulyMinusMiddleY / sumOfxMinusMiddleXSquared;
            m_Offset = middleY - m_Delta * middleX;
        }

        public double F(double x)
        {
            return m_Delta * x + m_Offset;
        }

        /// <summary>
        /// Computes in double and narrows the result to float.
        /// </summary>
        public float F(float x)
        {
            return (float)(m_Delta * x + m_Offset);
        }
    }
}
