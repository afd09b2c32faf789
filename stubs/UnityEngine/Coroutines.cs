// Stand-in for Unity's yield instructions: a coroutine may yield null or a number (next frame),
// WaitForSeconds (simulated time), WaitForEndOfFrame, another IEnumerator or a Coroutine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of the instructions a coroutine yields.
    /// </summary>
    public class YieldInstruction
    {
    }

    /// <summary>
    /// Waits the given number of seconds of game time.
    /// </summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds_)
        {
            _seconds = seconds_;
        }
    }

    /// <summary>
    /// Waits until the end of the frame.
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// A running coroutine; yielding it waits for its end.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        internal readonly string _methodName;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal bool _done;
        internal int _resumeFrame;
        internal double _resumeTime = -1;
        internal bool _endOfFrame;
        internal Coroutine _waitFor;

        internal Coroutine(MonoBehaviour owner_, IEnumerator routine_, string methodName_)
        {
            _owner = owner_;
            _methodName = methodName_;
            _stack.Push(routine_);
        }
    }
}
