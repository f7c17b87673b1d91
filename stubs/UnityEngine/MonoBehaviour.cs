// Stand-in for the Unity engine: MonoBehaviour's own members; the engine calls its messages.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { Engine.invoke(this, methodName, time, 0); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.invoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.cancelInvoke(this); }

        public Coroutine StartCoroutine(IEnumerator routine) {
            Engine.startCoroutine(this, routine);
            return new Coroutine();
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Coroutine
    {
    }

    // A coroutine that yields one of these waits while keepWaiting is true.
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }
}
