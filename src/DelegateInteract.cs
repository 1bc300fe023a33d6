/*
 * Lets a separate object stand in as the interaction target for masterTransform and supplies its
 * ground selection circle. With circleDefineByBox, the circle is centred on the collider bounds,
 * set 0.1 above their bottom, and sized by the wider horizontal extent. Otherwise it uses the
 * master position, optionally moved in X and Z to cirleXZTrans, with a fixed width.
 */
using UnityEngine;

public class DelegateInteract : MonoBehaviour, IPlayerInteractable
{
    public Transform cirleXZTrans;
    public Transform masterTransform;
    public float selectCircelWidth;

   public bool circleDefineByBox;
    public BoxCollider col;

    public void DisableInteract()
    {
        gameObject.SetActive(false);
    }

    public Transform GetMasterTransform()
    {
        return masterTransform;
    }

    public void GetSelectCircle(out Vector3 position, out float width)
    {
        if (circleDefineByBox)
        {
            position = col.bounds.center;
            position.y = col.bounds.min.y + 0.1f;
            width = Mathf.Max(col.bounds.size.x, col.bounds.size.z);
        }
        else
        {
            position = masterTransform.position;
            if (cirleXZTrans != null)
            {
                position.x = cirleXZTrans.position.x;
                position.z = cirleXZTrans.position.z;
            }
            width = selectCircelWidth;
        }
      
    }
}
