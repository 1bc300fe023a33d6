// Host: scene "Loading", the empty stop between two scenes (ChangeSceneCrl's fade covers it): a camera only.
using UnityEngine;

public static class LoadingScene
{
    public static void Build()
    {
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
    }
}
