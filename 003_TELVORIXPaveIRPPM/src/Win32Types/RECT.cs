/*
 * Holds a rectangle as four edges in Win32 RECT field order, with position and size derived from
 * those edges.
 */
using System;
using System.Linq;

namespace Win32Types
{
	internal struct RECT
	{
		public int left;

		public int top;

		public int right;

		public int bottom;

		public POINT Location
		{
			get
			{
				return new POINT(this.left, this.top);
			}
			set
			{
				// Moving keeps the size: left 10, right 50 moved to x 20 gives right 60.
				this.right = this.right - (this.left - value.x);
				this.bottom = this.bottom - (this.top - value.y);
				this.left = value.x;
				this.top = value.y;
			}
		}

		internal uint Width
		{
			get
			{
				// Abs keeps the size positive even when the edges are reversed.
				return (uint)Math.Abs(this.right - this.left);
			}
			set
			{
				// Only the right edge moves; left stays put.
				this.right = this.left + (int)value;
			}
		}

		internal uint Height
		{
			get
			{
				return (uint)Math.Abs(this.bottom - this.top);
			}
			set
			{
				this.bottom = this.top + (int)value;
			}
		}

		public override string ToString()
		{
			return string.Concat(new string[] { this.left.ToString(), ":", this.top.ToString(), ":", this.right.ToString(), ":", this.bottom.ToString() });
		}
	}
}
