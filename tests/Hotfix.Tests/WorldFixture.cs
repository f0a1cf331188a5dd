using System;
using System.IO;
using Player;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Hotfix.Tests
{
    /// <summary>One world a test class: the server stand-in and the project's start, as the Player runs them.</summary>
    public class WorldFixture : IDisposable
    {
        public World World { get; private set; }
        public string DataDir { get; }

        public WorldFixture()
        {
            DataDir = Path.Combine(Path.GetTempPath(), "hotfix-tests-" + Guid.NewGuid().ToString("N"));
            Start();
        }

        /// <summary>Quits the app and starts it again on the same data folder.</summary>
        public void Restart()
        {
            World.Dispose();
            Start();
        }

        void Start()
        {
            // A start is a new process: the app's shared state begins again.
            typeof(ClassSingleTon<UserData>).GetField("assBundleLoader", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            var settings = Settings.Load(Path.Combine(World.RepoRoot, "stubs", "Player", "settings.json"));
            World = World.Start(settings, DataDir);
            World.Wait(5);
        }

        public void Dispose()
        {
            World.Dispose();
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }
    }
}
