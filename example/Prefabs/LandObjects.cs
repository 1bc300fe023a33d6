// Host: the land object prefabs, registered under "<ObjPath>/<ObjID>[_<Var>]" as LandView and WallBuilder
// load them (Mapping.GetPrefabResPathFor with the ObjPath of the object's TagCfg), each with its game
// components, an interaction box and blank placeholder art.
using System;
using UnityEngine;
using CydaFen;

/// <summary>
/// Registers every land object prefab by its resource path, building each through Land&lt;T&gt;.
/// Land&lt;T&gt; sets the layer and a box collider lifted to sit on the pivot, adds a white
/// placeholder model and both interaction components pointing at that box, and adds Damagable when
/// asked. It then adds the controller subclass, with its SoundFx fields made first by Prefill and
/// the rest by Wire.Fill. Per-object callbacks run after that to add tree parts or harvest effects,
/// or to switch off fire effects. Fence&lt;T&gt; registers a plain piece, a Door variant and, for
/// some walls, a corner post; Model and Mat supply placeholder art that the scene builders reuse.
/// </summary>
public static class LandObjects
{
    /// <summary>
    /// Each Land call registers one key built as objPath/id, e.g. "Mine/Tree"; each loop below
    /// registers one key per listed ObjID, all with identical settings.
    /// </summary>
    public static void Register()
    {
        // Resource nodes (ObjPath.Mine): the interaction type picks the harvest (GlobalController.OnPlayerInteract).
        Land<Tree>("Mine", ObjID.Tree, InteractionType.Chop, new Vector3(1f, 4f, 1f), false, (go, c) =>
        {
            // The trunk is split into two kinematic bodies inside the 4-high box: TopPart centred
            // at 2.5 and BotPart at 0.5, with AddForceTF at 3 near the top.
            c.topPart = Body(go.transform, "TopPart", new Vector3(0f, 2.5f, 0f));
            c.botPart = Body(go.transform, "BotPart", new Vector3(0f, 0.5f, 0f));
            c.addForceTF = Wire.Child(go.transform, "AddForceTF").transform;
            c.addForceTF.localPosition = new Vector3(0f, 3f, 0f);
            Harvest(go, FxID.BarkDust);
        });
        // Both mines share MetalMine and the same box; only the harvest effect differs, rock dust
        // for limestone and sparks for iron ore.
        Land<MetalMine>("Mine", ObjID.LimeStoneMine, InteractionType.Mine, new Vector3(1.5f, 1.5f, 1.5f), false, (go, c) => Harvest(go, FxID.RockDust));
        Land<MetalMine>("Mine", ObjID.IronOreMine, InteractionType.Mine, new Vector3(1.5f, 1.5f, 1.5f), false, (go, c) => Harvest(go, FxID.Spark));
        // Pick-up items get no extra setup and no Damagable.
        Land<Rock>("Mine", ObjID.Rock, InteractionType.PickUp, new Vector3(0.8f, 0.8f, 0.8f), false, null);
        Land<WoodStick>("Mine", ObjID.WoodStick, InteractionType.PickUp, new Vector3(1f, 0.6f, 1f), false, null);
        Land<BerriesBush>("Mine", ObjID.BerriesBush, InteractionType.PickUp, new Vector3(1f, 1f, 1f), false, null);
        Land<PlantFiber>("Mine", ObjID.PlantFiberBush, InteractionType.PickUp, new Vector3(1f, 1f, 1f), false, null);

        // Loot crates (ObjPath.Crate).
        foreach (ObjID id in new[] { ObjID.SupplyCrate, ObjID.MilitaryCrate, ObjID.EliteCrate })
            Land<BaseCrate>("Crate", id, InteractionType.Loot, new Vector3(1f, 0.8f, 0.7f), false, null);

        // Structures (ObjPath.Structure), on the ObjPick layer LandBuilder picks with.
        Land<CampFire>("Structure", ObjID.CampFire, InteractionType.Production, new Vector3(1f, 0.6f, 1f), true, (go, c) =>
            c.flameFx.SetActive(false));
        // The furnaces start with their fire effect off; the callback can reach fxFire because
        // Land<T> runs it after Wire.Fill.
        Land<MeltingFurnace>("Structure", ObjID.MeltingFurnace, InteractionType.Production, new Vector3(2f, 2f, 2f), true, (go, c) =>
            c.fxFire.SetActive(false));
        Land<MeltingFurnace>("Structure", ObjID.RefinedMeltingFurnace, InteractionType.Production, new Vector3(2f, 2f, 2f), true, (go, c) =>
            c.fxFire.SetActive(false));
        Land<WoodWorkingBench>("Structure", ObjID.WoodWorkingBench, InteractionType.Production, new Vector3(2f, 1f, 1f), true, null);
        Land<GardenBed>("Structure", ObjID.GardenBed, InteractionType.Production, new Vector3(2f, 0.5f, 2f), true, null);
        Land<TanningRack>("Structure", ObjID.TanningRack, InteractionType.Production, new Vector3(2f, 2f, 1f), true, null);
        foreach (ObjID id in new[] { ObjID.StoneCutter, ObjID.Well, ObjID.SewingTable, ObjID.WorkBench, ObjID.GunSmithBench })
            Land<LandObjCrl>("Structure", id, InteractionType.Production, new Vector3(2f, 1.5f, 2f), true, null);
        // The warehouse uses the plain LandObjCrl base; only its Storage interaction type sets it
        // apart from the production stations.
        Land<LandObjCrl>("Structure", ObjID.SmallWareHouse, InteractionType.Storage, new Vector3(2f, 2f, 2f), true, null);
        Land<ChopperWorkShop>("Structure", ObjID.ChopperWorkShop, InteractionType.Finalize, new Vector3(2f, 2f, 2f), true, null);
        Land<LandObjCrl>("Structure", ObjID.GunSmithBenchWorkShop, InteractionType.Finalize, new Vector3(3f, 1.5f, 2f), true, null);
        Land<Chopper>("Structure", ObjID.Chopper, InteractionType.Vehicle, new Vector3(2f, 2f, 2f), true, null);
        foreach (ObjID id in new[] { ObjID.BasicTurret, ObjID.AdvanceTurret, ObjID.EliteTurret, ObjID.WarfareTurret })
            Land<Turret>("Structure", id, InteractionType.None, new Vector3(1f, 2f, 1f), true, null);
        // Rubble sits on the Structure path, so it takes the ObjPick layer, but it passes
        // damagable false.
        foreach (ObjID id in new[] { ObjID.Rubble1x1, ObjID.Rubble1x2, ObjID.Rubble2x2, ObjID.Rubble2x3 })
            Land<Rubble>("Structure", id, InteractionType.Salvage, new Vector3(1f, 0.4f, 1f), false, null);

        // Fences and walls: the plain piece, its Door variant, and the post WallBuilder puts at the corners.
        Fence<LandObjCrl>(ObjID.WoodFence, false);
        // Only the scrap metal and concrete walls get a corner post; the wood fence registers just
        // its piece and Door variant.
        Fence<LandObjCrl>(ObjID.ScrapMetalWall, true);
        Fence<ConcreteWall>(ObjID.ConcreteWall, true);

        // Scene-wide effects LandView/LandOverlay/Fx load.
        Wire.Prefab("Fx/Cell", go =>
        {
            // The cell marker carries a red and a green half-transparent material next to its
            // quad's renderer.
            CellView cv = go.AddComponent<CellView>();
            cv.curRenderer = Model(go.transform, "Quad");
            cv.redCellMat = Mat(new Color(1f, 0f, 0f, 0.5f));
            cv.greenCellMat = Mat(new Color(0f, 1f, 0f, 0.5f));
        });
        Wire.Prefab("Fx/SelectCircle", go => Model(go.transform, "Circle"));
        // The tint shader Damagable swaps in on a damaged structure.
        Resources.Register("Shader/Diffuse_ColorTint", Shader.Find("Diffuse_ColorTint"));
    }

    /// <summary>A land object prefab: the LandObjCrl subclass on the master with its inspector fields, the
    /// interaction box on the master (Interactable and Interactable2 point at it), a placeholder model, and
    /// Damagable for the structures zombies can hurt.</summary>
    static GameObject Land<T>(string objPath, ObjID id, InteractionType type, Vector3 size, bool damagable,
        Action<GameObject, T> extra, string suffix = "") where T : LandObjCrl
    {
        return Wire.Prefab(objPath + "/" + id + suffix, go =>
        {
            // Only the Structure path takes the ObjPick layer; Mine and Crate objects go on the
            // player-interact layer.
            go.layer = LayerMask.NameToLayer(objPath == "Structure" ? Const.LAYERNAME_OBJPICK : Const.LAYERNAME_PLAYER_INTERACT);
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = size;
            // Lifting the centre by half the height puts the box's bottom on the pivot: a size of
            // (1, 4, 1) spans y 0 to 4.
            box.center = new Vector3(0f, size.y * 0.5f, 0f);
            Model(go.transform, "Model").transform.localScale = size;

            // Both interaction components get the same interaction type and that one box.
            Interactable inter = go.AddComponent<Interactable>();
            inter.interactType = type;
            inter.col = box;
            inter.circleDefineByBox = true;
            Interactable2 inter2 = go.AddComponent<Interactable2>();
            inter2.colliderForInteract = new Collider[] { box };
            inter2.interactType = type;
            if (damagable)
                go.AddComponent<Damagable>();

            // Prefill runs before Wire.Fill so the SoundFx fields get a working AudioSource
            // instead of plain children; extra runs last so it can use the fields Fill has wired.
            T crl = go.AddComponent<T>();
            Prefill(crl);
            Wire.Fill(crl);
            if (extra != null)
                extra(go, crl);
        });
    }

    static void Fence<T>(ObjID id, bool hasColumn) where T : LandObjCrl
    {
        // A thin panel, 1 wide, 2 high and 0.2 deep, shared by the piece and its Door variant.
        Vector3 size = new Vector3(1f, 2f, 0.2f);
        Land<T>("Structure", id, InteractionType.None, size, true, null);
        // The Door variant's key adds "_" and the BuildVarID name, e.g.
        // Structure/ConcreteWall_Door.
        Land<T>("Structure", id, InteractionType.None, size, true, null, "_" + BuildVarID.Door);
        if (hasColumn)
            Wire.Prefab("Structure/" + id + "_Column", go => Model(go.transform, "Post").transform.localScale = new Vector3(0.3f, 2.2f, 0.3f));
    }

    /// <summary>Fields Fill would make as plain children but that need a working component: SoundFx with its AudioSource.</summary>
    static void Prefill(Component c)
    {
        foreach (var f in Wire.InspectorFields(c.GetType()))
        {
            // Only empty SoundFx fields are made; fields already set are kept. Each new child
            // takes the field's name.
            if (f.FieldType == typeof(SoundFx) && f.GetValue(c) as SoundFx == null)
                f.SetValue(c, Sound(c.transform, f.Name));
        }
    }

    public static SoundFx Sound(Transform parent, string name)
    {
        GameObject go = Wire.Child(parent, name);
        AudioSource src = go.AddComponent<AudioSource>();
        // The clip is looked up by the same name as the child and the field.
        src.clip = Wire.Clip(name);
        SoundFx fx = go.AddComponent<SoundFx>();
        fx.audioSource = src;
        return fx;
    }

    static Rigidbody Body(Transform parent, string name, Vector3 localPos)
    {
        GameObject go = Wire.Child(parent, name);
        go.transform.localPosition = localPos;
        Model(go.transform, "Model");
        Rigidbody rb = go.AddComponent<Rigidbody>();
        // Kinematic, so the part is not moved by gravity or collisions.
        rb.isKinematic = true;
        return rb;
    }

    /// <summary>The harvest effect that plays at the hit point (HarvestFx listens to OnHarvest on the master).</summary>
    static void Harvest(GameObject go, FxID fx)
    {
        HarvestFx h = Wire.Child(go.transform, "HarvestFx").AddComponent<HarvestFx>();
        h.masterTF = go.transform;
        h.fxID = fx;
    }

    public static MeshRenderer Model(Transform parent, string name)
    {
        GameObject go = Wire.Child(parent, name);
        MeshRenderer r = go.AddComponent<MeshRenderer>();
        // Each model gets its own new white material from Mat rather than a shared one.
        r.sharedMaterial = Mat(Color.white);
        return r;
    }

    public static Material Mat(Color color)
    {
        // Shader.Find looks the shader up by name, and the tint is set through its _Color
        // property.
        Material m = new Material(Shader.Find("Mobile/Diffuse"));
        m.SetColor("_Color", color);
        return m;
    }
}
