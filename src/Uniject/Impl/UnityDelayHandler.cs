using System;
using System.Collections.Generic;
using System.Linq;
using Lanvania.Interface.Framework;
using UnityEngine;

namespace Uniject.Impl
{
    /// <summary>
    /// <see cref="IDelayHandler"/> run by its object's frame updates (real time, not paused with the game).
    /// Enqueuing an action again replaces its pending run.
    /// </summary>
    public class UnityDelayHandler : ComponentBase, IDelayHandler
    {
        private readonly List<KeyValuePair<Action, float>> _pending = new List<KeyValuePair<Action, float>>();

        public UnityDelayHandler(GameObjectBase gameObject) : base(gameObject)
        {
            gameObject.Name = "DelayHandler";
        }

        public void EnqueueAction(Action action, float delaySeconds)
        {
            _pending.RemoveAll(p => p.Key.Equals(action));
            _pending.Add(new KeyValuePair<Action, float>(action, Time.realtimeSinceStartup + delaySeconds));
        }

        protected override void Update()
        {
            var due = _pending.Where(p => p.Value <= Time.realtimeSinceStartup).ToList();
            foreach (var entry in due)
            {
                _pending.Remove(entry);
                entry.Key();
            }
        }
    }
}
