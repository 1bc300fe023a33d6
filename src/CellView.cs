/*
 * Colours a grid cell by swapping its renderer's material between the red and green materials.
 */
using UnityEngine;

public class CellView : MonoBehaviour {

    public Renderer curRenderer;

    public Material redCellMat;
    public Material greenCellMat;

    public void SetGreen()
    {
        curRenderer.material = greenCellMat;
    }

    public void SetRed()
    {
        curRenderer.material = redCellMat;
    }
}
