// Stand-in for the Unity engine (UnityEngine): MonoBehaviour (Invoke by method name, coroutines) and
// the coroutine types Coroutine, YieldInstruction and WaitForEndOfFrame. The player loop runs them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Calls the method (any access, no parameters) after time seconds of scaled time.
        public void Invoke(string methodName, float time)
        {
            PlayerLoop.AddInvoke(this, methodName, time);
        }

        public bool IsInvoking(string methodName)
        {
            return PlayerLoop.IsInvoking(this, methodName);
        }

        public void CancelInvoke()
        {
            PlayerLoop.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            PlayerLoop.CancelInvoke(this, methodName);
        }

        // Runs the routine at once up to its first yield; the player loop resumes it.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return PlayerLoop.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this)
            {
                PlayerLoop.StopCoroutine(routine);
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in PlayerLoop.coroutines)
            {
                if (co.owner == this && co.root == routine)
                {
                    PlayerLoop.StopCoroutine(co);
                }
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        // What the routine yielded last, and in which frame.
        internal object waitingFor;
        internal int yieldFrame;
        internal bool finished;

        internal Coroutine()
        {
        }
    }
}
