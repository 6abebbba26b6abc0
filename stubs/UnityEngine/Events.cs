// Stand-in for the Unity engine's UnityEvent (UnityEngine.Events). Listeners added with
// AddListener are runtime ones and are not copied by Instantiate; those added as the editor does
// (UnityEditor.Events.UnityEventTools.AddPersistentListener) are serialised and copied.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField]
        internal List<Delegate> persistent = new List<Delegate>();

        [NonSerialized]
        internal List<Delegate> runtime = new List<Delegate>();

        protected List<Delegate> Calls()
        {
            var calls = new List<Delegate>(persistent);
            calls.AddRange(runtime);
            return calls;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => runtime.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in Calls()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => runtime.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Calls()) call(arg0);
        }
    }
}

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        /// <summary>
        /// This stub keeps any delegate as a persistent listener, lambdas and static methods
        /// included, where Unity's editor call throws unless the delegate's target is a
        /// UnityEngine.Object.
        /// </summary>
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) => unityEvent.persistent.Add(call);

        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call) => unityEvent.persistent.Add(call);
    }
}
