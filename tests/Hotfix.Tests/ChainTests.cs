/*
 * Starts the player world three times on one temporary data directory and checks that each start
 * reaches the launch: the frame rate is set to 24, and on the first run the home page is
 * registered. The first run must write the hot-update DLL, byte-identical to the assembly holding
 * MainStart, and a non-empty database file. The second run must leave both files' write times
 * unchanged, so nothing is fetched again. The third run has no hosts and must still launch from
 * the files already on disk.
 */
using System;
using System.IO;
using BDFramework.ScreenView;
using Player;
using UnityEngine;
using Xunit;

namespace Hotfix.Tests
{
    /// <summary>The start chain: hot-update DLL, art, database, then the launch.</summary>
    public class ChainTests
    {
        [Fact]
        public void TheChainDownloadsOnceThenLaunches()
        {
            // A fresh GUID-named directory per run keeps downloads from earlier runs from
            // satisfying the first start.
            string dataDir = Path.Combine(Path.GetTempPath(), "hotfix-chain-" + Guid.NewGuid().ToString("N"));
            var settings = Settings.Load(Path.Combine(World.RepoRoot, "stubs", "Player", "settings.json"));
            string hotfix = Path.Combine(dataDir, "persistent", "hotfix");
            try
            {
                using (var world = World.Start(settings, dataDir))
                {
                    world.Wait();
                    Assert.Equal(24, Application.targetFrameRate);
                    Assert.Contains("ShouYeGuanLi", ScreenViewManager.instance.MainLayer.Names);
                }
                Assert.Equal(File.ReadAllBytes(typeof(MainStart).Assembly.Location), File.ReadAllBytes(Path.Combine(hotfix, "hotfix.dll")));
                Assert.True(new FileInfo(Path.Combine(hotfix, "WanNianLiData.wnl")).Length > 0);
                DateTime dll = File.GetLastWriteTimeUtc(Path.Combine(hotfix, "hotfix.dll"));
                DateTime db = File.GetLastWriteTimeUtc(Path.Combine(hotfix, "WanNianLiData.wnl"));

                // Resetting to -1 makes the next assertion prove that this start set the rate
                // again.
                Application.targetFrameRate = -1;
                using (var world = World.Start(settings, dataDir))
                {
                    world.Wait();
                    Assert.Equal(24, Application.targetFrameRate);
                }
                // Equal write times show the second start reused both files instead of rewriting
                // them.
                Assert.Equal(dll, File.GetLastWriteTimeUtc(Path.Combine(hotfix, "hotfix.dll")));
                Assert.Equal(db, File.GetLastWriteTimeUtc(Path.Combine(hotfix, "WanNianLiData.wnl")));

                // Offline, no config can be had: the start goes on with what it has.
                Application.targetFrameRate = -1;
                // With an empty host list no request can reach a server.
                settings.Hosts = new string[0];
                using (var world = World.Start(settings, dataDir))
                {
                    world.Wait();
                    Assert.Equal(24, Application.targetFrameRate);
                }
            }
            finally
            {
                // An IOException during cleanup is ignored so it can't replace the test's own
                // outcome.
                try { Directory.Delete(dataDir, true); } catch (IOException) { }
            }
        }
    }
}
