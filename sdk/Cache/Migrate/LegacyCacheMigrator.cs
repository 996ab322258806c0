using System.IO;

namespace Caldatra.VroidSdk.Cache.Migrate
{
    /// <summary>
    /// Moves the files of the legacy cache folder "&lt;symbolPrefix&gt;_cache" into the current cache.
    /// </summary>
    public class LegacyCacheMigrator
    {
        private readonly string _legacyCacheDirectoryPath;

        public LegacyCacheMigrator(string symbolPrefix, string persistentDataPath)
        {
            _legacyCacheDirectoryPath = Path.Combine(persistentDataPath, symbolPrefix + "_cache");
        }

        /// <summary>
        /// Sub-folders are kept. A file already in the cache wins over its legacy copy. The legacy
        /// folder is removed afterwards.
        /// </summary>
        public void Migrate(string cacheDirectoryPath)
        {
            if (!Directory.Exists(_legacyCacheDirectoryPath))
            {
                return;
            }

            foreach (var file in Directory.GetFiles(_legacyCacheDirectoryPath, "*", SearchOption.AllDirectories))
            {
                var destination = Path.Combine(cacheDirectoryPath, Path.GetRelativePath(_legacyCacheDirectoryPath, file));
                if (!File.Exists(destination))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(destination));
                    File.Move(file, destination);
                }
            }
            Directory.Delete(_legacyCacheDirectoryPath, true);
        }
    }
}
