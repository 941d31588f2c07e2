using Xunit;

public class PartTests
{
    [Fact]
    public void MainEchoesEachArgumentIntoTheCapturedOutput()
    {
        Program.RedirectStd();
        Program.Main(new[] { "alpha", "two words" });
        Program.RedirectStd();
        System.Console.Error.WriteLine("error");
        Assert.Equal("alpha\ntwo words\nerror\n", Program.GetOutput());
        Assert.Equal("", Program.GetOutput());
    }
}
