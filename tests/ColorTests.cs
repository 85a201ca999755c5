using System.Drawing;
using Xunit;
using ColorHelpers = TEduBoardCSharp.TEduBoardCSharp;

public class ColorTests
{
    [Fact]
    public unsafe void ToColorAndFromColorKeepEachChannelInPlace()
    {
        var native = new TEduBoardColor(10, 20, 30, 40);
        Color color = ColorHelpers.ToColor(&native);
        Assert.Equal((40, 10, 20, 30), (color.A, color.R, color.G, color.B));

        TEduBoardColor back;
        ColorHelpers.FromColor(&back, Color.FromArgb(40, 10, 20, 30));
        Assert.Equal((10, 20, 30, 40), (back.red, back.green, back.blue, back.alpha));
    }

    [Fact]
    public void LineStyleDefaultIsOneInEveryField()
    {
        TEduBoardLineStyle style = TEduBoardLineStyle.CreateDefault();
        Assert.Equal((1, 1, 1), (style.startArrow, style.endArrow, style.dash));
    }
}
