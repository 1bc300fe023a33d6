using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class GuildLine : MonoBehaviour
{
    public LineRenderer lineRenderer;
    public float flowSpeed;
    public bool inverseFlow;


    private Vector3 endPoint;
    private Vector3 startPoint;
    private float acummOffsetX;
    private Material lineMaterial;

    public float tilingPerOneUnit = 0.05f;

    public Vector3 EndPoint
    {
        get
        {
            return endPoint;
        }

        // Each end update recomputes tiling so texture density stays fixed per world unit.
        set
        {
            endPoint = value;
            lineRenderer.SetPosition(1, endPoint);
            ReUpdateTiling();
        }
    }

    public Vector3 StartPoint
    {
        get
        {
            return startPoint;
        }

        set
        {
            startPoint = value;
            lineRenderer.SetPosition(0, startPoint);
            ReUpdateTiling();
        }
    }
    Material GetLineMaterial()
    {
        if (lineMaterial == null)
        {
            // .material makes a per-instance copy, cached so the offset edits stay on this line
            // only.
            lineMaterial = lineRenderer.material;
        }
        return lineMaterial;
    }
    private void Update()
    {
        acummOffsetX += flowSpeed * Time.deltaTime * (inverseFlow ? -1 : 1);
        // The texture repeats every whole offset, so wrapping there keeps it small and precise.
        if (Mathf.Abs(acummOffsetX) >= 1)
        {
            acummOffsetX %= 1;
        }
        GetLineMaterial().SetTextureOffset("_MainTex", new Vector2(acummOffsetX, 0));
    }

    void ReUpdateTiling()
    {
        // update to maintain fix tiling on pixel per one unit
        float distance = Vector3.Distance(startPoint, endPoint);
        // With 0.05 a line of 10 units repeats the texture half a time.
        float unitRepeat = distance * tilingPerOneUnit;

        GetLineMaterial().SetTextureScale("_MainTex", new Vector2(unitRepeat, 1));
    }
}
