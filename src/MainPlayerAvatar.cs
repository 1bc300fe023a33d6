/*
 * Drives the player character's Animator from game events and animation-clip callbacks. Start
 * subscribes handlers for move, stop, look, weapon readiness, melee, harvest, shoot, hit and
 * death, and also answers requests for the avatar's transform. Handlers set animator parameters
 * and triggers and store callbacks, which the animation events OnImpact, OnFinish and OnExit later
 * invoke. State shared across calls (free or ready stance, active hand pose, aim override) decides
 * which weapon or tool is visible and whether LateUpdate tilts the spine toward the aim point.
 */
using System;
using UnityEngine;

public class MainPlayerAvatar : MonoBehaviour
{
    public Animator animator;

    bool overrideAimAngle = false;
    bool forceUpdateLeg = false;
    bool isEnableHandPos = false;
    public float turnSpeed = 1;
    bool prevEnableHand = false;
    bool prevEnableAim = false;

    /// <summary>
    /// Set by OnAvatarLookAt; LateUpdate uses it only while overrideAimAngle is true.
    /// </summary>
    Vector3 aimPoint = Vector3.negativeInfinity;

    /// <summary>
    /// Last value sent to the IsLegFree parameter, so UpdateLegPose can skip unchanged requests.
    /// </summary>
    bool prevLegStatIsFree = true;
    int weaponHoldID = -1;
    /// <summary>
    /// True after holster and false after ready; while true, the weapon stays hidden whatever
    /// ShowHoldingWP is asked.
    /// </summary>
    bool isFreeState = true;
    CydaFen.ActID meleeActID;

    public Transform spineBone;
    public Transform headBone;
    public Transform itemSnapPointTF;
    Action onImpactMeleeAction;
    Action onImpactShoot;
    Action<CydaFen.ActID> onFinishMeleeAction;

    string toolPrefabPath = string.Empty;
    GameObject holdingTool;
    GameObject holdingWP;

    /// <summary>
    /// LeanTween id of the running hand-layer fade, kept so EnableHandPose and DisableHand can
    /// cancel it.
    /// </summary>
    int lt_disableHand;

    Action onFinishDie;

    void Start()
    {
        // Each registration is tied to this gameObject and maps one event name to one handler
        // below.
        Req.Ins.RegisterNotify(gameObject, CydaFen.GameEvent.AvatarLookHoriontalAtPoint.ToString(),
                OnAvatarLookAt);
        Req.Ins.RegisterNotify(gameObject, CydaFen.GameEvent.AvatarPerformMove.ToString(),
                OnAvatarPerformMove);
        Req.Ins.RegisterNotify(gameObject, CydaFen.GameEvent.AvatarPerformStop.ToString(),
                OnAvatarPerformStop);
        Req.Ins.RegisterNotify(gameObject, CydaFen.GameEvent.AvatarPerformReadyWeapon.ToString(),
                OnAvatarPerformReadyWeapon);
        Req.Ins.RegisterNotify(gameObject, CydaFen.GameEvent.AvatarPerformHolster.ToString(),
                OnAvatarPerformHolster);
        Req.Ins.RegisterNotify(gameObject, CydaFen.GameEvent.AvatarChangeWeapon.ToString(),
                OnAvatarChangeWeapon);
        Req.Ins.RegisterNotify(gameObject, CydaFen.GameEvent.AvatarPerformMeleeAtk.ToString(),
                OnAvatarPerformMeleeAtk);
        Req.Ins.RegisterNotify(gameObject, CydaFen.GameEvent.AvatarPerformHarvest.ToString(),
                OnAvatarPerformHarvest);
        Req.Ins.RegisterNotify(gameObject, CydaFen.GameEvent.AvatarPerformGetHit.ToString(),
                OnAvatarPerformGetHit);
        Req.Ins.RegisterNotify(gameObject, CydaFen.GameEvent.AvatarPerformShoot.ToString(),
                OnAvatarPerformShoot);
        Req.Ins.RegisterNotify(gameObject, CydaFen.GameEvent.AvatarPerformDie.ToString(),
                OnAvatarPerformDie);

        // Lets other code fetch this avatar's transform by asking for this event's handle.
        Req.Ins.RegisterHandle(CydaFen.GameEvent.AskForMainPlayerAvatarTF.ToString(),
                OnAskForMainPlayerTF, transform.gameObject);
    }

    object OnAskForMainPlayerTF(object[] data)
    {
        return transform;
    }

    #region animation event
    /// <summary>
    /// Called from animation clips; the string selects which stored callback fires at the hit
    /// frame.
    /// </summary>
    public void OnImpact(string par)
    {
        if (par == "MeleeAction")
        {
            if (onImpactMeleeAction != null)
                onImpactMeleeAction();
        }
        else if (par == "Shoot")
        {
            if (onImpactShoot != null)
                onImpactShoot();
        }
    }
    public void OnSound(string soundName)
    {
        // Forwards the clip's sound name together with this transform, so playback can be placed
        // at the avatar.
        Evt.Ins.Fire(CydaFen.GameEvent.OnPlaySound.ToString(),
           new object[] { transform, soundName });
    }

    public void OnFinish(string par)
    {
        if (par == "MeleeAction")
        {
            // Restores the hand pose and aim that were active before the harvest or melee action
            // disabled them.
            if (prevEnableHand)
                EnableHandPose(weaponHoldID);
            if (prevEnableAim)
                overrideAimAngle = true;

            // Puts the harvest tool away and shows the weapon again; the weapon stays hidden if
            // the avatar is in free state.
            ShowHarvestTool(false);
            ShowHoldingWP(true);
        }
        else if (par == "Die")
        {
            if (onFinishDie != null)
                onFinishDie();
        }
    }
    public void OnExit(string par)
    {
        // The finish callback gets the act id saved when the action started, so the caller knows
        // which action ended.
        if (par == "MeleeAction")
        {
            if (onFinishMeleeAction != null)
                onFinishMeleeAction(meleeActID);
        }
    }
    #endregion

    //harvest data:0 actID 1 impactCB 2 finishCB 3 toolpath
    object OnAvatarPerformHarvest(object[] data)
    {
        // Snapshot the current hand and aim state so OnFinish can restore it after the action.
        prevEnableHand = isEnableHandPos;
        prevEnableAim = overrideAimAngle;

        var actID = (CydaFen.ActID)data[0];
        onImpactMeleeAction = data[1] as Action;
        onFinishMeleeAction = data[2] as Action<CydaFen.ActID>;

        if (data[3] != null)
        {
            var toolPath = data[3] as string;
            if (toolPath != null)
            {
                // Only a new path loads a prefab; repeated harvests with the same tool reuse the
                // instance already attached to the snap point.
                if (toolPrefabPath != toolPath)
                {
                    toolPrefabPath = toolPath;
                    if (holdingTool != null)
                    { Destroy(holdingTool); }
                    holdingTool = Instantiate(Resources.Load<GameObject>(toolPrefabPath));
                    Utils.SetParentIntact(holdingTool.transform, itemSnapPointTF);
                }
            }
        }

        ShowHarvestTool(true, actID);

        ShowHoldingWP(false);

        meleeActID = actID;
        // Unlike melee attacks, harvesting also turns off the spine aim override.
        DisableHand();
        DisableAim();
        // Forces the next UpdateLegPose to resend the leg trigger even when the stance has not
        // changed.
        forceUpdateLeg = true;
        animator.SetInteger("MeleeActID", (int)actID);
        animator.SetTrigger("MeleeAction");

        return null;
    }

    object OnAvatarPerformMeleeAtk(object[] data)
    {
        prevEnableHand = isEnableHandPos;
        prevEnableAim = overrideAimAngle;

        var actID = (CydaFen.ActID)data[0];
        onImpactMeleeAction = data[1] as Action;
        onFinishMeleeAction = data[2] as Action<CydaFen.ActID>;

        meleeActID = actID;
        DisableHand();
        forceUpdateLeg = true;

        // Random.Range with int arguments excludes the maximum, so PunchType is 1 or 2.
        if (actID == CydaFen.ActID.Punch)
            animator.SetInteger("PunchType", UnityEngine.Random.Range(1, 3));
        animator.SetInteger("MeleeActID", (int)actID);
        animator.SetTrigger("MeleeAction");
        return null;
    }

    private void LateUpdate()
    {
        // Runs after the Animator has posed the skeleton, so the spine tilt sits on top of the
        // animated pose each frame.
        if (overrideAimAngle)
        {
            //angle to up and down
            float dis = (aimPoint - headBone.position).magnitude;
            float height = aimPoint.y - headBone.position.y;
            // Elevation from head to aim point: a point 3 units higher and 6 units away gives
            // asin(0.5) = 30 degrees, and the spine is turned by -30.
            float angle = Mathf.Asin(height / dis) * Mathf.Rad2Deg;
            RotateSpine(-angle);
        }
    }


    object OnAvatarChangeWeapon(object[] data)
    {
        // Null data means no weapon; in ready state the hand pose falls back to Fist.
        if (data != null)
        {
            holdingWP = data[0] as GameObject;
            int holdID = (int)data[1];
            if (!isFreeState)
            {
                ShowHoldingWP(true);
                EnableHandPose(holdID);
            }
            else
            {
                ShowHoldingWP(false);
                DisableHand();
            }
        }
        else
        {
            ShowHoldingWP(false);
            holdingWP = null;
            if (!isFreeState)
            {
                // Fist stands in as the hold id once the weapon is cleared while the avatar is
                // still in ready state.
                EnableHandPose((int)CydaFen.WeaponHoldID.Fist);
            }
            else
            {
                DisableHand();
            }
        }

        return null;
    }
    object OnAvatarPerformShoot(object[] data)
    {
        int holdID = (int)data[0];
        onImpactShoot = data[1] as Action;

        animator.SetInteger("WeaponHoldID", holdID);
        animator.SetTrigger("Shoot");

        return null;
    }

    object OnAvatarPerformGetHit(object[] data)
    {
        animator.SetTrigger("GetHit");
        return null;
    }

    object OnAvatarPerformDie(object[] data)
    {
        onFinishDie = data[0] as Action;
        animator.SetTrigger("Die");
        return null;
    }

    object OnAvatarPerformReadyWeapon(object[] data)
    {
        // Must be set before ShowHoldingWP, which keeps the weapon hidden while in free state.
        isFreeState = false;
        var holdID = (int)data[0];
        ShowHoldingWP(true);

        UpdateLegPose(false);
        EnableHandPose(holdID);
        EnableAim();

        return null;
    }

    object OnAvatarPerformHolster(object[] data)
    {
        isFreeState = true;
        ShowHoldingWP(false);

        UpdateLegPose(true);
        DisableHand();
        DisableAim();

        return null;
    }

    object OnAvatarLookAt(object[] data)
    {
        aimPoint = (Vector3)data[0];
        HoriontalLook(aimPoint);
        return null;
    }

    object OnAvatarPerformStop(object[] data)
    {
        // True selects the free leg pose, false the ready one.
        bool isFreeOrReady = (bool)data[0];

        UpdateLegPose(isFreeOrReady);

        SetMoveVelo(Vector2.zero);
        return null;
    }

    object OnAvatarPerformMove(object[] data)
    {
        bool isFreeOrReady = (bool)data[0];
        var moveVelo = (Vector2)data[1];

        UpdateLegPose(isFreeOrReady);
        SetMoveVelo(moveVelo);
        return null;

    }

    #region basic actions

    void ShowHarvestTool(bool show, CydaFen.ActID actID = CydaFen.ActID.None)
    {
        if (holdingTool == null)
            return;
        holdingTool.SetActive(show);

        // PickUp and Loot keep the tool hidden even when show is true.
        if (actID == CydaFen.ActID.PickUp)
        {
            holdingTool.SetActive(false);
        }
        else if (actID == CydaFen.ActID.Loot)
        {
            holdingTool.SetActive(false);
        }
    }

    void ShowHoldingWP(bool showWP)
    {
        if (holdingWP == null)
            return;

        if (isFreeState)
        {
            holdingWP.SetActive(false);
        }
        else
        {
            holdingWP.SetActive(showWP);
        }
    }

    void RotateSpine(float angle)
    {
        // Converts the avatar's right axis into spine-local space so the tilt is always around the
        // body's side-to-side axis.
        var rotateAxis = spineBone.InverseTransformDirection(transform.right);
        spineBone.Rotate(rotateAxis, angle, Space.Self);
    }

    void HoriontalLook(Vector3 lookPoint)
    {
        var avatarToPoint = (lookPoint - transform.position);
        // Dropping the height difference keeps the turn to yaw only; pitch is handled by the spine
        // tilt.
        avatarToPoint.y = 0;
        transform.rotation = Quaternion.LookRotation(avatarToPoint);
    }

    void UpdateLegPose(bool isFreeOrReady)
    {
        // Without a forced update, a repeated stance (for example two moves in free state) sends
        // no trigger.
        if (!forceUpdateLeg)
        {
            if (prevLegStatIsFree == isFreeOrReady)
                return;
        }

        prevLegStatIsFree = isFreeOrReady;
        forceUpdateLeg = false;
        animator.SetBool("IsLegFree", isFreeOrReady);
        animator.SetTrigger("UpdateLeg");
    }

    void SetMoveVelo(Vector2 moveVelo)
    {
        animator.SetFloat("VeloX", moveVelo.x);
        // The 2D velocity's y component drives the forward (Z) parameter.
        animator.SetFloat("VeloZ", moveVelo.y);
    }

    void DisableAim()
    {
        overrideAimAngle = false;
        RotateSpine(0);
    }

    void EnableAim(Vector3 aimPoint)
    {
        EnableAim();
        this.aimPoint = aimPoint;
    }

    void EnableAim()
    {
        overrideAimAngle = true;
    }

    void EnableHandPose(int holdID)
    {
        // Returns early when the same hold is already active, so the UpdateHand trigger is not
        // fired again.
        if (isEnableHandPos && weaponHoldID == holdID)
            return;

        isEnableHandPos = true;
        weaponHoldID = holdID;
        // Stops any fade-out from DisableHand so it cannot pull the layer weight back down after
        // it is set to 1.
        LeanTween.cancel(lt_disableHand);

        animator.SetLayerWeight(1, 1);
        animator.SetInteger("WeaponHoldID", holdID);
        animator.SetTrigger("UpdateHand");
    }

    void DisableHand()
    {
        // Skips when the hand pose is already off, so a fade that is already running is not
        // restarted.
        if (!isEnableHandPos)
            return;

        isEnableHandPos = false;
        animator.SetLayerWeight(1, 0);

        LeanTween.cancel(lt_disableHand);
        // Drives layer 1's weight from 1 to 0 over 0.25 seconds; the id is stored so a later
        // EnableHandPose can cancel it.
        lt_disableHand = LeanTween.value(1, 0, 0.25f).setOnUpdate((float blendVal) =>
        {
            animator.SetLayerWeight(1, blendVal);
        }).uniqueId;
    }
    #endregion
}
