/*
 * An item detail dialog: setters push an icon, a name and a description into its UI fields, and
 * SetCloseAction makes the close button invoke the given action when clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DialogItemDetail : MonoBehaviour
{
    public Image icon;
    public Text desc;
    public Text itemName;
    public MButton btnClose;

    public void SetCloseAction(Action action)
    {
        btnClose.SetAction((w) =>
        {
            action();
        });
    }

    public void SetDesc(string desc)
    {
        this.desc.text = desc;
    }

    public void SetName(string itemName)
    {
        this.itemName.text = itemName;
    }

    public void SetIcon(Sprite sprite)
    {
        this.icon.sprite = sprite;
    }
}
