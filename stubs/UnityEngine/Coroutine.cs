// Stand-in for UnityEngine's coroutine and yield instruction types (Unity engine stand-in).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Root;
        internal string MethodName;
        internal bool Done;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        Engine.Wait m_wait;
        float m_until;
        object m_waitingOn;
        int m_frame;

        internal void SetWait(object yielded)
        {
            m_waitingOn = yielded; m_frame = Time.frameCount;
            switch (yielded)
            {
                case WaitForSeconds w: m_wait = Engine.Wait.Seconds; m_until = Time.time + w.m_Seconds; break;
                case WaitForEndOfFrame _: m_wait = Engine.Wait.EndOfFrame; break;
                case Coroutine _: m_wait = Engine.Wait.Routine; break;
                case CustomYieldInstruction _: case AsyncOperation _: m_wait = Engine.Wait.Condition; break;
                default: m_wait = Engine.Wait.Frame; break;
            }
        }
        internal bool Ready(Engine.Wait phase)
        {
            switch (m_wait)
            {
                case Engine.Wait.EndOfFrame: return phase == Engine.Wait.EndOfFrame;
                case Engine.Wait.Seconds: return phase == Engine.Wait.Frame && Time.time >= m_until;
                case Engine.Wait.Routine: return phase == Engine.Wait.Frame && ((Coroutine)m_waitingOn).Done;
                case Engine.Wait.Condition:
                    if (phase != Engine.Wait.Frame) return false;
                    return m_waitingOn is CustomYieldInstruction c ? !c.keepWaiting : ((AsyncOperation)m_waitingOn).isDone;
                default: return phase == Engine.Wait.Frame && Time.frameCount > m_frame;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public partial class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// isDone stays true here unless engine code replaces m_isDone, so a yielded AsyncOperation
        /// passes its first frame check; in Unity it reports whether the real operation has
        /// finished.
        /// </summary>
        internal Func<bool> m_isDone = () => true;
        public bool isDone { get { return m_isDone(); } }
    }
}
