/*
 * Checks the helpers the game sits on: one event registry reached through both Evt and
 * EventManager, pooled and owner-bound listeners, the delayed-call Invoker, controller lookup
 * after destruction, RenderFx reuse, resource and pool loading, the ACValue counters and the
 * vector JSON converters. The assembly attribute turns off parallel runs because the tests share
 * the static Host, PlayerPrefs and event registry. A module initializer sets Host.Seed before any
 * test runs.
 */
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
        // got starts as a non-null marker, so the final Assert.Null proves that a call happened
        // and passed null.
        object got = "unset";
        EventManager.registerIfNotRegister("Test_Shared", o => got = o);

        // The payload rule as asserted: several arguments arrive as one object[] (1, 2 gives {1,
        // 2}), one argument arrives as itself, and no argument arrives as null.
        Evt.Ins.Fire("Test_Shared", 1, 2);
        Assert.Equal(new object[] { 1, 2 }, (object[])got);
        Evt.Ins.Fire("Test_Shared", 7);
        Assert.Equal(7, got);
        Evt.Ins.Fire("Test_Shared");
        Assert.Null(got);
    }

    [Fact]
    public void PooledEventGoesOnlyToTheFirstOfTwoListenersRegisteredInOneFrame()
    {
        Host.Start(TempPrefs.New());
        var got = new System.Collections.Generic.List<object>();
        // The event is fired before any listener exists; after the one second wait only the first
        // of the two listeners, "a", must have received 5.
        EventManager.fire("Test_Pooled", 5, true);
        EventManager.registerIfNotRegister("Test_Pooled", o => got.Add("a" + o));
        EventManager.registerIfNotRegister("Test_Pooled", o => got.Add("b" + o));
        string log = Host.Run("wait 1");
        Assert.Equal(new object[] { "a5" }, got);
        Assert.DoesNotContain("Exception", log);
    }

    [Fact]
    public void AutoRegisteredListenerGoesWithItsOwner()
    {
        var owner = new GameObject("owner");
        int calls = 0;
        Evt.Ins.AutoRegister("Test_Owner", o => calls++, owner);
        EventManager.fire("Test_Owner");
        // Destroying the owner and running one engine frame must drop its listener, so the second
        // fire leaves calls at 1.
        Object.Destroy(owner);
        EngineLoop.Frame();
        EventManager.fire("Test_Owner");
        Assert.Equal(1, calls);
    }

    [Fact]
    public void InvokerGoesOnWhenACallbackRemovesAnotherOrThrows()
    {
        Host.Start(TempPrefs.New());
        int calls = 0;
        System.Action<object> removed = o => calls += 100;
        // Remove is static and non-public, so the test reaches it by reflection.
        var remove = typeof(Invoker).GetMethod("Remove", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
        // Both callbacks fall due at 0.1 s. The first removes the second while they are being run,
        // so calls must end at 1 rather than 101, with no exception logged.
        Invoker.invoke(o => { calls++; remove.Invoke(null, new object[] { removed }); }, 0.1f);
        Invoker.invoke(removed, 0.1f);
        string log = Host.Run("wait 1");
        Assert.Equal(1, calls);
        Assert.DoesNotContain("Exception", log);

        // A throwing callback still counts, so calls becomes 2.
        Invoker.invoke(o => { calls++; throw new System.InvalidOperationException("callback fails"); }, 0.1f);
        Host.Run("wait 1");
        Assert.Equal(2, calls);
    }

    [Fact]
    public void ControllerIsLookedUpAgainOnceItsObjectIsDestroyed()
    {
        Host.Start(TempPrefs.New());
        Notice first = Crl<Notice>.Ins;
        // After the whole root is destroyed and a fresh MasterCanvas is loaded, Crl<Notice>.Ins
        // must find the new Notice rather than hold the destroyed one.
        Object.Destroy(first.transform.root.gameObject);
        EngineLoop.Frame();
        Object.Instantiate(Resources.Load("Managers/MasterCanvas"));
        EngineLoop.Frame();
        Assert.True(Crl<Notice>.Ins != null);
        Assert.NotSame(first, Crl<Notice>.Ins);
    }

    [Fact]
    public void EffectIsCreatedOnFirstUseAndReusedAfterItsTime()
    {
        Host.Start(TempPrefs.New());
        GameObject fx = Fx.Ins.RenderFx("BloodSpatch", 1);
        Assert.True(fx.activeSelf);
        Host.Run("wait 2");
        // After 2 seconds the object is inactive, and the next RenderFx call for the same name
        // must hand back that same instance.
        Assert.False(fx.activeSelf);
        Assert.Same(fx, Fx.Ins.RenderFx("BloodSpatch", 1));
    }

    [Fact]
    public void MissingAssetIsReportedAndItsGroupStillUnloads()
    {
        Host.Start(TempPrefs.New());
        // A missing path yields null and a logged message, and unloading the "InGame" group
        // afterwards must still run.
        Assert.Null(AutoGenManagers<ResMan>.Ins.LoadOrGet("Fx/NoSuchFx", "InGame"));
        Assert.Contains("Can not get res at path : Fx/NoSuchFx", Host.TakeLog());
        AutoGenManagers<ResMan>.Ins.UnLoad("InGame");
    }

    [Fact]
    public void SecondInitPoolAddsToTheSamePool()
    {
        Host.Start(TempPrefs.New());
        Object res = Resources.Load("Fx/BloodSpatch");
        Pool.initPool(res, 1);
        Pool.initPool(res, 2);
        // The pool is keyed by the loaded asset, so initializing it with 1 and then with 2 gives 3
        // objects under one key.
        Assert.Equal(3, Pool.Ins.dicPool[res].Count);
    }

    [Fact]
    public void SaveCounterSurvivesJsonEncrypted()
    {
        ACValue2 counter = ACValue2.Create(4242);
        string json = JsonConvert.SerializeObject(counter);
        // The number must not appear as plain text in the JSON, yet deserializing must give 4242
        // back.
        Assert.DoesNotContain("4242", json);
        Assert.Equal(4242, JsonConvert.DeserializeObject<ACValue2>(json).Get<int>());
    }

    [Fact]
    public void IntCounterReadTwiceAddsToAFloatOne()
    {
        EngineLoop.Frame();
        ACValue three = ACValue.Create(3);
        // The int counter is read twice before the sum, and 3 plus 1.5 must still give 4.5 as a
        // float.
        three.GetSecureValue<int>();
        three.GetSecureValue<int>();
        Assert.Equal(4.5f, (three + ACValue.Create(1.5f)).GetSecureValue<float>());
    }

    [Fact]
    public void VectorsInAListReadBackEachInTurn()
    {
        var v3 = new System.Collections.Generic.List<Vector3> { new Vector3(1, 2, 3), new Vector3(4, 5, 6) };
        var v2 = new System.Collections.Generic.List<Vector2> { new Vector2(1, 2), new Vector2(3, 4) };
        // Each list makes a round trip through its own converter, and every element must come back
        // equal and in the same order.
        Assert.Equal(v3, JsonConvert.DeserializeObject<System.Collections.Generic.List<Vector3>>(JsonConvert.SerializeObject(v3, new Vector3Converter()), new Vector3Converter()));
        Assert.Equal(v2, JsonConvert.DeserializeObject<System.Collections.Generic.List<Vector2>>(JsonConvert.SerializeObject(v2, new Vector2Converter()), new Vector2Converter()));
    }
}
