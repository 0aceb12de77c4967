using System;
using System.Collections.Generic;
using UnityEngine;

namespace WELVOBEX
{
    /// <summary>
    /// Carries results from the kit's threads to the game thread: actions queued from any thread
    /// run in the next Update.
    /// </summary>
    public class Q1Helper : MonoBehaviour
    {
        private static readonly Queue<Action> queue = new Queue<Action>();

        public static void RunOnGameThread(Action action)
        {
            lock (queue)
            {
                queue.Enqueue(action);
            }
        }

        private void Update()
        {
            while (true)
            {
                Action action;
                lock (queue)
                {
                    if (queue.Count == 0)
                    {
                        return;
                    }
                    action = queue.Dequeue();
                }
                action();
            }
        }
    }
}
