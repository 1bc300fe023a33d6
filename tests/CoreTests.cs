using Newtonsoft.Json;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CoreTests
{
    /// <summary>Every start in the tests lays the land out the same way.</summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void SeedTheHost()
    {
        Host.Seed = 20261213;
    }

    [Fact]
    public void EvtAndEventManagerShareOneRegistryAndThePayloadRule()
    {
        object got = "unset";
        EventManager.registerIfNotRegister("Test_Shared", o => got = o);

        Evt.Ins.Fire("Test_Shared", 1, 2);
        Assert.Equal(new object[] { 1, 2 }, (object[])got);
        Evt.Ins.Fire("Test_Shared", 7);
        Assert.Equal(7, got);
        Evt.Ins.Fire("Test_Shared");
        Assert.Null(got);
    }

    [Fact]
    public void AutoRegisteredListenerGoesWithItsOwner()
    {
        var owner = new GameObject("owner");
        int calls = 0;
        Evt.Ins.AutoRegister("Test_Owner", o => calls++, owner);
        EventManager.fire("Test_Owner");
        Object.Destroy(owner);
        EngineLoop.Frame();
        EventManager.fire("Test_Owner");
        Assert.Equal(1, calls);
    }

    [Fact]
    public void SaveCounterSurvivesJsonEncrypted()
    {
        ACValue2 counter = ACValue2.Create(4242);
        string json = JsonConvert.SerializeObject(counter);
        Assert.DoesNotContain("4242", json);
        Assert.Equal(4242, JsonConvert.DeserializeObject<ACValue2>(json).Get<int>());
    }

    [Fact]
    public void IntCounterReadTwiceAddsToAFloatOne()
    {
        EngineLoop.Frame();
        ACValue three = ACValue.Create(3);
        three.GetSecureValue<int>();
        three.GetSecureValue<int>();
        Assert.Equal(4.5f, (three + ACValue.Create(1.5f)).GetSecureValue<float>());
    }

    [Fact]
    public void VectorsInAListReadBackEachInTurn()
    {
        var v3 = new System.Collections.Generic.List<Vector3> { new Vector3(1, 2, 3), new Vector3(4, 5, 6) };
        var v2 = new System.Collections.Generic.List<Vector2> { new Vector2(1, 2), new Vector2(3, 4) };
        Assert.Equal(v3, JsonConvert.DeserializeObject<System.Collections.Generic.List<Vector3>>(JsonConvert.SerializeObject(v3, new Vector3Converter()), new Vector3Converter()));
        Assert.Equal(v2, JsonConvert.DeserializeObject<System.Collections.Generic.List<Vector2>>(JsonConvert.SerializeObject(v2, new Vector2Converter()), new Vector2Converter()));
    }
}
