/*
 * xUnit tests of UnityLegacyCacheMigrator, which is built from a symbol prefix alone. The tests
 * expect it to find "<prefix>_cache" under Application.persistentDataPath. The three cases cover
 * moving a nested tree, keeping a file the cache already has, and doing nothing when there is no
 * legacy folder.
 */
using Caldatra.VroidSdk.Unity.Cache;
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Caldatra.VroidSdk.Unity.Tests
{
    public class CacheTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own GUID-named path. The
        /// path is not created here, and the last test relies on that.
        /// </summary>
        private readonly string _cache = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        [Fact]
        public void MigrateMovesTheLegacyCacheWithItsSubFolders()
        {
            var legacy = Path.Combine(Application.persistentDataPath, "production_cache");
            Directory.CreateDirectory(Path.Combine(legacy, "models"));
            File.WriteAllText(Path.Combine(legacy, "a.txt"), "a");
            File.WriteAllText(Path.Combine(legacy, "models", "b.bin"), "b");

            new UnityLegacyCacheMigrator("production").Migrate(_cache);

            Assert.Equal("a", File.ReadAllText(Path.Combine(_cache, "a.txt")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(_cache, "models", "b.bin")));
            // The legacy folder is removed once its files have been moved.
            Assert.False(Directory.Exists(legacy));
        }

        [Fact]
        public void MigrateKeepsAFileAlreadyInTheCache()
        {
            var legacy = Path.Combine(Application.persistentDataPath, "kept_cache");
            Directory.CreateDirectory(legacy);
            File.WriteAllText(Path.Combine(legacy, "a.txt"), "legacy");
            // The cache file exists before migration, so the legacy copy is skipped, yet it is
            // still deleted along with its folder.
            Directory.CreateDirectory(_cache);
            File.WriteAllText(Path.Combine(_cache, "a.txt"), "current");

            new UnityLegacyCacheMigrator("kept").Migrate(_cache);

            Assert.Equal("current", File.ReadAllText(Path.Combine(_cache, "a.txt")));
            Assert.False(Directory.Exists(legacy));
        }

        [Fact]
        public void MigrateWithoutLegacyFolderDoesNothing()
        {
            // A fresh GUID prefix names a legacy folder that cannot exist, so Migrate returns at
            // once and never creates the cache folder.
            new UnityLegacyCacheMigrator(Guid.NewGuid().ToString("N")).Migrate(_cache);

            Assert.False(Directory.Exists(_cache));
        }
    }
}
