// The start: plays Unity's part. With no argument it builds the game's scenes and runs the frame
// loop on typed commands (one a line, see README.md); "tests" runs the in-game test runner;
// "config" does the editor's build step for the services configuration.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        string mode = args.Length > 0 ? args[0] : "";
        if (mode == "tests") return InGameTests.Run(Console.Out) == 0 ? 0 : 1;
        if (mode == "config") { EditorBuild.Run(Console.Out); return 0; }
        var session = new Session(Console.Out);
        session.Start();
        string line;
        while (!session.Quit && (line = Console.ReadLine()) != null) session.Command(line);
        return 0;
    }
}
