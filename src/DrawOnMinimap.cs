/*
 * Registers masterMTF's icon with the minimap and, for creatures, switches it to gray once the
 * creature is dead or has self-destructed. Registration is a request repeated every 0.5 seconds
 * until a handler returns non-null, giving up after five retries. HP is checked one second after
 * start and on every hit, and DrawGrayIconOnMiniMap fires when it is zero or less. Destroying this
 * object fires OnMinimapIconDestroy.
 */
using UnityEngine;
using System.Collections;

public class DrawOnMinimap : MonoBehaviour {

    public Transform masterMTF;
    public bool rotation;
    public bool cullable = true;
    public GameObject sampleIcon;

    public bool isCreature;

    int curRetryCount;

    void Start()
    {
        StartCoroutine(RequestForDraw(0.5f, 5));

        if(isCreature)
        {
            // Listen for on attack to show gray icon on minimap
            Req.Ins.RegisterNotify(masterMTF.gameObject, CydaFen.GameEvent.OnGetHit.ToString(), OnGetHit);

            Req.Ins.RegisterNotify(masterMTF.gameObject, CydaFen.GameEvent.OnSeftDestruct.ToString(), OnSeftDestruct);

            StartCoroutine(Utils.WaitFor(1f, () =>
             {
               
                    CheckForDrawGrayIcon();
              
             }));
        }
    }

    object OnSeftDestruct(object[] data)
    {
        Evt.Ins.Fire(CydaFen.GameEvent.DrawGrayIconOnMiniMap.ToString(), masterMTF);
        return null;
    }

    object OnGetHit(object[] data)
    {
        CheckForDrawGrayIcon();
        return null;
    }

    void CheckForDrawGrayIcon()
    {
        // The reply is cast to int, so a handler for AskForHP must answer with an int for
        // masterMTF.
        int hp = (int)Req.Ins.Get(CydaFen.GameEvent.AskForHP.ToString(), masterMTF);

        if (hp <= 0)
        {
            Evt.Ins.Fire(CydaFen.GameEvent.DrawGrayIconOnMiniMap.ToString(), masterMTF);
        }
    }

    IEnumerator RequestForDraw(float interval, int maxTryCount)
    {
        object isHandle = Req.Ins.Get(CydaFen.GameEvent.ReqReturn_DrawToMinimap.ToString(), masterMTF, sampleIcon,rotation,cullable);
        // One initial attempt plus up to maxTryCount retries; curRetryCount is a field and is
        // never reset.
        while (isHandle == null)
        {
            if (curRetryCount >= maxTryCount)
            {
                yield break;
            }
            yield return new WaitForSeconds(interval);
            isHandle = Req.Ins.Get(CydaFen.GameEvent.ReqReturn_DrawToMinimap.ToString(), masterMTF, sampleIcon,rotation,cullable);
            ++curRetryCount;
        }
    }

    private void OnDestroy()
    {
        Evt.Ins.Fire(CydaFen.GameEvent.OnMinimapIconDestroy.ToString(), masterMTF);
    }
}
