/*
 * Each time an OnAutoRenderBullet event fires, the gun flare image is shown and then hidden again
 * after 0.1 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasFx : MonoBehaviour
{
    public Image gunFlareImg;

    // Start is called before the first frame update
    void Start()
    {
        Evt.Ins.AutoRegister(CydaFen.GameEvent.OnAutoRenderBullet.ToString(), OnAutoRenderBullet, gameObject);
    }

    private void OnAutoRenderBullet(object obj)
    {
        gunFlareImg.gameObject.SetActive(true);
        Invoker.invoke(() =>
        {
            // The delayed callback may run after this component has been destroyed, and Unity's
            // overloaded null check makes it return early in that case.
            if(this == null)
            {
                return;
            }
            gunFlareImg.gameObject.SetActive(false);
        }, 0.1f);
    }
}
