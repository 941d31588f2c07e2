using Xunit;

public class PingTests
{
    [Theory]
    [InlineData("Host is alive: 127.0.0.1 - 127.0.0.1\n", "127.0.0.1")]
    [InlineData("Ping needs a host or IP Address\n")]
    [InlineData("something.invalid - No such host is known\n", "something.invalid")]
    public void PingReportsTheHost(string expected, params string[] args)
    {
        Assert.Equal(expected, Tool.Run("PingCS", ".", args));
    }
}
