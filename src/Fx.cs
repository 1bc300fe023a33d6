/*
 * Singleton for visual effects: a reusable selection circle, pooled blood splashes triggered by an
 * event, fading of 3D objects, rising UI popups, and a per-id cache of timed effects. The circle
 * and both shaders are set up in Start, so the circle methods and SetGameObjFade rely on Start
 * having run. RenderFx keeps a list of inactive instances for each effect id in dicFxKeeper. It
 * takes instances from the end of that list and puts them back when their timer ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class Fx : MonoBehaviour
{
    public static Fx Ins;

    private GameObject selectCircle;

    private Vector3 baseSelectCircleScale;

    public Object bloodSpatchFx;

    private Shader shaderDiffuse;

    private Shader shaderSemiTrans;

    private Dictionary<string, List<GameObject>> dicFxKeeper = new Dictionary<string, List<GameObject>>();

    private void Awake()
    {
        Ins = GetComponent<Fx>();
    }

    private void Start()
    {
        selectCircle = Instantiate(ResLoader.Ins.Load<Object>("Fx/SelectCircle", true, string.Empty)) as GameObject;
        selectCircle.gameObject.SetActive(false);
        selectCircle.transform.SetParent(transform);
        // Kept so ShowSelectCircle scales from the prefab's own scale instead of compounding
        // earlier calls; a maxSize of 2 doubles it.
        baseSelectCircleScale = selectCircle.transform.localScale;

        shaderDiffuse = Shader.Find("Mobile/Diffuse");
        shaderSemiTrans = Shader.Find("Mobile/Diffuse_SemiTrans");

        Evt.Ins.AutoRegister(CydaFen.GameEvent.OnFx_BloodSpatch.ToString(), OnFx_BloodSpatch, gameObject);
    }

    private void OnFx_BloodSpatch(object obj)
    {
        // Payload is a world position; the splash goes back to the pool half a second later.
        Vector3 posWhereCharacterStayStill = (Vector3)obj;
        GameObject blood = Pool.getGameObject(bloodSpatchFx);
        blood.transform.position = posWhereCharacterStayStill;
        Invoker.invoke(() =>
        {
            Pool.putBackInPool(blood);
        }, 0.5f, null, false);
    }

    public void ShowSelectCircle(Vector3 position, float maxSize)
    {
        selectCircle.SetActive(true);
        selectCircle.transform.position = position;
        selectCircle.transform.localScale = baseSelectCircleScale * maxSize;
    }

    public void HideSelectCircle()
    {
        selectCircle.SetActive(false);
    }

    public void SetGameObjFade(GameObject go, float fadeTime = 1f, System.Action onComplete = null)
    {
        Color fadeColor = Color.white;
        // Every renderer switches to the semi-transparent shader at full white first. A frame
        // later a tween drives alpha from 1 to 0 over fadeTime on each renderer with a _Color
        // property, and onComplete runs when it ends.
        SetGameObjectWithShader(go, shaderSemiTrans, fadeColor);
        Invoker.invokeLaterFrame(() =>
        {
            // Renderers are collected once when the tween starts, so children added during the
            // fade keep their colour.
            Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
            LeanTween.value(go, 1f, 0f, fadeTime)
            .setOnUpdate((float newAlpha) =>
            {
                fadeColor.a = newAlpha;
                foreach (var rd in renderers)
                {
                    if (rd.material.HasProperty("_Color"))
                    {
                        rd.material.SetColor("_Color", fadeColor);
                    }
                }
            })
            .setOnComplete(onComplete);
        });
    }

    private void SetGameObjectWithShader(GameObject go, Shader shaderToSet, Color color)
    {
        Renderer[] renderders = go.GetComponentsInChildren<Renderer>();
        foreach (var item in renderders)
        {
            // Reading Renderer.material gives each renderer its own material instance, so other
            // objects sharing that material keep their shader.
            item.material.shader = shaderToSet;
            if (item.material.HasProperty("_Color"))
            {
                item.material.SetColor("_Color", color);
            }
        }
    }

    public void ShowUpAndFade2D(GameObject go, float desY, float time)
    {
        RectTransform rectTF = go.GetComponent<RectTransform>();
        Vector2 prePos = rectTF.anchoredPosition;
        CanvasGroup cg = go.GetComponent<CanvasGroup>();
        // offset is the total vertical travel, so alpha runs from 1 at the start to 0 at desY.
        // Example: from y 0 to desY 100, a value of 25 gives alpha 0.75. The object is destroyed
        // when the tween finishes.
        float offset = desY - prePos.y;
        LeanTween.value(go, prePos.y, desY, time)
        .setEaseOutExpo()
        .setOnUpdate
        ((float newVal) =>
        {
            rectTF.anchoredPosition = new Vector2(prePos.x, newVal);
            cg.alpha = (desY - newVal) / offset;
        })
        .setOnComplete(() =>
        {
            Destroy(go);
        });
    }

    /// <summary>
    /// Reuses cached effects per id, creating one from "Fx/" + id when none is free. Each one goes
    /// back into its cache after sec seconds.
    /// </summary>
    public GameObject RenderFx(string fxID, float sec)
    {
        List<GameObject> fxContainer = null;

        if (!dicFxKeeper.TryGetValue(fxID, out fxContainer))
        {
            fxContainer = new List<GameObject>();
            dicFxKeeper.Add(fxID, fxContainer);
        }

        GameObject cachedFx = null;
        // A new instance is loaded only when every cached one for this id is still in use.
        if (fxContainer.Count == 0)
        {
            cachedFx = Instantiate(ResLoader.Ins.Load<Object>("Fx/" + fxID, true, string.Empty)) as GameObject;
            cachedFx.transform.SetParent(transform);
        }
        else
        {
            cachedFx = fxContainer[fxContainer.Count - 1];
            fxContainer.RemoveAt(fxContainer.Count - 1);
        }
        cachedFx.SetActive(true);
        // The instance goes back to the same list after sec seconds; a call made before then gets
        // a different instance.
        StartCoroutine(Utils.WaitFor(sec, () =>
        {
            cachedFx.SetActive(false);
            fxContainer.Add(cachedFx);
        }));
        return cachedFx;
    }
}
