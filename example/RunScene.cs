using UnityEngine;
using static SceneKit;

/// <summary>
/// Scene 2: the run down the creek.
/// </summary>
public static class RunScene
{
    public static void Build()
    {
    }
}
