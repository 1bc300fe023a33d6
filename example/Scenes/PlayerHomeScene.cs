// Host: scene "PlayerHome", the player's base: the land controllers (LandCrl with mapID PlayerHome,
// LandView, SpawnSettings with its tables), LandBuilder with its top-view camera and drag limits, WallBuilder,
// CombatCrl, ZombieAtkBaseCrl, SavePlayerFromQuit, the ground, the Entrance and MarkPoint markers and the
// map's Boundary. The player and the TPS camera come from Resources "Avatar/..." when LandCrl starts.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PlayerHomeScene
{
    public static void Build()
    {
        List<GameObject> roots = new List<GameObject>();
        BuildLand(CydaFen.ObjID.PlayerHome, roots);

        // Build mode: LandBuilder (tagged LandBuilder; CanvasHandler finds "TopViewCamera" and "LimitCol"
        // under it for the build drag), its top-view camera (off until build mode) and the land with its grid.
        GameObject builder = Root("LandBuilder", roots);
        Wire.Tag(builder, TagFrenzy.Tags.LandBuilder);
        GameObject topView = Wire.Child(builder.transform, "TopViewCamera", typeof(Camera));
        topView.transform.position = new Vector3(0f, 30f, -10f);
        topView.transform.rotation = Quaternion.Euler(70f, 0f, 0f);
        topView.SetActive(false);
        GameObject limit = Wire.Child(builder.transform, "LimitCol", typeof(BoxCollider));
        BoxCollider limitCol = limit.GetComponent<BoxCollider>();
        limitCol.isTrigger = true;
        limitCol.size = new Vector3(CydaFen.Const.HOMELAND_SIZE, 40f, CydaFen.Const.HOMELAND_SIZE);
        limit.layer = LayerMask.NameToLayer(CydaFen.Const.LAYERNAME_IGNORE_RAYCAST);
        GameObject homeLand = Wire.Child(builder.transform, "HomeLand");
        GameObject grid = Wire.Child(homeLand.transform, "GridPlane");
        LandObjects.Model(grid.transform, "Grid").transform.localScale = new Vector3(CydaFen.Const.HOMELAND_SIZE, 0.01f, CydaFen.Const.HOMELAND_SIZE);
        grid.SetActive(false);
        LandBuilder landBuilder = builder.AddComponent<LandBuilder>();
        landBuilder.topViewCam = topView.GetComponent<Camera>();
        landBuilder.homeLand = homeLand.transform;

        // The home's own controllers.
        GameObject home = Root("HomeControllers", roots);
        home.AddComponent<ZombieAtkBaseCrl>();
        home.AddComponent<SavePlayerFromQuit>();
        if (UnityEngine.Object.FindObjectOfType<WallBuilder>() == null)
            home.AddComponent<WallBuilder>();

        Activate(roots);
    }

    /// <summary>A scene root built inactive, so every field is wired before its Awake runs (Activate).</summary>
    internal static GameObject Root(string name, List<GameObject> roots)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        roots.Add(go);
        return go;
    }

    internal static void Activate(List<GameObject> roots)
    {
        foreach (GameObject go in roots)
            go.SetActive(true);
    }

    /// <summary>What every land scene holds (the home and each location): the ground, LandView before LandCrl
    /// (LandView's Start answers the Entrance request LandCrl's Start makes), SpawnSettings with its tables,
    /// CombatCrl and the scene-wide effects, the Entrance, the MarkPoint markers for crates and zombie spawns,
    /// and the Boundary ring whose trigger sends the player back to the world map.</summary>
    internal static void BuildLand(CydaFen.ObjID mapID, List<GameObject> roots)
    {
        float size = CydaFen.Const.HOMELAND_SIZE;

        GameObject ground = Root("Ground", roots);
        ground.layer = LayerMask.NameToLayer(CydaFen.Const.LAYERNAME_GROUND);
        BoxCollider groundCol = ground.AddComponent<BoxCollider>();
        groundCol.size = new Vector3(size + 100f, 1f, size + 100f);
        groundCol.center = new Vector3(0f, -0.5f, 0f);
        LandObjects.Model(ground.transform, "Terrain").transform.localScale = new Vector3(size + 100f, 0.01f, size + 100f);

        GameObject land = Root("Land", roots);
        LandView view = land.AddComponent<LandView>();
        view.landX = size;
        view.landZ = size;
        SpawnSettings spawn = land.AddComponent<SpawnSettings>();
        FillSpawnSettings(spawn);

        GameObject landCrl = Root("LandCrl", roots);
        landCrl.AddComponent<LandCrl>().mapID = mapID.ToString();

        GameObject combat = Root("Combat", roots);
        combat.AddComponent<CombatCrl>();
        if (UnityEngine.Object.FindObjectOfType<CharacterStat>() == null)
            combat.AddComponent<CharacterStat>();
        if (UnityEngine.Object.FindObjectOfType<Fx>() == null)
        {
            Fx fx = combat.AddComponent<Fx>();
            fx.bloodSpatchFx = Resources.Load("Fx/BloodSpatch");
        }
        if (UnityEngine.Object.FindObjectOfType<HLCrl>() == null)
        {
            HLCrl hl = combat.AddComponent<HLCrl>();
            hl.HLMaterial = LandObjects.Mat(Color.yellow);
            hl.HLMaterialTX = LandObjects.Mat(Color.yellow);
            hl.layerMask = LayerMask.GetMask(CydaFen.Const.LAYERNAME_PLAYER_INTERACT, CydaFen.Const.LAYERNAME_OBJPICK,
                CydaFen.Const.LAYERNAME_ZOMBIE, CydaFen.Const.LAYERNAME_WILDLIFE);
        }
        // The floating texts over a hit victim ("Steal Attack", "Break skull"): one sample, a TextMesh.
        BBText3DCrl bbText = combat.AddComponent<BBText3DCrl>();
        using (new AssetScope())
        {
            BBText3D sample = new GameObject("BBText3D").AddComponent<BBText3D>();
            sample.textMesh = sample.gameObject.AddComponent<TextMesh>();
            bbText.listSample = new List<SampleText3D> { new SampleText3D { name = "Default", sample = sample } };
        }

        // Edge dust and fog (finds the player through AskForMainPlayerTF).
        GameObject dust = Root("Dust", roots);
        Wire.Add<DustCrl>(dust);
        // The tutorials of any land: near a mine or a zombie, a worn tool, the blueprints, leaving, the glossary.
        Root("Tutorial", roots).AddComponent<TutorialCrl>();
        // The player's action sounds (eat, drink, heal, walk, run, deer death).
        Wire.Add<SoundHandler>(Root("SoundHandler", roots));

        GameObject entrance = Root("Entrance", roots);
        Wire.Tag(entrance, TagFrenzy.Tags.Entrance);
        entrance.transform.position = new Vector3(0f, 0f, -size * 0.5f + 4f);

        // Markers: crates go to CratePoints (shuffled), zombies to ZSpawnPoints in order.
        GameObject mark = Root("MarkPoint", roots);
        Wire.Tag(mark, TagFrenzy.Tags.MarkPoint);
        Transform crates = Wire.Child(mark.transform, "CratePoints").transform;
        Transform zSpawn = Wire.Child(mark.transform, "ZSpawnPoints").transform;
        for (int i = 0; i < 4; i++)
        {
            float a = i * Mathf.PI * 0.5f + 0.4f;
            Wire.Child(crates, "CratePoint" + i).transform.position = new Vector3(Mathf.Cos(a) * 12f, 0f, Mathf.Sin(a) * 12f);
        }
        for (int i = 0; i < 8; i++)
        {
            float a = i * Mathf.PI * 0.25f;
            Wire.Child(zSpawn, "ZSpawnPoint" + i).transform.position = new Vector3(Mathf.Cos(a) * 22f, 0f, Mathf.Sin(a) * 22f);
        }

        // The Boundary: four wide trigger strips covering everything outside the land; a player who
        // stays on one for Config.leaveForWorldMapSec leaves for the world map (GlobalController.OnTriggerEnter_).
        GameObject boundaries = Root("Boundaries", roots);
        boundaries.layer = LayerMask.NameToLayer(CydaFen.Const.LAYERNAME_IGNORE_RAYCAST);
        boundaries.AddComponent<ColliderTriggerEvtFire>();
        float depth = 40f;
        float half = size * 0.5f + 1f + depth * 0.5f;
        float span = size + 2f + depth * 2f;
        Boundary(boundaries.transform, new Vector3(0f, 1f, half), new Vector3(span, 4f, depth));
        Boundary(boundaries.transform, new Vector3(0f, 1f, -half), new Vector3(span, 4f, depth));
        Boundary(boundaries.transform, new Vector3(half, 1f, 0f), new Vector3(depth, 4f, size + 2f));
        Boundary(boundaries.transform, new Vector3(-half, 1f, 0f), new Vector3(depth, 4f, size + 2f));
    }

    static void Boundary(Transform parent, Vector3 pos, Vector3 box)
    {
        GameObject b = Wire.Child(parent, "Boundary", typeof(BoxCollider));
        b.layer = LayerMask.NameToLayer(CydaFen.Const.LAYERNAME_IGNORE_RAYCAST);
        b.transform.position = pos;
        BoxCollider col = b.GetComponent<BoxCollider>();
        col.isTrigger = true;
        col.size = box;
        b.AddComponent<ColliderTriggerDispatcher>().parentListener = parent;
    }

    /// <summary>SpawnSettings' four tables (the assets its inspector holds).</summary>
    internal static void FillSpawnSettings(SpawnSettings spawn)
    {
        spawn.mapSpawn = Data.MapSpawn;
        spawn.container = Data.Container;
        spawn.mapIndicator = Data.MapIndicator;
        spawn.zombieWave = Data.ZombieWave;
    }
}
