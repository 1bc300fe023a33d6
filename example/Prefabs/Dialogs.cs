// Host: the dialog prefabs DialogController instantiates from Resources "Dialogs/<Name>" (and GetInternetTime's
// DialogConfirm in the StartUp scene), each root carrying the component of that name, with the children the
// dialogs look up (Icon/Amount item samples, the save button's Text...).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Dialogs
{
    public static void Register()
    {
        Wire.Prefab("Dialogs/DialogConfirm", root => BuildConfirm(root));
        Wire.Prefab("Dialogs/DialogOK", root =>
        {
            Ui(root);
            Wire.Add<DialogOK>(root);
        });
        Wire.Prefab("Dialogs/DialogSettings", root =>
        {
            Ui(root);
            DialogSettings d = root.AddComponent<DialogSettings>();
            d.soundToggle = Toggle(root.transform, "soundToggle");
            d.musicToggle = Toggle(root.transform, "musicToggle");
            d.graphicToggle = Toggle(root.transform, "graphicToggle");
            // The language list in LanguageID order (the dialog casts the index), showing the chosen one.
            d.languageDropDown = Wire.Child(root.transform, "languageDropDown", typeof(Dropdown)).GetComponent<Dropdown>();
            d.languageDropDown.captionText = Wire.Child(d.languageDropDown.transform, "Label", typeof(Text)).GetComponent<Text>();
            foreach (CydaFen.LanguageID id in Enum.GetValues(typeof(CydaFen.LanguageID)))
                d.languageDropDown.options.Add(new Dropdown.OptionData(id.ToString()));
            d.languageDropDown.captionText.text = CydaFen.LanguageID.English.ToString();
            // Look sensitivity from a slow 0.2x to a fast 3x (the save's default is 1x).
            d.sliderSensitive = Wire.Child(root.transform, "sliderSensitive", typeof(Slider)).GetComponent<Slider>();
            d.sliderSensitive.minValue = 0.2f;
            d.sliderSensitive.maxValue = 3f;
            Wire.Fill(d);
        });
        Wire.Prefab("Dialogs/DialogContainer", root =>
        {
            Ui(root);
            DialogContainer d = root.AddComponent<DialogContainer>();
            d.sampleItem = IconAmount(root.transform, "sampleItem");
            Wire.Fill(d);
        });
        Wire.Prefab("Dialogs/DialogItemDetail", root =>
        {
            Ui(root);
            Wire.Add<DialogItemDetail>(root);
        });
        Wire.Prefab("Dialogs/DialogKeepItem", root =>
        {
            Ui(root);
            DialogKeepItem d = root.AddComponent<DialogKeepItem>();
            GameObject sample = IconAmount(root.transform, "sampleItem", typeof(Button));
            // The template and its duration bar stay hidden; Start shows the copies and the bars of items that wear.
            Wire.Child(sample.transform, "DurationBar", typeof(Slider)).SetActive(false);
            Wire.Child(sample.transform, "HL").SetActive(false);
            sample.SetActive(false);
            d.sampleItem = sample;
            Wire.Fill(d);
        });
        Wire.Prefab("Dialogs/DialogRecipes", root =>
        {
            Ui(root);
            DialogRecipes d = root.AddComponent<DialogRecipes>();
            d.sampleIngredient = IconAmount(root.transform, "sampleIngredient");
            Wire.Fill(d);
        });
        Wire.Prefab("Dialogs/DialogTutorial", root =>
        {
            Ui(root);
            DialogTutorial d = root.AddComponent<DialogTutorial>();
            d.listTutorialSprites = new List<Sprite>();
            d.listThump = new List<Image>();
            d.listText = new List<Text>();
            for (int i = 1; i <= 3; i++)
            {
                d.listThump.Add(Wire.Child(root.transform, "Thump" + i, typeof(Image)).GetComponent<Image>());
                d.listText.Add(Wire.Child(root.transform, "Text" + i, typeof(Text)).GetComponent<Text>());
            }
            Wire.Fill(d);
        });
    }

    /// <summary>The DialogConfirm prefab (also placed in the StartUp scene by GetInternetTime's builder).</summary>
    public static DialogConfirm BuildConfirm(GameObject root)
    {
        Ui(root);
        DialogConfirm d = root.AddComponent<DialogConfirm>();
        Wire.Fill(d);
        return d;
    }

    /// <summary>Makes the root a UI object (RectTransform).</summary>
    public static void Ui(GameObject root)
    {
        if (!(root.transform is RectTransform))
            root.AddComponent<RectTransform>();
    }

    /// <summary>A child holding an "Icon" Image and an "Amount" Text (the item cell the dialogs copy).</summary>
    public static GameObject IconAmount(Transform parent, string name, params Type[] components)
    {
        GameObject go = Wire.Child(parent, name, components);
        if (go.GetComponent<Button>() != null && go.transform.Find("Text") == null)
            Wire.Child(go.transform, "Text", typeof(Text));
        Wire.Child(go.transform, "Icon", typeof(Image));
        Wire.Child(go.transform, "Amount", typeof(Text));
        return go;
    }

    public static Zero.MToggle Toggle(Transform parent, string name)
    {
        GameObject go = Wire.Child(parent, name, typeof(Toggle));
        Zero.MToggle t = go.AddComponent<Zero.MToggle>();
        t.toggle = go.GetComponent<Toggle>();
        return t;
    }
}
