/*
 * Storage config with a hold count, 10 unless the constructor sets another.
 */
using System;

[Serializable]
public class StorageCfg : ConfigProperty
{
    public int storageHold = 10;
    public StorageCfg () { }

    public StorageCfg (int storageHold) {
        this.storageHold = storageHold;
    }
}
