// Host: the "UI/..." prefabs the views instantiate: UI/InventoryItem (an inventory cell), UI/ProductionSlot
// (a station's material slot), UI/MapInfoView (the world map's location panel) and UI/MapPropLine (one
// property line of that panel).
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Registers the four UI prefabs, each given a RectTransform first through Dialogs.Ui. The
/// inventory cell is built by BuildInventoryItem, which is public so other builders can make the
/// same cell. The production slot and map panels get their components and named children, and the
/// property line's marks are wired before Wire.Fill.
/// </summary>
public static class UIPrefabs
{
    public static void Register()
    {
        Wire.Prefab("UI/InventoryItem", root => BuildInventoryItem(root));
        Wire.Prefab("UI/ProductionSlot", root =>
        {
            // The slot's children are only created by name here; none of them is assigned to a
            // field of DragableItem.
            Dialogs.Ui(root);
            root.AddComponent<Image>();
            root.AddComponent<DragableItem>();
            Wire.Child(root.transform, "Icon", typeof(Image));
            Wire.Child(root.transform, "Amount", typeof(Text));
            Wire.Child(root.transform, "Process", typeof(Slider));
        });
        Wire.Prefab("UI/MapInfoView", root =>
        {
            Dialogs.Ui(root);
            Wire.Add<MapInfoView>(root);
        });
        Wire.Prefab("UI/MapPropLine", root =>
        {
            Dialogs.Ui(root);
            MapPropLine line = root.AddComponent<MapPropLine>();
            // Three marks, named one-based: marks[0] is Mark1 and marks[2] is Mark3.
            line.marks = new GameObject[3];
            for (int i = 0; i < 3; i++)
                line.marks[i] = Wire.Child(root.transform, "Mark" + (i + 1), typeof(Image));
            Wire.Fill(line);
        });
    }

    /// <summary>An InventoryItem cell: Icon, Amount, DurationBar, and the hidden BPIcon, Lock, Highlight and
    /// DisableMask looks. Also used for the character sheet's equipment cells.</summary>
    public static InventoryItem BuildInventoryItem(GameObject root)
    {
        Dialogs.Ui(root);
        // The root Image is the cell's background.
        root.AddComponent<Image>().sprite = Wire.BlankSprite("Cell");
        InventoryItem item = root.AddComponent<InventoryItem>();
        item.icon = Wire.Child(root.transform, "Icon", typeof(Image)).GetComponent<Image>();
        item.amount = Wire.Child(root.transform, "Amount", typeof(Text)).GetComponent<Text>();
        item.durationBar = Wire.Child(root.transform, "DurationBar", typeof(Slider)).GetComponent<Slider>();
        // Every overlay from here on starts hidden, each with its own placeholder sprite, so a
        // fresh cell shows only its background, icon and amount.
        item.durationBar.gameObject.SetActive(false);
        item.bpIcon = Wire.Child(root.transform, "BPIcon", typeof(Image));
        item.bpIcon.GetComponent<Image>().sprite = Wire.BlankSprite("BP");
        item.bpIcon.SetActive(false);
        item.lockIcon = Wire.Child(root.transform, "Lock", typeof(Image));
        item.lockIcon.GetComponent<Image>().sprite = Wire.BlankSprite("Lock");
        item.lockIcon.SetActive(false);
        item.highlight = Wire.Child(root.transform, "Highlight", typeof(Image));
        item.highlight.GetComponent<Image>().sprite = Wire.BlankSprite("Highlight");
        item.highlight.SetActive(false);
        item.disableMask = Wire.Child(root.transform, "DisableMask", typeof(Image));
        item.disableMask.GetComponent<Image>().sprite = Wire.BlankSprite("Disabled");
        item.disableMask.SetActive(false);
        return item;
    }
}
