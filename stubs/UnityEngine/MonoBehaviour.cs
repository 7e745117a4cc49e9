// Stand-in for Unity's MonoBehaviour: messages found by name through reflection, and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out MethodInfo m)) return m;
            // Methods match by name and argument count only, with no check of parameter types.
            for (Type t = type; m == null && t != null; t = t.BaseType)
                foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (c.Name == name && c.GetParameters().Length == args) m = c;
            return methods[(type, name, args)] = m;
        }

        // Calls the message if this behaviour has it; an exception goes to the log, as in Unity.
        internal object Message(string name, params object[] args)
        {
            MethodInfo m = Method(GetType(), name, args.Length);
            if (m == null) return null;
            try
            {
                return m.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Begin(new Coroutine(this, null, routine)); }

        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.Begin(new Coroutine(this, methodName, (IEnumerator)Message(methodName)));
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.coroutines.ToArray())
                if (c.owner == this && c.name == methodName) c.Stop();
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly string name;
        internal readonly IEnumerator routine;
        internal bool done;
        internal float until;
        internal int frame;

        internal Coroutine(MonoBehaviour owner, string name, IEnumerator routine)
        {
            this.owner = owner;
            this.name = name;
            this.routine = routine;
        }

        internal void Stop()
        {
            done = true;
            Engine.coroutines.Remove(this);
        }

        internal bool Due { get { return Engine.frameCount >= frame && Time.time >= until; } }

        // Runs up to the next yield; false once the routine has ended or failed.
        internal bool Step()
        {
            try
            {
                if (routine == null || !routine.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
            // Any yielded value other than WaitForSeconds, including another Coroutine, resumes on
            // the next frame; Unity would wait for a yielded Coroutine to finish.
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            frame = Engine.frameCount + 1;
            until = wait == null ? 0 : Time.time + wait.seconds;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
