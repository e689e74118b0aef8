/*
 * A MonoBehaviour that moves work from any thread onto Unity's main loop. EnQueue appends an
 * action under a lock on the queue. Update drains the queue every frame and runs the actions in
 * arrival order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RenbeVik
{
    public class MelteVelCallbackQueue : MonoBehaviour
    {
        private Queue<Action> queue = new Queue<Action>();
        public void ClearQueue()
        {
            lock (queue)
            {
                queue.Clear();
            }
        }

        public void EnQueue(Action action)
        {
            lock (queue)
            {
                //最多存储250条回调事件
                if (queue.Count >= 250)
                {
                    // With 250 actions pending, the oldest is dropped, so the 251st call keeps the
                    // newest 250.
                    queue.Dequeue();
                }

                queue.Enqueue(action);
            }
        }

        private Action DeQueue()
        {
            Action action = null;
            lock (queue)
            {
                if (queue.Count > 0)
                {
                    action = queue.Dequeue();
                }
            }

            return action;
        }

        private void Awake()
        {
        }

        private void Update()
        {
            // Each action is taken out under the lock but run outside it. An action may therefore
            // enqueue more work, which runs in this same frame. An exception thrown by an action
            // stops this frame's draining.
            Action action = DeQueue();
            while (action != null)
            {
                action();
                action = DeQueue();
            }

            action = null;
        }

        private void OnDestroy()
        {
            // Actions still pending when the component is destroyed are discarded without running.
            ClearQueue();
        }
    }
}
