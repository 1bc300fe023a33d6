// Host: the character prefabs (the player avatar and the TPS camera under "Avatar/...", the zombies under
// "Zombies/<ObjID>", the deer under "WildLife/Deer"), "Others/Bullet", the held models "Weapon/<ObjID>",
// the worn models "Outfit/<ObjID>" and the harvest effects "Fx/...", with the Animator clips and their
// events as data (Animator.AddClip) and blank placeholder art.
using UnityEngine;
using UnityEngine.AI;
using CydaFen;

public static class Characters
{
    public static void Register()
    {
        Player();
        TPSCamera();
        foreach (ObjID id in new[] { ObjID.Walker, ObjID.Skinner, ObjID.Boomer, ObjID.Creeper, ObjID.Witcher })
            Zombie(id);
        Deer();

        Wire.Prefab("Others/Bullet", go =>
        {
            LandObjects.Model(go.transform, "Tracer").transform.localScale = new Vector3(0.05f, 0.05f, 0.5f);
        });

        // Held models: every weapon and tool the inventory can hold (WeaponCfg ids); Hand and Fist have none.
        foreach (ObjID id in new[] { ObjID.StoneHatchet, ObjID.StonePickaxe, ObjID.IronHatchet, ObjID.IronPickaxe,
                     ObjID.StoneSpear, ObjID.IronSpear, ObjID.WoodBat, ObjID.MetalBat, ObjID.Crowbar, ObjID.Glock,
                     ObjID.M4A1, ObjID.AK47 })
            Wire.Prefab("Weapon/" + id, go => LandObjects.Model(go.transform, "Model"));

        // Worn models (WearableCfg ids): a skinned mesh AvatarOutfit's Stitcher binds to the avatar's skeleton.
        foreach (ObjID id in new[] { ObjID.DadHat, ObjID.T_Shirt, ObjID.BB_T_Shirt, ObjID.Reinforced_BB_T_Shirt,
                     ObjID.Pants, ObjID.JeanPants, ObjID.Reinforced_JeanPants, ObjID.Sneakers, ObjID.FreeRunSneakers,
                     ObjID.BasicBackpack })
            Wire.Prefab("Outfit/" + id, go =>
            {
                SkinnedMeshRenderer smr = Wire.Child(go.transform, "Mesh").AddComponent<SkinnedMeshRenderer>();
                smr.sharedMaterial = LandObjects.Mat(Color.white);
            });

        foreach (FxID fx in new[] { FxID.BarkDust, FxID.RockDust, FxID.Spark })
            Wire.Prefab("Fx/" + fx, go =>
            {
                go.AddComponent<ParticleSystem>();
                go.AddComponent<Poolable>().secBeforePool = 2;
            });
        Wire.Prefab("Fx/BloodSpatch", go => go.AddComponent<ParticleSystem>());
    }

    /// <summary>The carcass's interaction box (Interactable2 moves it to the Ground layer while the body lives, so the
    /// body collider stays hittable on its own layer).</summary>
    static BoxCollider InteractBox(Transform master, int layer, BoxCollider like)
    {
        GameObject go = Wire.Child(master, "InteractBox", typeof(BoxCollider));
        go.layer = layer;
        BoxCollider box = go.GetComponent<BoxCollider>();
        box.size = like.size * 0.9f;
        box.center = like.center;
        go.AddComponent<ColliderDelegate>().masterTF = master;
        return box;
    }

    static AnimationEvent Ev(string function, string arg, float time)
    {
        return new AnimationEvent { functionName = function, stringParameter = arg, time = time };
    }

    /// <summary>"Avatar/MainPlayerCharacter": MainCharLogic and MainCharAvatar on the master with the Animator
    /// (its clip events reach MainCharAvatar's OnImpact/OnFinish/OnEnter), the Rigidbody it moves, the
    /// camera target (the aim ray's origin), the spine bone, the right hand snap point, AvatarHoldItem and
    /// AvatarOutfit.</summary>
    static void Player()
    {
        Wire.Prefab("Avatar/MainPlayerCharacter", go =>
        {
            go.layer = LayerMask.NameToLayer(Const.LAYERNAME_PLAYER);
            Wire.Tag(go, TagFrenzy.Tags.MainAvatar);
            BoxCollider body = go.AddComponent<BoxCollider>();
            body.size = new Vector3(0.6f, 1.8f, 0.6f);
            body.center = new Vector3(0f, 0.9f, 0f);
            Rigidbody rb = go.AddComponent<Rigidbody>();
            rb.isKinematic = true;
            rb.useGravity = false;

            Animator anim = go.AddComponent<Animator>();
            foreach (string harvest in new[] { "PickUp", "Mining", "ChopTree" })
                anim.AddClip(harvest, 1.2f, Ev("OnImpact", "Harvest", 0.6f), Ev("OnFinish", harvest, 1.15f));
            anim.AddClip("Loot", 1.5f, Ev("OnFinish", "Loot", 1.45f));
            // PerformMove's Interrupt leaves a harvest or loot for the locomotion pose before its events come.
            anim.AddClip("Interrupt", 0.1f);
            anim.AddClip("MeleeAtk", 0.8f, Ev("OnImpact", "MeleeAtk", 0.35f), Ev("OnFinish", "MeleeAtk", 0.75f));
            anim.AddClip("Shoot", 0.2f, Ev("OnEnter", "Shoot", 0f));
            anim.AddClip("Die", 1.5f, Ev("OnFinish", "Die", 1.45f));
            anim.AddClip(1, "GetHit", 0.4f);

            Transform skeleton = Wire.Child(go.transform, "Skeleton").transform;
            Transform spine = Wire.Child(skeleton, "Spine").transform;
            spine.localPosition = new Vector3(0f, 1.1f, 0f);
            Transform hand = Wire.Child(spine, "RightHand").transform;
            hand.localPosition = new Vector3(0.3f, 0.2f, 0.2f);
            Transform camTarget = Wire.Child(go.transform, "CamTarget").transform;
            camTarget.localPosition = new Vector3(0f, 1.5f, 0f);
            Wire.Child(camTarget, "BulletLine").AddComponent<BulletLineRenderer>().autoRender = true;

            AvatarHoldItem hold = go.AddComponent<AvatarHoldItem>();
            hold.rightHandSnap = hand;
            hold.overrideLayer = -1;
            AvatarOutfit outfit = go.AddComponent<AvatarOutfit>();
            outfit.skeletonContainer = skeleton.gameObject;
            outfit.nakedTop = Wire.Child(go.transform, "NakedTop");
            outfit.nakedBottom = Wire.Child(go.transform, "NakedBottom");
            outfit.foot = Wire.Child(go.transform, "Foot");
            outfit.outFitLayer = -1;

            MainCharAvatar avatar = go.AddComponent<MainCharAvatar>();
            avatar.animator = anim;
            avatar.spineBone = spine;
            avatar.RightSnapPoint = hand;
            avatar.camTarget = camTarget;
            avatar.avatarHoldItem = hold;
            avatar.avatarOutfit = outfit;
            avatar.ridbodyForMoving = rb;

            MainCharLogic logic = go.AddComponent<MainCharLogic>();
            logic.avatar = avatar;
            logic.speedPerSec = 3f;
        });
    }

    /// <summary>"Avatar/TPSCamera": the third-person camera (tagged MainCamera and TagFrenzy TPSCamera) with CameraShake,
    /// and BloomFxCrl with the bloom image effect the graphics setting switches.</summary>
    static void TPSCamera()
    {
        Wire.Prefab("Avatar/TPSCamera", go =>
        {
            go.tag = "MainCamera";
            Wire.Tag(go, TagFrenzy.Tags.TPSCamera);
            go.AddComponent<Camera>();
            go.AddComponent<CameraShake>();
            go.AddComponent<BloomFxCrl>().bloomBehavior = go.AddComponent<UnityStandardAssets.ImageEffects.BloomOptimized>();
        });
    }

    /// <summary>A zombie: LandObjCrl, the NavMeshAgent LandView warps and the body collider (layer Zombie) on the
    /// master; ZAI, ZombieDataHandler, ZombieSound, ZAnchorInfo on children pointing at the master; the attack
    /// bound (a trigger switched on per swing), the attack range trigger (TriggerEventFire), the line of sign,
    /// and the Animator whose attack clip sends OnAnimEvent("OnImpactAtk"/"OnFinishAtk") to AnimEventListener.</summary>
    static void Zombie(ObjID id)
    {
        Wire.Prefab("Zombies/" + id, go =>
        {
            int zLayer = LayerMask.NameToLayer(Const.LAYERNAME_ZOMBIE);
            go.layer = zLayer;
            Wire.Tag(go, TagFrenzy.Tags.Zombie);
            Transform m = go.transform;
            BoxCollider body = go.AddComponent<BoxCollider>();
            body.size = new Vector3(0.6f, 1.8f, 0.6f);
            body.center = new Vector3(0f, 0.9f, 0f);
            NavMeshAgent agent = go.AddComponent<NavMeshAgent>();
            agent.speed = 1.5f;
            agent.stoppingDistance = 1f;
            go.AddComponent<AgentLinkMover>();
            // Kinematic, so structures (no body of their own) enter the attack range and bound triggers.
            Rigidbody rb = go.AddComponent<Rigidbody>();
            rb.isKinematic = true;
            rb.useGravity = false;
            go.AddComponent<LandObjCrl>();
            // LandObjCrl switches Interactable (ZombieAvatar turns it on at death): the body is looted
            // from the Container sheet's column for this zombie.
            Interactable interact = go.AddComponent<Interactable>();
            interact.interactType = InteractionType.Loot;
            interact.col = body;
            LandObjects.Model(m, "Model").transform.localScale = new Vector3(0.6f, 1.8f, 0.6f);

            GameObject head = Wire.Child(m, "Head", typeof(BoxCollider));
            head.layer = zLayer;
            head.transform.localPosition = new Vector3(0f, 1.7f, 0f);
            head.GetComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
            head.AddComponent<ColliderDelegate>().masterTF = m;

            GameObject avatar = Wire.Child(m, "Avatar");
            Animator anim = avatar.AddComponent<Animator>();
            anim.AddClip("Atk", 1.2f, Ev("OnAnimEvent", "OnImpactAtk", 0.5f), Ev("OnAnimEvent", "OnFinishAtk", 1.15f));
            anim.AddClip("Die", 1.5f);
            anim.AddClip("GetHit", 0.4f);
            avatar.AddComponent<AnimEventListener>();
            go.AddComponent<AIRootMotion>();

            // The body (ZombieAvatar): approach, attack clip, hits by body part, sounds.
            ZombieAvatar body2 = Wire.Child(m, "Body").AddComponent<ZombieAvatar>();
            body2.masterTF = m;
            body2.animator = anim;
            body2.agent = agent;
            body2.listBodyPart.Add(new ZombieAvatar.BodyPartInfo { bodyPart = BodyPart.Head, collider = head.GetComponent<BoxCollider>() });
            body2.listBodyPart.Add(new ZombieAvatar.BodyPartInfo { bodyPart = BodyPart.Body, collider = body });
            body2.idleSound = LandObjects.Sound(body2.transform, "idleSound");
            body2.atkSound = LandObjects.Sound(body2.transform, "atkSound");
            body2.atkImpactSound = LandObjects.Sound(body2.transform, "atkImpactSound");
            body2.finishAtkSound = LandObjects.Sound(body2.transform, "finishAtkSound");
            body2.getHitSound = LandObjects.Sound(body2.transform, "getHitSound");
            body2.dieSound = LandObjects.Sound(body2.transform, "dieSound");

            GameObject logic = Wire.Child(m, "Logic");
            ZAI ai = logic.AddComponent<ZAI>();
            ai.masterTF = m;
            logic.AddComponent<ZombieDataHandler>().masterTF = m;
            logic.AddComponent<ZombieSound>().masterTF = m;
            ZAnchorInfo anchor = logic.AddComponent<ZAnchorInfo>();
            anchor.masterTF = m;
            anchor.aboveHeadTF = Wire.Child(m, "AboveHead").transform;
            anchor.aboveHeadTF.localPosition = new Vector3(0f, 2.1f, 0f);

            GameObject atk = Wire.Child(m, "AtkBound", typeof(BoxCollider));
            BoxCollider atkCol = atk.GetComponent<BoxCollider>();
            atkCol.isTrigger = true;
            // Reaches past the attack range (below) on every side the zombie faces, so whatever
            // brought the zombie to swing is inside the swing.
            atkCol.size = new Vector3(1.2f, 1.5f, 2f);
            atkCol.center = new Vector3(0f, 0.9f, 1f);
            atkCol.enabled = false;
            ZombieAtkBound bound = atk.AddComponent<ZombieAtkBound>();
            bound.masterTF = m;
            bound.mainCollider = atkCol;

            GameObject range = Wire.Child(m, "AtkRange", typeof(SphereCollider));
            SphereCollider rangeCol = range.GetComponent<SphereCollider>();
            rangeCol.isTrigger = true;
            rangeCol.radius = 1f;
            range.layer = LayerMask.NameToLayer(Const.LAYERNAME_IGNORE_RAYCAST);
            TriggerEventFire fire = range.AddComponent<TriggerEventFire>();
            fire.evtReceiver = m;
            fire.onEnterEvtName = GameEvent.OnTFInAtkRange.ToString();
            fire.onExitEvtName = GameEvent.OnTFOutAtkRange.ToString();

            LineOfSign sign = Wire.Child(m, "LineOfSign").AddComponent<LineOfSign>();
            sign.masterTF = m;
            sign.targetLayer = LayerMask.GetMask(Const.LAYERNAME_PLAYER);
            sign.obstructViewLayer = LayerMask.GetMask(Const.LAYERNAME_OBJPICK);
            sign.distance = 8f;
            sign.angle = 120f;
        });
    }

    /// <summary>"WildLife/Deer": Deer and DeerAI on the master (layer WildLife) with the agent it flees on, its line of
    /// sign, the Animator with Run/Eat/Die, and the carcass interaction (Loot once dead).</summary>
    static void Deer()
    {
        Wire.Prefab("WildLife/Deer", go =>
        {
            go.layer = LayerMask.NameToLayer(Const.LAYERNAME_WILDLIFE);
            BoxCollider body = go.AddComponent<BoxCollider>();
            body.size = new Vector3(0.6f, 1.3f, 1.4f);
            body.center = new Vector3(0f, 0.65f, 0f);
            NavMeshAgent agent = go.AddComponent<NavMeshAgent>();
            agent.speed = 4f;
            LandObjects.Model(go.transform, "Model").transform.localScale = new Vector3(0.6f, 1.3f, 1.4f);
            Interactable2 inter2 = go.AddComponent<Interactable2>();
            inter2.colliderForInteract = new Collider[] { InteractBox(go.transform, go.layer, body) };
            inter2.interactType = InteractionType.Loot;

            Animator anim = go.AddComponent<Animator>();
            anim.AddClip("Run", 1f);
            anim.AddClip("Eat", 2f);
            anim.AddClip("Die", 1.2f);

            Deer deer = go.AddComponent<Deer>();
            deer.animator = anim;
            LineOfSign sign = Wire.Child(go.transform, "LineOfSign").AddComponent<LineOfSign>();
            sign.masterTF = go.transform;
            sign.targetLayer = LayerMask.GetMask(Const.LAYERNAME_PLAYER);
            sign.obstructViewLayer = LayerMask.GetMask(Const.LAYERNAME_OBJPICK);
            sign.distance = 6f;
            sign.angle = 360f;
            DeerAI ai = go.AddComponent<DeerAI>();
            ai.deer = deer;
            ai.agent = agent;
            ai.masterTF = go.transform;
            ai.lineOfSign = sign;
            ai.landW = Const.HOMELAND_SIZE;
            ai.landH = Const.HOMELAND_SIZE;
        });
    }
}
