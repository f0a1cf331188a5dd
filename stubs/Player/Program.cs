// Stand-in of the Unity player: reads typed commands (show, click, type, toggle, wait, back, quit) and acts on the world.
using System;
using System.IO;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string settingsPath = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "settings.json");
            var settings = Settings.Load(settingsPath);
            string dataDir = Path.Combine(World.RepoRoot, "stubs", "Player", settings.DataFolder);
            using (var world = World.Start(settings, dataDir))
            {
                Console.WriteLine("server stand-in on " + world.Server.BaseUrl + "; commands: show [path], click path, type path text, toggle path on|off, drag path dx dy, wait [seconds], play seconds, shake, back, quit");
                world.Wait(3);
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    string[] parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length == 0) continue;
                    try
                    {
                        switch (parts[0])
                        {
                            case "show": Console.Write(world.Show(parts.Length > 1 ? parts[1] : "UIRoot")); break;
                            case "click": world.Click(parts[1]); world.Wait(1); break;
                            case "drag": var d = parts[2].Split(' '); world.Drag(parts[1], float.Parse(d[0]), float.Parse(d[1])); world.Wait(1); break;
                            case "type": world.Type(parts[1], parts.Length > 2 ? parts[2] : ""); break;
                            case "toggle": world.Toggle(parts[1], parts.Length > 2 && parts[2] == "on"); world.Wait(1); break;
                            case "wait": world.Wait(parts.Length > 1 ? float.Parse(parts[1]) : 10f); break;
                            case "play": world.Play(float.Parse(parts[1])); break;
                            case "shake": world.Shake(); world.Wait(1); break;
                            case "back": world.Back(); world.Wait(1); break;
                            case "quit": return 0;
                            default: Console.WriteLine("unknown command " + parts[0]); break;
                        }
                    }
                    catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
                    {
                        Console.WriteLine(e.Message);
                    }
                }
            }
            return 0;
        }
    }
}
