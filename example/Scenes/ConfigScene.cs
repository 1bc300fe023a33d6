// Host: scene "ConfigScene", the config editor: ConfigSceneCrl and ConfigSceneView (menu of ObjIDs, config and
// detail containers, the node container's sub dialog layer, the cloud save/load input), and the Resources
// "ConfigScene/..." item prefabs ConfigSceneView and NodeContainer instantiate.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class ConfigScene
{
    public static void Build()
    {
        RegisterPrefabs();
        List<GameObject> roots = new List<GameObject>();

        PlayerHomeScene.Root("ConfigSceneCrl", roots).AddComponent<ConfigSceneCrl>();
        // Started directly (the editor's play button), this scene's own BootStrap creates the persistent
        // objects without starting the game; entered from the game, they exist already.
        BootStrap boot = PlayerHomeScene.Root("BootStrap", roots).AddComponent<BootStrap>();
        boot.resToCreate = new List<Object>(Managers.Prefabs);

        GameObject canvas = PlayerHomeScene.Root("ConfigCanvas", roots);
        canvas.AddComponent<RectTransform>();
        GameObject viewGO = Wire.Child(canvas.transform, "ConfigSceneView", typeof(RectTransform));
        ConfigSceneView view = viewGO.AddComponent<ConfigSceneView>();
        view.detailPanel = Wire.Add<DetailPanel>(Wire.Child(viewGO.transform, "detailPanel", typeof(RectTransform)));
        Wire.Fill(view);
        view.Layer1.gameObject.SetActive(false);

        PlayerHomeScene.Activate(roots);
    }

    static void RegisterPrefabs()
    {
        if (Resources.Load("ConfigScene/MenuItem") != null)
            return;
        Wire.Prefab("ConfigScene/MenuItem", go =>
        {
            go.AddComponent<RectTransform>();
            ConfigMenuItem item = go.AddComponent<ConfigMenuItem>();
            item.btn = go.AddComponent<Button>();
            Wire.Fill(item);
            // The check mark is off, with its picture, until ConfigSceneView marks a config the picked object has.
            item.imgCheckMark.sprite = Wire.BlankSprite("CheckMark");
            item.imgCheckMark.gameObject.SetActive(false);
        });
        Item<PrimativeInput>("PrimativeInput");
        Item<EnumInput>("EnumInput");
        Item<ListInput>("ListInput");
        Item<ListInputItem>("ListInputItem");
        Item<SubDialog>("SubDialog");
        Item<DicItem>("DicItem");
        Item<StructItem>("StructItem");
        Item<NodeContainer>("NodeContainer");
        Item<ObjInput>("ObjInput");
        Item<BooleanInput>("BooleanInput");
    }

    static void Item<T>(string name) where T : Component
    {
        Wire.Prefab("ConfigScene/" + name, go =>
        {
            go.AddComponent<RectTransform>();
            Wire.Add<T>(go);
        });
    }
}
