/*
 * Checks that colour channels keep their places when converting between the native TEduBoardColor
 * and System.Drawing.Color. The native type takes red, green, blue, alpha, while Color.FromArgb
 * takes alpha first. It also checks the default line style.
 */
using System.Drawing;
using Xunit;

namespace TEduBoardCSharp.Tests
{
    public class ColorTests
    {
        [Fact]
        public unsafe void ToColorAndFromColorKeepEachChannelInPlace()
        {
            var native = new TEduBoardColor(10, 20, 30, 40);
            Color color = TEduBoardCSharp.ToColor(&native);
            // Native (10, 20, 30, 40) must come out as A=40, R=10, G=20, B=30.
            Assert.Equal((40, 10, 20, 30), (color.A, color.R, color.G, color.B));

            TEduBoardColor back;
            TEduBoardCSharp.FromColor(&back, Color.FromArgb(40, 10, 20, 30));
            Assert.Equal((10, 20, 30, 40), (back.red, back.green, back.blue, back.alpha));
        }

        [Fact]
        public void LineStyleDefaultIsOneInEveryField()
        {
            global::TEduBoardLineStyle style = global::TEduBoardLineStyle.CreateDefault();
            // CreateDefault sets startArrow, endArrow and dash to 1 each.
            Assert.Equal((1, 1, 1), (style.startArrow, style.endArrow, style.dash));
        }
    }
}
