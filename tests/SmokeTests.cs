using Xunit;

public class SmokeTests : GameTest
{
    [Fact]
    public void MenuShowsPlay()
    {
        Assert.Contains("<PlayButton>", Screen());
        Assert.Empty(Exceptions);
    }
}
