/*
 * Holds an x,y pair in Win32 POINT field order, built from two ints or a System.Drawing.Point.
 */
using System.Drawing;

namespace Win32Types
{
	internal struct POINT
	{
		public int x;

		public int y;

		public POINT(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		public POINT(Point point)
		{
			this.x = point.X;
			this.y = point.Y;
		}
	}
}
