using UnityEngine;

public class CameraShake : MonoBehaviour
{

    Quaternion originalLocRot;
    public float shakePeriodTime = 0.42f;
    /// <summary>
    /// in degrees
    /// </summary>
    public float shakeDegree;
    /// <summary>
    /// only used for explosion shake
    /// </summary>
    public float dropOffTime = 1.6f;
    
    void Start()
    {
        originalLocRot = transform.localRotation;
        Evt.Ins.AutoRegister(CydaFen.GameEvent.OnAutoRenderBullet.ToString(), OnAutoRenderBullet, gameObject);

        // Scales with screen height: at 1080 pixels tall this gives about 10.3 degrees.
        shakeDegree = Screen.height * 0.0095f;
    }

    void OnAutoRenderBullet(object obj)
    {
        GunShake();
    }
    int gunShakeID = -1;
    public void GunShake()
    {
        // Cancelling a shake still in progress stops two recoils from overlapping. gunShakeID
        // itself is never assigned, so this check never passes.
        if (gunShakeID != -1) LeanTween.cancel(gunShakeID);
        // Each shake keeps its own last value, so overlapping shakes each give back their own kick.
        float prevRotVal = 0;
        // Kicks the view up by the full amount at once, then the tween below feeds it back in
        // small steps until the net change is zero.
        Evt.Ins.Fire(CydaFen.GameEvent.Input_DragOrientation.ToString(), new Vector2(0, shakeDegree));
        
        LeanTween.value(gameObject, 0, shakeDegree, shakePeriodTime)
            .setOnUpdate((float newVal) => {
                // Sends only the change since the last update, so the pieces add up to exactly
                // shakeDegree.
                float deltaLocRotVal = newVal - prevRotVal;
                prevRotVal = newVal;
                Evt.Ins.Fire(CydaFen.GameEvent.Input_DragOrientation.ToString(), new Vector2(0, -deltaLocRotVal));
            });

    }

    /// <summary>
    /// shake, ease out, turn off shake
    /// </summary>
    public void ExplosionShake()
    {
        var shakeTween = LeanTween.rotateAroundLocal(gameObject, Vector3.right, shakeDegree, shakePeriodTime)
                .setEase(LeanTweenType.easeShake)
                .setLoopClamp()
                .setRepeat(-1);

        // Shrinks the shake amplitude to zero over dropOffTime; the looping rotate tween keeps
        // running after that.
        LeanTween.value(gameObject, shakeDegree, 0, dropOffTime)
            .setOnUpdate((float val) => {
                shakeTween.setTo(Vector3.right * val);
            }).setEase(LeanTweenType.easeOutQuad);

    }
}
