/*
 * Fills a dialog with a title, a description and one row per resource pack. SetItems clones the
 * hidden sampleItem for each pack. It places the clone beside the template under the same parent
 * and fills the clone's Icon and Amount children.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CydaFen;
using Mark = AutoGenManagers<Mapping>;

public class DialogContainer : MonoBehaviour
{
    public Text title;
    public Text desc;

    public GameObject sampleItem;

    public MButton btnOpen;
    public MButton btnClose;

    // Use this for initialization
    void Start()
    {
        sampleItem.gameObject.SetActive(false);
    }

    /// <summary>
    /// Rows are only ever added here, so a second call appends to the rows already shown.
    /// </summary>
    public void SetItems(List<ResourcePack> listRes)
    {
        foreach (ResourcePack resPck in listRes)
        {
            GameObject item = Instantiate(sampleItem);
            item.SetActive(true);
            Utils.SetParent(item.transform, sampleItem.transform.parent);
            SetItemIcon(item.transform, Mark.Ins.GetSmallSizeSpriteFrom(resPck.objID));
            SetItemAmount(item.transform, resPck.amount);
        }
    }

    public void SetDesc(string desc)
    {
        this.desc.text = desc;
    }

    public void SetTitle(string title)
    {
        this.title.text = title;
    }

    void SetItemIcon(Transform itemTF, Sprite sprite)
    {
        Utils.FindDeepChild(itemTF, "Icon").GetComponent<Image>().sprite = sprite;
    }

    void SetItemAmount(Transform itemTF, int amount)
    {
        Utils.FindDeepChild(itemTF, "Amount").GetComponent<Text>().text = amount + string.Empty;
    }
}
