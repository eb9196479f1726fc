using System.IO;
using BelmeLor.Common.Helper;

namespace RenteVio.Tests.Common;

public class HelperTests
{
    [Fact]
    public void ArrayHelper_Intersection_GivesFirstIndexesAndCommonItems()
    {
        var src = new[] { "a", "b", "a", "c" };
        var dst = new[] { "c", "a", "x" };

        Assert.Equal(new[] { 0, 3 }, ArrayHelper.ArrayGetIntersectIndex(src, dst));
        Assert.Equal(new[] { "a", "c" }, ArrayHelper.ArrayGetIntersect(src, dst));
        Assert.Empty(ArrayHelper.ArrayGetIntersectIndex(src, new[] { "z" }));
    }

    [Fact]
    public void FileHelper_EnumeratesEveryLineWithoutTerminators()
    {
        var path = Path.GetTempFileName();
        try
        {
            File.WriteAllText(path, "first\r\nsecond\n\nlast");
            Assert.Equal(new[] { "first", "second", "", "last" }, FileHelper.EnumerateLargeFileLines(path));
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void TextHelper_SplitText_PadsToCountOrKeepsParts()
    {
        Assert.Equal(new[] { "a", "b", "-", "-" }, TextHelper.SplitText("a,b", ",", 4, "-"));
        Assert.Equal(new[] { "a", "b", "c" }, TextHelper.SplitText("a,b,c", ",", -1, "-"));
        Assert.Equal(new[] { "", "-" }, TextHelper.SplitText("", ",", 2, "-"));
        Assert.Equal(new[] { "a", "b", "c" }, TextHelper.SplitText("a,b,c", ",", 2, "-"));
    }
}
