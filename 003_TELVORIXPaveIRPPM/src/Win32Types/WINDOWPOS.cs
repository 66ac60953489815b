/*
 * Mirrors the Win32 WINDOWPOS fields in order; ToString prints x:y:cx:cy followed by the flags
 * named through SWP_Flags.
 */
using System;

namespace Win32Types
{
	internal struct WINDOWPOS
	{
		public IntPtr hwnd;

		public IntPtr hwndAfter;

		public int x;

		public int y;

		public int cx;

		public int cy;

		public uint flags;

		public override string ToString()
		{
			return string.Concat(new string[] { this.x.ToString(), ":", this.y.ToString(), ":", this.cx.ToString(), ":", this.cy.ToString(), ":", ((SWP_Flags)this.flags).ToString() });
		}
	}
}
