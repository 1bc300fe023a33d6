/*
 * Inventory config saying whether items stack and setting the stack cap. By default items do not
 * stack and the cap is 20.
 */
using System;

[Serializable]
public class InventoryInfoCfg : ConfigProperty
{
    public bool stackable = false;
    public int maxStackCount = 20;
    public InventoryInfoCfg ()
    {
    }

    public InventoryInfoCfg (bool stackable = false, int maxStackCount = 20)
    {
        this.stackable = stackable;
        this.maxStackCount = maxStackCount;
    }
}
