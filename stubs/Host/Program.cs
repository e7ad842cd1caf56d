// Stands in for the Unity player app on a phone: starts the game and takes the user's commands, one a line.
//   dotnet run --project stubs/Host [-- --data DIR] [--scene NAME] [--offline] [--sample-story]
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = null, scene = null;
        bool offline = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
            else if (args[i] == "--offline") offline = true;
            else if (args[i] == "--sample-story") C.IsSampleStoryTestMode = true;   // the build's sample-story test mode
            else { Console.Error.WriteLine("usage: Host [--data DIR] [--scene NAME] [--offline] [--sample-story]"); return 2; }
        }
        C.IsShowSoundDebugLog = true;   // the game logs the BGM and sound effects it plays (nothing is heard)
        GameHost host = new GameHost(data, offline);
        host.Boot(scene);
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.Write(host.Run(line));
            Console.Out.Flush();
        }
        host.Stop();
        return 0;
    }
}
