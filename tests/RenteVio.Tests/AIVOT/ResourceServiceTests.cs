using BelmeLor.AIVOT;
using BelmeLor.AIVOT.Properties;

namespace RenteVio.Tests.AIVOT;

public class ResourceServiceTests
{
    [Fact]
    public void ChangeCulture_SwitchesTheStringTables_AndNoNameGoesBackToEnUs()
    {
        try
        {
            ResourceService.Instance.ChangeCulture("ja-JP");

            Assert.Equal("ja-JP", Resources.Culture.Name);
            Assert.Equal("ja-JP", Messages.Culture.Name);
            Assert.Equal("ja-JP", ResourceService.Instance.Culture.Name);
            // The tables hold English only, so a lookup in another culture falls back to it.
            Assert.Equal("RenteVio", Resources.AppName);

            ResourceService.Instance.ChangeCulture(null);

            Assert.Equal("en-US", Resources.Culture.Name);
            Assert.Equal("en-US", Messages.Culture.Name);
        }
        finally
        {
            ResourceService.Instance.ChangeCulture(null);
        }
    }
}
