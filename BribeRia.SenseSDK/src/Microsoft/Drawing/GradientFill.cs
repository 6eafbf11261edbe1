/*
 * Fills a rectangle with a two-colour gradient through the Win32 GradientFill call, from
 * startColor at the top-left corner to endColor at the bottom-right, with fillDir as the mode, and
 * returns the call's result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BribeRia.SenseSDK.DrawingCE;

namespace Microsoft.Drawing
{
	public sealed class GradientFill 
	{
		public static bool Fill(Graphics gr, Rectangle rc, Color startColor, Color endColor, FillDirection fillDir) 
		{
			TRIVERTEX[] v = new TRIVERTEX[2];
			v[0] = new TRIVERTEX(rc.X, rc.Y, startColor.R, startColor.G, startColor.B, 0);
			v[1] = new TRIVERTEX(rc.Right, rc.Bottom, endColor.R, endColor.G, endColor.B, 0);

			GRADIENT_RECT[] m = new GRADIENT_RECT[] {new GRADIENT_RECT(0,1)};

			// The native call draws on the device context, which is released right after it.
			IntPtr hdc = gr.GetHdc();
			bool b = Win32Helper.GradientFill(hdc, v, (uint)v.Length, m, (uint)m.Length, (uint)fillDir);
			gr.ReleaseHdc(hdc);
			return b;
		}
	}
}
