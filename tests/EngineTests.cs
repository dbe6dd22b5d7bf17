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

        // A real object made later under the name wins over the blank one.
        GameObject blankBar = GameObject.Find("Canvas/Bar(Clone)");
        var bar = (GameObject)Object.Instantiate(Engine.Placeholder(typeof(GameObject), "Bar"), title.transform.parent);
        Assert.NotSame(blankBar, bar);
        Assert.Same(bar, GameObject.Find("Canvas/Bar(Clone)"));

        title.SetActive(false);
        Assert.Null(GameObject.Find("Canvas/Title"));
        Assert.Same(title.transform, GameObject.Find("Canvas").transform.Find("Title"));

        Object.Destroy(title);
        GameHost.Run("wait 0.02");
        Assert.True(title == null);
        Assert.False(title);
    }
}
