/*
 * Draws a pooled bullet flying from this object to a target point at a constant bullet speed. With
 * autoRender set, it also listens for OnAutoRenderBullet. It acts only when the sender passes
 * Utils.CheckForSameGO against this transform, reading the payload as [sender, target point,
 * optional callback].
 */
using UnityEngine;
using UnityEngine.UI;

public class BulletLineRenderer : MonoBehaviour
{
    public bool autoRender;
    Object resBullet;

    private void Start()
    {
        resBullet = ResLoader.Ins.Load<Object>("Others/Bullet", true, string.Empty);
        if (autoRender)
        {
            Evt.Ins.AutoRegister(CydaFen.GameEvent.OnAutoRenderBullet.ToString(), OnAutoRenderBullet, gameObject);
        }
    }

    void OnAutoRenderBullet(object data)
    {
        object[] param = data as object[];
        Transform sender = param[0] as Transform;
        if (Utils.CheckForSameGO(transform, sender) == false)
        {
            return;
        }
          // not my owner ?

        Vector3 pointFire = (Vector3)param[1];
       System.Action onComplete = null;

        // The callback is optional; a two-element payload renders the bullet with no completion
        // action.
        if (param.Length >= 3)
        {
            onComplete = param[2] as System.Action;
        }
        
        RenderBullet(pointFire, onComplete);
    }

    public void RenderBullet(Vector3 flyPoint, System.Action onComplete)
    {
        GameObject bulletGO = Pool.getGameObject(resBullet);
        bulletGO.transform.position = transform.position;
        bulletGO.transform.LookAt(flyPoint);

        // Flight time is distance divided by SPEED_BULLET, so doubling the distance doubles the
        // time. The bullet goes back to the pool before the optional callback runs.
        float flyTime = GetBulletFlyTime(bulletGO.transform.position, flyPoint);
        // fly and impact effect
        LeanTween.move(bulletGO, flyPoint, flyTime).setOnComplete(() =>
        {
            Pool.putBackInPool(resBullet, bulletGO);
            if (onComplete != null)
                onComplete();
        });
    }

    float GetBulletFlyTime(Vector3 start, Vector3 end)
    {
        float dis = (start - end).magnitude;
        return dis / CydaFen.Const.SPEED_BULLET;
    }
}
