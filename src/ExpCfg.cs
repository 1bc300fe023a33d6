/*
 * MonoBehaviour that stores itself in ExpCfg.Ins on Awake and maps levels to cumulative experience
 * from expData. GetLevel returns the highest level whose total is reached, and 1 when none is.
 */
using UnityEngine;
public class ExpCfg : MonoBehaviour
{
    public static ExpCfg Ins;
    public PlayerExp expData;
    private void Awake ()
    {
        ExpCfg.Ins = this.GetComponent<ExpCfg> ();
    }

    public int GetExpReq (int lv)
    {
        // lv is 1-based: entry lv-1 holds the total for level lv, so lv must run from 1 to the
        // table length.
        return expData.dataArray [lv - 1].Totalexp;
    }

    internal int GetMaxLv ()
    {
        return expData.dataArray.Length;
    }

    public int GetLevel (int totalExp)
    {
        int maxLV = this.GetMaxLv ();
        // Reaching the last total returns the table length, the top level, at once.
        if (totalExp >= GetExpReq (maxLV))
        {
            return maxLV;
        }

        // With totals 0, 100, 250, experience 120 first matches index 1, which is returned as
        // level 2.
        for (int a = expData.dataArray.Length - 1; a >= 0; a--)
        {
            int reqExp = expData.dataArray [a].Totalexp;
            if (totalExp >= reqExp)
            {
                return a + 1;
            }
        }

        return 1;
    }
}
