// Stand-in for the game engine's Application: two fixed folders of this machine's user.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Unlike the engine's folders, which depend on company and product, these are shared by
        /// every app.
        /// </summary>
        private static readonly string s_root = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "UnityEngineStandIn");

        public static string persistentDataPath
        {
            get
            {
                return Directory.CreateDirectory(Path.Combine(s_root, "PersistentData")).FullName;
            }
        }

        public static string temporaryCachePath
        {
            get
            {
                return Directory.CreateDirectory(Path.Combine(s_root, "TemporaryCache")).FullName;
            }
        }
    }
}
