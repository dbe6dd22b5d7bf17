using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The stand-in's behaviours that the jobs rest on, where a fault would break them.
public class EngineTests
{
    [Fact]
    public void FindMakesANamedObjectOnceGivesNullForInactivePathsAndDestroyedObjectsAreNull()
    {
        GameHost.Reset(0.02f);
        GameObject title = GameObject.Find("Canvas/Title");
        Assert.NotNull(title);
        Assert.Same(title, GameObject.Find("Canvas/Title"));

        title.SetActive(false);
        Assert.Null(GameObject.Find("Canvas/Title"));
        Assert.Same(title.transform, GameObject.Find("Canvas").transform.Find("Title"));

        Object.Destroy(title);
        GameHost.Run("wait 0.02");
        Assert.True(title == null);
        Assert.False(title);
    }
}
