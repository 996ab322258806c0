/*
 * Routes SDK log output to the Unity console. On Awake, the component registers itself as the
 * SDK's log writer and logs its configured level. After that, each message is prefixed with a
 * rich-text tag, while exceptions are passed through without the prefix.
 */
using Caldatra.VroidSdk.Logger;
using System;
using UnityEngine;

namespace Caldatra.VroidSdk.Unity.Logger
{
    public class UnityLogWriter : MonoBehaviour, ISdkLogWriter
    {
        /// <summary>
        /// Set in the inspector, defaults to Info, and is exposed read-only through LogLevel.
        /// </summary>
        [SerializeField] private LogLevel logLevel = LogLevel.Info; 
        private static readonly string LogPrefix = "<b><color=yellow>[</color><color=cyan>VRoid SDK</color><color=yellow>]</color></b>";

        public LogLevel LogLevel
        {
            get
            {
                return logLevel;
            }
        }

        private void Awake()
        {
            SdkLogger.SdkLogWriter = this;
            SdkLogger.Log($"LogLevel is {logLevel}");
        }

        public void Log(object message)
        {
            Debug.Log(string.Format("{0} {1}", LogPrefix, message));
        }
        public void LogWarning(object message)
        {
            Debug.LogWarning(string.Format("{0} {1}", LogPrefix, message));
        }

        public void LogError(object message)
        {
            Debug.LogError(string.Format("{0} {1}", LogPrefix, message));
        }

        public void LogException(Exception e)
        {
            Debug.LogException(e);
        }
    }
}
