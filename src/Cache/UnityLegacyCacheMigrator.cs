/*
 * Adapts the base legacy cache migrator to Unity by passing it the given symbol prefix and Unity's
 * persistent data directory.
 */
using Caldatra.VroidSdk.Cache.Migrate;
using UnityEngine;

namespace Caldatra.VroidSdk.Unity.Cache
{
    public sealed class UnityLegacyCacheMigrator : LegacyCacheMigrator
    {
        public static readonly string PersistentDataPath = Application.persistentDataPath;
        public static readonly string TemporaryCachePath = Application.temporaryCachePath;

        public UnityLegacyCacheMigrator(string symbolPrefix)
            : base(symbolPrefix, PersistentDataPath)
        {
        }
    }
}
