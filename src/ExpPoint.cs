/*
 * Config property carrying a single experience point amount.
 */
using UnityEngine;
using System;

[Serializable]
public class ExpPoint : ConfigProperty {

    public int point;
    public ExpPoint ()
    {
    }
    public ExpPoint (int point)
    {
        this.point = point;
    }
}
