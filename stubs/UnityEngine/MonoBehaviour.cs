// Stand-in for Unity's MonoBehaviour: coroutines and Invoke by method name, run by EngineLoop's frames.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // As in Unity, a coroutine needs an active object; it stops when the object is deactivated or destroyed.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine);
        }

        public void StopAllCoroutines() => Coroutine.Stop(this);

        // Calls the method by name (private too) after time seconds of scaled time.
        public void Invoke(string methodName, float time)
        {
            if (EngineLoop.Find(GetType(), methodName) == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            Coroutine.invokes.Add((this, methodName, Time.now + time));
        }
    }
}
