using System;
using System.IO;
using System.Linq;

public class Program
{
    public static StringWriter stdout = new StringWriter();
    public static bool stdredirected = false;

    public static void RedirectStd()
    {
        // The guard makes repeated calls harmless; error and output share one buffer, so their
        // text interleaves.
        if (!stdredirected)
        {
            Console.SetOut(stdout);
            Console.SetError(stdout);
            stdredirected = true;
        }
    }

    public static string GetOutput()
    {
        var sb = stdout.GetStringBuilder();
        string result = stdout.ToString();
        // Taking the text before clearing returns everything captured so far; the shared
        // StringBuilder is then emptied so the next call starts blank.
        sb.Remove(0, sb.Length);
        stdout.Flush();
        return result;
    }

    public static void Main(string[] args)
    {
        args.ToList().ForEach(arg => Console.WriteLine(arg));
    }
}
