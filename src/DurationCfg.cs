/*
 * Duration config giving a maximum duration and the cost per action. Both are floats and stay zero
 * under the parameterless constructor.
 */
using System;

[Serializable]
public class DurationCfg : ConfigProperty
{
    public float maxDuration;
    public float durationCostPerAction;
    public DurationCfg ()
    {
    }
    public DurationCfg (float maxDuration, float durationCostPerAction)
    {
        this.maxDuration = maxDuration;
        this.durationCostPerAction = durationCostPerAction;
    }
}
