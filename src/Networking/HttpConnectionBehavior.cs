/*
 * Provides the MonoBehaviour that runs the connection coroutines, reusing one found in the scene
 * or creating one on first use.
 */
using System;
using UnityEngine;

namespace Caldatra.VroidSdk.Unity.Networking
{
    internal class HttpConnectionBehavior : MonoBehaviour
    {
        private static HttpConnectionBehavior s_instance;
        public static HttpConnectionBehavior Instance
        {
            get
            {
                // Unity's overloaded null check also treats a destroyed instance as null, so a
                // destroyed host is searched for again or recreated under a random GUID name.
                if(s_instance == null)
                {
                    s_instance = FindObjectOfType<HttpConnectionBehavior>();
                    if(s_instance == null)
                    {
                        s_instance = new GameObject(Guid.NewGuid().ToString()).AddComponent<HttpConnectionBehavior>();
                    }
                }
                return s_instance;
            }
        }
    }
}
