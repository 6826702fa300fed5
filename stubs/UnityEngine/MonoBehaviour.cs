// Stand-in for Unity's MonoBehaviour: messages found by name, coroutines and invokes with Unity's rules.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal string methodName;
        internal MonoBehaviour owner;
        internal object waitingFor;
        internal long yieldFrame;
        internal long yieldSequence;
        internal double resumeAt;
        internal bool stopped;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;
        [NonSerialized] internal bool awoken;

        public static void print(object message) => Debug.Log(message);

        /// <summary>Runs at once up to the first yield. A routine can't start on an inactive object.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

        public Coroutine StartCoroutine(string methodName) => StartByName(methodName);

        /// <summary>By name with one argument; StopCoroutine(methodName) stops it.</summary>
        public Coroutine StartCoroutine(string methodName, object value) => StartByName(methodName, value);

        Coroutine StartByName(string methodName, params object[] values)
        {
            MethodInfo method = Engine.FindMethod(GetType(), methodName, values.Length);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Begin((IEnumerator)method.Invoke(this, values), methodName);
        }

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine { routine = routine, methodName = methodName, owner = this };
            Engine.routines.Add(coroutine);
            Engine.Advance(coroutine);
            return coroutine;
        }

        /// <summary>Stops only the routines started by that name.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.routines)
                if (c.owner == (object)this && c.methodName == methodName) c.stopped = true;
        }

        /// <summary>Stops only the routine of that same enumerator.</summary>
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Engine.routines)
                if (c.owner == (object)this && ReferenceEquals(c.routine, routine)) c.stopped = true;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.stopped = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.routines)
                if (c.owner == (object)this) c.stopped = true;
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == (object)this);

    }
}
