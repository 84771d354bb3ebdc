using uiext.tableview;
using UnityEngine;
using Xunit;
namespace Tests {
public class TmpTVCloneTests {
    [Fact] public void Clone() {
        Host.Reset();
        var p = Host.Prefab("P");
        var child = new GameObject("H"); child.transform.SetParent(p.transform, false);
        var tv = p.AddComponent<TableView>();
        var h = child.AddComponent<TableViewAdornment>();
        tv.registeredAdornments["head"] = h;
        var c = Object.Instantiate(tv);
        TableViewAdornment got;
        Assert.True(c.registeredAdornments.TryGetValue("head", out got));
        Assert.NotSame(h, got);
        Assert.Same(c.transform.Find("H").GetComponent<TableViewAdornment>(), got);
        Assert.NotSame(tv.registeredAdornments, c.registeredAdornments);
        Assert.False(c.registeredAdornments.TryGetValue("x", out got));
    }
}}
