/*
 * On every enable, starts a Utils.WaitFor coroutine with secBeforePool that passes this GameObject
 * to Req.Ins.Get under the OnPoolable event name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Poolable : MonoBehaviour
{
    public int secBeforePool = 3;
    private void OnEnable()
    {
        StartCoroutine(Utils.WaitFor(secBeforePool, () =>
        {
            Req.Ins.Get(CydaFen.GameEvent.OnPoolable.ToString(), gameObject);
        }));
    }
}
