// Stand-in for UnityEngine.MonoBehaviour (Unity engine): base of game scripts; coroutines and Invoke by method name.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Scheduler.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Scheduler.StopCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Scheduler.StopCoroutine(this, routine);
        }

        public void Invoke(string methodName, float time)
        {
            Scheduler.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Scheduler.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke(string methodName)
        {
            Scheduler.CancelInvoke(this, methodName);
        }
    }
}
