/*
 * Runs both PainterElement helpers on a 2x3 RGBA image whose bytes encode each pixel's row and
 * column. After the calls, every byte can be traced back to where it came from in the input.
 */
using System;
using System.Runtime.InteropServices;
using CSPainterElement;
using Xunit;

namespace CSGLPainter.Tests
{
    public class PainterElementTests
    {
        [Fact]
        public void SwapsRedAndBlueAndReversesRows()
        {
            // 2x3 pixels, each pixel's bytes are (row, column, 10 + row, 255).
            byte[] pixels = new byte[2 * 3 * 4];
            for (int row = 0; row < 3; row++)
                for (int col = 0; col < 2; col++)
                {
                    // Pixels are stored row by row, two per row, at 4 bytes each.
                    int i = (row * 2 + col) * 4;
                    pixels[i] = (byte)row; pixels[i + 1] = (byte)col; pixels[i + 2] = (byte)(10 + row); pixels[i + 3] = 255;
                }
            IntPtr data = Marshal.AllocHGlobal(pixels.Length);
            Marshal.Copy(pixels, 0, data, pixels.Length);

            PainterElement.BmpHelperRGBAToBGRA(data, 2, 3);
            // The channel swap runs before the row flip.
            PainterElement.BmpHelperInvertRGBADataY(data, 2, 3);

            byte[] result = new byte[pixels.Length];
            Marshal.Copy(data, result, 0, result.Length);
            Marshal.FreeHGlobal(data);
            for (int row = 0; row < 3; row++)
                for (int col = 0; col < 2; col++)
                {
                    int i = (row * 2 + col) * 4;
                    // The flip puts input row 2 - row at output row row. The swap moves byte 2 (10
                    // + row) into byte 0 and byte 0 (row) into byte 2, while bytes 1 and 3 stay
                    // the same.
                    int sourceRow = 2 - row;
                    Assert.Equal(new byte[] { (byte)(10 + sourceRow), (byte)col, (byte)sourceRow, 255 },
                                 new[] { result[i], result[i + 1], result[i + 2], result[i + 3] });
                }
        }
    }
}
