/*
 * Declares the structures and entry point for the coredll gradient fill: callers fill TRIVERTEX
 * colour vertices and GRADIENT_RECT pairs of indexes into that vertex array, then pass both with a
 * fill mode.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Drawing
{
    [CLSCompliant(false)]
    public struct TRIVERTEX
    {
        public int x;
        public int y;
        public ushort Red;
        public ushort Green;
        public ushort Blue;
        public ushort Alpha;

        public TRIVERTEX(int x, int y, ushort red, ushort green, ushort blue, ushort alpha)
        {
            this.x = x;
            this.y = y;
            // Channels are 16 bits with the colour in the high byte, so an 8-bit value is shifted
            // up: red 255 becomes 0xFF00.
            this.Red = (ushort)(red << 8);
            this.Green = (ushort)(green << 8);
            this.Blue = (ushort)(blue << 8);
            this.Alpha = (ushort)(alpha << 8);
        }
    }

    [CLSCompliant(false)]
    public struct GRADIENT_RECT
    {
        /// <summary>
        /// Indexes into the vertex array passed to GradientFill, not coordinates.
        /// </summary>
        public uint UpperLeft;
        public uint LowerRight;

        public GRADIENT_RECT(uint ul, uint lr)
        {
            this.UpperLeft = ul;
            this.LowerRight = lr;
        }
    }

    public sealed class Win32Helper
    {
        [DllImport("coredll.dll", SetLastError = true)]
        [CLSCompliant(false)]
        public static extern bool GradientFill(
            IntPtr hdc,
            TRIVERTEX[] pVertex,
            uint dwNumVertex,
            GRADIENT_RECT[] pMesh,
            uint dwNumMesh,
            uint dwMode
            );

        // Fill modes
        public const int GRADIENT_FILL_RECT_H = 0x00000000;
        public const int GRADIENT_FILL_RECT_V = 0x00000001;
    }
}
