using System;
using System.Runtime.InteropServices;

namespace CSPainterElement
{
    /// <summary>
    /// Helpers that turn an RGBA frame read from GL into the layout a Bitmap expects. Both work in
    /// place on width*height pixels of 4 bytes.
    /// </summary>
    public class PainterElement
    {
        /// <summary>
        /// Swaps bytes 0 and 2 of every pixel, so RGBA becomes BGRA.
        /// </summary>
        public static void BmpHelperRGBAToBGRA(IntPtr data, uint width, uint height)
        {
            byte[] buffer = new byte[width * height * 4];
            Marshal.Copy(data, buffer, 0, buffer.Length);
            for (int i = 0; i < buffer.Length; i += 4)
            {
                byte tmp = buffer[i];
                buffer[i] = buffer[i + 2];
                buffer[i + 2] = tmp;
            }
            Marshal.Copy(buffer, 0, data, buffer.Length);
        }

        /// <summary>
        /// Reverses the order of the rows, turning GL's bottom-up rows into top-down ones.
        /// </summary>
        public static void BmpHelperInvertRGBADataY(IntPtr data, uint width, uint height)
        {
            int lineSize = (int)width * 4;
            byte[] buffer = new byte[lineSize * height];
            Marshal.Copy(data, buffer, 0, buffer.Length);
            for (int row = 0; row < height; row++)
            {
                Marshal.Copy(buffer, row * lineSize, data + ((int)height - 1 - row) * lineSize, lineSize);
            }
        }
    }
}
