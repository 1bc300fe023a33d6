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
        Item<ConfigMenuItem>("MenuItem");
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
