/*
 * Container config holding a title and a loot list of resource packs. The constructor's
 * containerName argument is stored as containerTitle.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ContainerCfg : ConfigProperty
{
    public string containerTitle;
    public List<ResourcePack> listLoot;
    public ContainerCfg ()
    {
    }

    public ContainerCfg (string containerName, List<ResourcePack> listLoot)
    {
        this.containerTitle = containerName;
        this.listLoot = listLoot;
    }
}
