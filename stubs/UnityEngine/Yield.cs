// Stand-in for Unity's UnityEngine.YieldInstruction, WaitForSeconds and Coroutine: what a coroutine yields.
// A Coroutine keeps its stack of nested iterators and what it is waiting for; PlayerLoop steps it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly string MethodName;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Waiting;
        internal int YieldFrame;
        internal float ResumeTime;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, string methodName)
        {
            Owner = owner;
            MethodName = methodName;
        }

        internal bool Runs(IEnumerator routine)
        {
            return Stack.Contains(routine);
        }
    }
}
