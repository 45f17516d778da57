// Stand-in for the game engine's script base class (MonoBehaviour) with coroutines and Invoke.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        /// <summary>
        /// This returns nothing, unlike Unity, which returns a Coroutine handle.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            EngineHost.StartRoutine(this, null, routine);
        }

        public void StartCoroutine(string methodName)
        {
            StartNamed(methodName, new object[0]);
        }

        public void StartCoroutine(string methodName, object value)
        {
            StartNamed(methodName, new[] { value });
        }

        void StartNamed(string methodName, object[] args)
        {
            var routine = EngineHost.Call(this, EngineHost.FindMethod(GetType(), methodName, args.Length), args) as IEnumerator;
            if (routine != null) EngineHost.StartRoutine(this, methodName, routine);
        }

        public void StopCoroutine(string methodName)
        {
            EngineHost.routines.RemoveAll(r => ReferenceEquals(r.owner, this) && r.name == methodName);
        }

        public void Invoke(string methodName, float time)
        {
            EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, method = methodName, due = Time.time + time });
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }
}
