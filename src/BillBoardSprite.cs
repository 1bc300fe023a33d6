/*
 * In each LateUpdate, aligns with or faces the camera transform. If none is assigned, it asks Req
 * for the camera transform, and it keeps asking every frame until it gets one.
 */
using UnityEngine;

/// <summary>
/// Bill board attached to BBText3D,
/// </summary>
public class BillBoardSprite : MonoBehaviour
{
    public Transform MyCameraTransform;
    Transform MyTransform;

    public bool alignNotLook = true;

    void Start()
    {
        MyTransform = transform;
    }

    void LateUpdate()
    {
        if (MyCameraTransform == null)
        {
            MyCameraTransform = (Transform)Req.Ins.Get(CydaFen.GameEvent.AskForTPSCameraTransform.ToString());
        }

        if (MyCameraTransform == null) return;
         
        // Copying the camera's forward keeps every billboard parallel; LookAt points this object's
        // forward at the camera position.
        if (alignNotLook)
        {
            MyTransform.forward = MyCameraTransform.forward;
        }
        else
        {
            MyTransform.LookAt(MyCameraTransform, Vector3.up);
        }
    }
}
