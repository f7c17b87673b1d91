// Starts UFO Explorer in the host: `dotnet run --project example [-- --data DIR]`.
using System;
using System.IO;
using PlayStats;

public static class Program
{
    public static void Main(string[] args) {
        int data = Array.IndexOf(args, "--data");
        string dataPath = Path.GetFullPath(data >= 0 ? args[data + 1] : "ufo-data");
        Directory.CreateDirectory(dataPath);
        using (StatsServer stats = new StatsServer()) {
            Host.start(dataPath, stats.url);
            Console.WriteLine("UFO Explorer. Saves in " + dataPath + ". " + Host.help);
            string line;
            while (!Host.quit && (line = Console.ReadLine()) != null) {
                try {
                    Host.execute(line);
                } catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
                    // A mistyped command is answered in a line and the game goes on.
                    Console.WriteLine(e is IndexOutOfRangeException ? Host.help : e.Message);
                }
            }
        }
    }
}
