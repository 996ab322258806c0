// Stand-in for the game engine's MonoBehaviour: a coroutine runs to its first yield at once, then
// one step a frame (about 1/60 s) on a frame thread of its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        private static readonly List<IEnumerator> s_routines = new List<IEnumerator>();
        private static Thread s_frameThread;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (Step(routine))
            {
                lock (s_routines)
                {
                    s_routines.Add(routine);
                    if (s_frameThread == null)
                    {
                        s_frameThread = new Thread(RunFrames) { IsBackground = true, Name = "Frames" };
                        s_frameThread.Start();
                    }
                }
            }
            return new Coroutine();
        }

        private static void RunFrames()
        {
            while (true)
            {
                Thread.Sleep(16);
                IEnumerator[] routines;
                lock (s_routines)
                {
                    routines = s_routines.ToArray();
                }
                foreach (var routine in routines)
                {
                    if (!Step(routine))
                    {
                        lock (s_routines)
                        {
                            s_routines.Remove(routine);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// As in the engine, a routine that throws is logged and stopped.
        /// </summary>
        private static bool Step(IEnumerator routine)
        {
            try
            {
                return routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
        }
    }
}
