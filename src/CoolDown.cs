/*
 * An accumulator from zero upward. Heat adds and normally clamps at maxValue; Cool subtracts and
 * clamps at zero.
 */
using UnityEngine;
using System;

public class CoolDown
{
    public bool IsTriggerOnCool;
    public Action onCoolCB;
    public CoolDown(float maxValue)
    {
        this.maxValue = maxValue;
    }
		
	public float GetMaxValue(){
		return maxValue;
	}
	private float accum;
    private float maxValue;

    /// <summary>
    /// don't go bigger than max value
    /// </summary>
    public float GetValue()
    {
        if (accum > maxValue)
        {
            return maxValue;
        }
        return accum;
    }

    public float GetRatio()
    {
        return accum / maxValue;
    }

    public bool IsCool()
    {
        return accum == 0;
    }

    /// <summary>
    /// The callback fires only on reaching zero from a nonzero total, and only when both
    /// IsTriggerOnCool and onCoolCB are set.
    /// </summary>
    public void Cool(float value)
    {
        if (accum == 0)
        {
            return;
        }

        accum -= value;
        if (accum <= 0)
        {
            accum = 0;
            if (onCoolCB != null)
            {
                if (IsTriggerOnCool == true)
                {
                    onCoolCB();
                }
            }
        }
    }

    /// <summary>
    /// With overHeat true the total can pass the maximum: max 10, total 8, Heat(5, true) gives 13,
    /// GetValue reports 10 and GetRatio 1.3. Any Heat above the maximum is then ignored.
    /// </summary>
    public void Heat(float value, bool overHeat = false)
    {
        if (accum > maxValue)
        {
            return;
        }

        accum += value;
        if (overHeat == false)
        {
            if (accum >= maxValue)
            {
                accum = maxValue;
            }
        }
    }


    public void Reset()
    {
        accum = 0f;
    }
}
