#:project src

using System;

// Does a caller's part of the capture job: redirect, run Main, then print what was captured.
public class Example
{
    public static void Main()
    {
        var console = Console.Out;
        Program.RedirectStd();
        Program.Main(new[] { "first", "two words" });
        console.Write("Captured: " + Program.GetOutput());
    }
}
