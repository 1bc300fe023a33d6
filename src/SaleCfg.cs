/*
 * In-app sale catalogue. A SalePack bundles a name, a description, resource packs, a product type
 * and a global ID. SaleCfg groups packs into material, coin, vehicle, weapon and food lists plus
 * one first-pay pack. GetSalePack searches the flattened list that GetAllSalePack builds.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class SalePack
{
    public string packName;
    public string packDesc;
    public List<ResourcePack> listSale;
    public CydaFen.IAPProductType productType;
    public string globalID;
    public SalePack (CydaFen.IAPProductType productType, string globalID, string packName, string packDesc, List<ResourcePack> listSale)
    {
        this.packName = packName;
        this.packDesc = packDesc;
        this.listSale = listSale;
        this.productType = productType;
        this.globalID = globalID;
    }

    /// <summary>
    /// A pack means more than one resource pack in the sale, so a single-item sale returns false.
    /// </summary>
    public bool IsPack ()
    {
        return listSale.Count > 1;
    }
}
[Serializable]
public class SaleCfg : ConfigProperty
{
    public SalePack firstPaySale;
    /// <summary>
    /// Lists start empty so GetAllSalePack can add them before any are filled.
    /// </summary>
    public List<SalePack> listMaterialSale = new List<SalePack> ();
    public List<SalePack> listCoinSale = new List<SalePack> ();
    public List<SalePack> listVehicleSale = new List<SalePack> ();
    public List<SalePack> listWeaponSale = new List<SalePack> ();
    public List<SalePack> listFoodSale = new List<SalePack> ();
    public SaleCfg ()
    {

    }

    /// <summary>
    /// Flattens the groups in the order coin, material, vehicle, weapon, food, then firstPaySale.
    /// </summary>
    public List<SalePack> GetAllSalePack ()
    {
        List<SalePack> list = new List<SalePack> ();
        list.AddRange (listCoinSale);
        list.AddRange (listMaterialSale);
        list.AddRange (listVehicleSale);
        list.AddRange (listWeaponSale);
        list.AddRange (listFoodSale);
        // Added last, so a list pack with the same globalID is found first by GetSalePack.
        list.Add (firstPaySale);

        return list;
    }

    public SalePack GetSalePack (string globalID)
    {
        List<SalePack> list = GetAllSalePack ();
        foreach (SalePack pack in list)
        {
            // Returns the first pack in GetAllSalePack order whose globalID matches, or null when
            // none does.
            if (pack.globalID == globalID)
            {
                return pack;
            }
        }
        return null;
    }
}
