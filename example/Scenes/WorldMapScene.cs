// Host: scene "WorldMap", the scroll map of WorldMapCrl2 (the fuller of the two world maps; WorldMapCrl stays
// unused in src). The map view sits two levels under a scene canvas that WorldMapCrl2 destroys after moving the
// view into the master canvas' layer1, so everything WorldMapCrl2 points at lives inside the view: the scroll
// content with one child per map named by its ObjID ("Anchor"/"Anchor2" children, a button calling
// OnTouchMap), the player and horde avatars, the travel lines' container and sample, the stamina, fuel and coin
// panels, the bottom menu, the enter and speed-up buttons and the MapInfoView sample.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CydaFen;

public static class WorldMapScene
{
    /// <summary>Map positions on the scroll content (UI units; travel costs and times scale with distance).</summary>
    static readonly Dictionary<ObjID, Vector2> MapPos = new Dictionary<ObjID, Vector2>
    {
        { ObjID.PlayerHome, new Vector2(600f, 500f) },
        { ObjID.CountrySide, new Vector2(900f, 700f) },
        { ObjID.Church, new Vector2(1300f, 450f) },
        { ObjID.CrashSite, new Vector2(1800f, 1000f) },
    };

    public static void Build()
    {
        List<GameObject> roots = new List<GameObject>();

        if (Object.FindObjectOfType<SpawnSettings>() == null)
            PlayerHomeScene.FillSpawnSettings(PlayerHomeScene.Root("SpawnSettings", roots).AddComponent<SpawnSettings>());

        GameObject fakeCanvas = PlayerHomeScene.Root("WorldMapCanvas", roots);
        fakeCanvas.AddComponent<RectTransform>();
        GameObject holder = Wire.Child(fakeCanvas.transform, "Holder", typeof(RectTransform));
        GameObject view = Wire.Child(holder.transform, "WorldMapView", typeof(RectTransform));
        Transform v = view.transform;

        // The scroll map and what moves on it.
        ScrollRect scroll = Wire.Child(v, "ScrollView", typeof(ScrollRect)).GetComponent<ScrollRect>();
        RectTransform content = (RectTransform)Wire.Child(scroll.transform, "Content", typeof(RectTransform)).transform;
        content.sizeDelta = new Vector2(2400f, 1600f);
        content.pivot = Vector2.zero;
        scroll.content = content;

        GameObject crlGO = PlayerHomeScene.Root("WorldMapCrl", roots);
        WorldMapCrl2 crl = crlGO.AddComponent<WorldMapCrl2>();

        foreach (KeyValuePair<ObjID, Vector2> kv in MapPos)
        {
            GameObject map = Wire.Child(content, kv.Key.ToString(), typeof(Image), typeof(Button));
            ((RectTransform)map.transform).anchoredPosition = kv.Value;
            ((RectTransform)Wire.Child(map.transform, "Anchor", typeof(RectTransform)).transform).anchoredPosition = Vector2.zero;
            ((RectTransform)Wire.Child(map.transform, "Anchor2", typeof(RectTransform)).transform).anchoredPosition = new Vector2(0f, -60f);
            Wire.Child(map.transform, "Text", typeof(Text)).GetComponent<Text>().text = kv.Key.ToString();
            string id = kv.Key.ToString();
            map.GetComponent<Button>().onClick.AddListener(() => crl.OnTouchMap(id));
        }

        crl.worldMapContainer = Wire.Child(content, "WorldMapContainer", typeof(RectTransform)).transform;

        GameObject sampleLine = Wire.Child(content, "SampleGuidLine", typeof(Image));
        GuildLine2 line = sampleLine.AddComponent<GuildLine2>();
        line.img = sampleLine.GetComponent<Image>();
        line.img.material = new Material(Shader.Find("UI/Default"));
        line.rectTF = (RectTransform)sampleLine.transform;
        crl.sampleGuidLine = sampleLine;

        GameObject avatar = Wire.Child(content, "PlayerAvatar", typeof(RectTransform));
        Wire.Child(avatar.transform, "AvatarTimer", typeof(Text));
        Wire.Child(avatar.transform, "AvatarIcon", typeof(Image));
        Wire.Child(avatar.transform, "VehicleIcon", typeof(Image)).SetActive(false);
        crl.playerAvatar = avatar.transform;

        GameObject horde = Wire.Child(content, "ZombieHordAvatar", typeof(RectTransform));
        Wire.Child(horde.transform, "Icon", typeof(Image));
        Wire.Child(horde.transform, "Timer", typeof(Text));
        crl.zombieHordAvatar = (RectTransform)horde.transform;
        RectTransform zStart = (RectTransform)Wire.Child(content, "ZombieStartPoint", typeof(RectTransform)).transform;
        zStart.anchoredPosition = new Vector2(2200f, 1400f);
        crl.zombieStartPointRTF = zStart;

        crl.btnEnter = Button(content, "btnEnter");
        crl.btnSpeedUp = Button(content, "btnSpeedUp");
        Wire.Child(crl.btnSpeedUp.transform, "Amount", typeof(Text));
        crl.btnSpeedUp.gameObject.SetActive(false);

        // The panels over the map.
        Transform stamina = Wire.Child(v, "StaminaInfo", typeof(RectTransform)).transform;
        Wire.Child(stamina, "StaminaCountDown", typeof(Text));
        Wire.Child(stamina, "StaminaRemain", typeof(Text));
        Wire.Child(stamina, "SliderStamina", typeof(Slider));
        crl.staminaInfo = stamina;
        Transform fuel = Wire.Child(v, "FuelInfo", typeof(RectTransform)).transform;
        Wire.Child(fuel, "SliderFuel", typeof(Slider));
        Wire.Child(fuel, "FuelRemain", typeof(Text));
        crl.fuelInfo = fuel;
        Transform coin = Wire.Child(v, "CoinInfo", typeof(RectTransform)).transform;
        Button(coin, "btnPlus");
        Wire.Child(coin, "CoinRemain", typeof(Text));
        crl.coinInfo = coin;
        crl.btnSettings = Button(v, "btnSettings");
        Transform bottom = Wire.Child(v, "BottomMenu", typeof(RectTransform)).transform;
        Button(bottom, "btnInventory");
        Button(bottom, "btnCraft");
        Button(bottom, "btnShop");
        Wire.Child(bottom, "Location", typeof(Text));
        crl.bottomMenu = bottom;

        // The location dialog sample DialogController copies (hidden by WorldMapCrl2.Start).
        // Kept inactive from the start: the stand-in Instantiate copies listeners added at run time, so a
        // sample whose MButtons had started would hand its copies a second click listener.
        GameObject info = Wire.Child(v, "MapInfoView", typeof(RectTransform));
        info.SetActive(false);
        Wire.Add<MapInfoView>(info);
        crl.resMapInfo = info;

        crl.worldMapViewTF = v;
        crl.worldMapScrollRect = scroll;

        PlayerHomeScene.Activate(roots);
    }

    static MButton Button(Transform parent, string name)
    {
        GameObject go = Wire.Child(parent, name, typeof(Button));
        return Wire.Add<MButton>(go);
    }
}
