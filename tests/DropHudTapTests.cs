/*
 * Exercises three UI-facing gameplay parts through frame stepping. DropItemMgr scatters pooled
 * items that wait and then fly to a target. HudManager shows words that rise, fade and return to a
 * pool. TapListener turns a click on a floor collider into a world point on BFTapQueue. The
 * helpers build a HUD canvas and a drop manager over it. Until steps 1/30 s frames until a
 * condition holds or 300 frames (10 s) have passed, so a stuck state fails an assert instead of
 * hanging.
 */
using System;
using System.Linq;
using gameplay;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Drop items, HUD floating words, tap input. DropItemMgr/HudManager pools are static.
public class DropHudTapTests
{
    static void Until(Func<bool> done) { for (int i = 0; i < 300 && !done(); i++) Host.Frame(1 / 30f); }

    // A HUD on an overlay canvas centred on the 1280x720 screen, a main camera at the origin.
    static HudManager Hud(out RectTransform canvas)
    {
        Host.Reset();
        var word = Host.Prefab("Word");
        word.AddComponent<RectTransform>();
        word.AddComponent<Text>();
        canvas = new GameObject("Canvas").AddComponent<RectTransform>();
        // Local positions of words on this canvas read as pixel offsets from the screen centre.
        canvas.position = new Vector3(640, 360, 0);
        var hud = new GameObject("Hud").AddComponent<HudManager>();
        hud.floatingWordPrefab = word;
        hud.hudCanvas = canvas;
        hud.mainCamera = new GameObject("Cam").AddComponent<Camera>();
        // A zero-time frame lets the new components start up before use, without moving any timer
        // forward.
        Host.Frame(0);
        return hud;
    }

    static DropItemMgr Drops(HudManager hud, RectTransform canvas)
    {
        var gold = Host.Prefab("Gold");
        gold.AddComponent<RectTransform>();
        gold.AddComponent<DropItem>();
        // The manager loads items by name under Prefabs/DropItems, so Gold resolves here, while
        // Silver in the next test has no prefab.
        Resources.Register("Prefabs/DropItems/Gold", gold);
        var mgr = new GameObject("Drops").AddComponent<DropItemMgr>();
        mgr.root = canvas;
        mgr.hudManager = hud;
        Host.Frame(0);
        return mgr;
    }

    static Text[] Words(RectTransform canvas, string s) { return canvas.GetComponentsInChildren<Text>().Where(t => t.text == s).ToArray(); }

    [Fact]
    public void DropItem_ScattersStaysFliesAlongCurveThenCallsBackOnceAndPools()
    {
        var hud = Hud(out var canvas);
        var mgr = Drops(hud, canvas);
        int ends = 0;
        var target = new Vector2(600, 400);
        // The asserts expect drop positions within 80..120 by 40..60. That means the Rect's x and
        // y (100, 50) act as its centre, with the 40x20 size spread around it.
        mgr.dropItem("Gold", 3, Vector2.zero, new Rect(100, 50, 40, 20), 0.5f, 0.2f, target, 0.5f, "+1", Color.yellow, 30, () => ends++);
        var items = canvas.GetComponentsInChildren<DropItem>();
        Assert.Equal(3, items.Length);
        Assert.All(items, d => Assert.Equal(Vector2.zero, ((RectTransform)d.transform).anchoredPosition));

        // Until waits for all three items to settle in Stay; the extra 0.5 s checks that they stay
        // at dropPos with no word shown yet.
        Until(() => items.All(d => d.state == DropItemState.Stay));
        Host.Run(0.5f);
        foreach (var d in items)
        {
            Assert.Equal(DropItemState.Stay, d.state);
            Assert.InRange(d.dropPos.x, 80f, 120f);
            Assert.InRange(d.dropPos.y, 40f, 60f);
            Assert.Equal(d.dropPos, ((RectTransform)d.transform).anchoredPosition);
        }
        Assert.Empty(Words(canvas, "+1"));

        var first = items[0];
        Until(() => first.state == DropItemState.Fly);
        Host.Frame(0.1f);
        // k is the fraction of the flight done. The expected point is (1-k)·dropPos +
        // (1-k)k·flyAdjustPos + k·target, so at k = 0.5 it is 0.5·dropPos + 0.25·flyAdjustPos +
        // 0.5·target.
        float k = first.life / first.flyTime;
        var curve = (1 - k) * first.dropPos + (1 - k) * k * first.flyAdjustPos + k * target;
        Assert.True((curve - ((RectTransform)first.transform).anchoredPosition).magnitude < 1e-3f);

        Until(() => items.All(d => d.state != DropItemState.Stay));
        // Each item that leaves Stay shows one "+1" at font size 30, placed at that item's dropPos
        // x.
        var words = Words(canvas, "+1");
        Assert.Equal(3, words.Length);
        Assert.All(words, w => Assert.Equal(30, w.fontSize));
        Assert.Equal(items.Select(d => d.dropPos.x).OrderBy(x => x), words.Select(w => w.transform.localPosition.x).OrderBy(x => x));

        // The end callback runs once for the whole drop, not once per item. The items go back,
        // inactive, to a pool outside the canvas.
        Until(() => ends > 0);
        Host.Run(0.5f);
        Assert.Equal(1, ends);
        Assert.All(items, d => { Assert.False(d.gameObject.activeSelf); Assert.NotEqual(canvas, d.transform.parent); });
    }

    [Fact]
    public void DropItem_NothingForNoCountOrNoPool_DestroyAllPools()
    {
        var hud = Hud(out var canvas);
        var mgr = Drops(hud, canvas);
        int ends = 0;
        // A count of 0 and a name with no prefab both create nothing and never call back, even
        // after 3 s.
        mgr.dropItem("Gold", 0, Vector2.zero, new Rect(0, 0, 10, 10), 0.1f, 0.1f, Vector2.one, 0.1f, null, Color.white, 20, () => ends++);
        mgr.dropItem("Silver", 2, Vector2.zero, new Rect(0, 0, 10, 10), 0.1f, 0.1f, Vector2.one, 0.1f, null, Color.white, 20, () => ends++);
        Assert.Empty(canvas.GetComponentsInChildren<DropItem>());
        Host.Run(3);
        Assert.Equal(0, ends);

        mgr.dropItem("Gold", 2, Vector2.zero, new Rect(0, 0, 10, 10), 0.1f, 0.1f, Vector2.one, 0.1f, null, Color.white, 20, null);
        var items = canvas.GetComponentsInChildren<DropItem>();
        // destroyAllDropItem deactivates items that are still in flight and takes them off the
        // canvas.
        mgr.destroyAllDropItem();
        Assert.Empty(canvas.GetComponentsInChildren<DropItem>());
        Assert.All(items, d => Assert.False(d.gameObject.activeSelf));
    }

    [Fact]
    public void FloatingWord_RisesFadesAndPools_DodgeShowsGameText()
    {
        var hud = Hud(out var canvas);
        hud.showFloatingWordHud("hit", new Vector2(10, 20), Color.red, 40);
        var word = Words(canvas, "hit").Single();
        var rt = (RectTransform)word.transform;
        // Opaque for the first 0.35 s, then fading to 0 over the rest of its time.
        for (int i = 0; i < 3; i++) Host.Frame(0.1f);
        // The word rises 100 units a second from y 20: it is at 50 after 0.3 s and at 100 after
        // 0.8 s.
        Assert.Equal(50f, rt.anchoredPosition.y, 3);
        Assert.Equal(1f, word.color.a);
        for (int i = 0; i < 5; i++) Host.Frame(0.1f);
        Assert.Equal(100f, rt.anchoredPosition.y, 3);
        // At 0.8 s the alpha is 1 - 0.45/0.65 = 0.2/0.65, which fits a 1 s life. The next 0.25 s
        // frame carries the word past that end.
        Assert.Equal(0.2f / 0.65f, word.color.a, 3);
        Host.Frame(0.25f);
        Assert.False(word.gameObject.activeSelf);
        Assert.NotEqual(canvas, word.transform.parent);

        // A world point 1 up and 1 right at depth 10: tan(30deg) * 10 = 5.774 units to the top edge.
        hud.showDodgeHud(new Vector3(1, 1, 10), Color.white);
        var dodge = Words(canvas, "Dodge").Single();
        // Half the 720-pixel height spans 5.7735 units at that depth, so one unit is 360/5.7735 ≈
        // 62.35 pixels on each axis.
        Assert.Equal(360f / 5.7735f, dodge.transform.localPosition.x, 2);
        Assert.Equal(360f / 5.7735f, dodge.transform.localPosition.y, 2);
        // An unknown key comes back unchanged.
        Assert.Equal("no such key", utility.GameTextManager.getInstance().get("no such key"));
    }

    [Fact]
    public void Tap_LeftClickOnTapListenerFloorQueuesHitPoint_OtherColliderOrTouchOverUiDoNot()
    {
        // Drains the singleton queue so the counts below see only this test's taps.
        Host.Reset();
        while (BFTapQueue.getInstance().Count > 0) BFTapQueue.getInstance().Dequeue();
        var cam = new GameObject("Cam") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 10, -10);
        // The camera at (0, 10, -10) looks at the origin, so the ray through the screen centre
        // (640, 360) meets the floor at the origin, which the dequeued point checks.
        cam.transform.LookAt(Vector3.zero);
        // Only a collider on the Floor layer named TapListener yields a tap; once it is renamed
        // Ground, the click queues nothing.
        var floor = new GameObject("TapListener") { layer = LayerMask.NameToLayer("Floor") };
        floor.AddComponent<BoxCollider>().size = new Vector3(20, 0, 20);
        floor.AddComponent<TapListener>();
        var ui = new GameObject("EventSystem").AddComponent<EventSystem>();

        Input.SetMouse(new Vector3(640, 360), true);
        Host.Frame(0.1f);
        Host.Frame(0.1f);
        Assert.Equal(1, BFTapQueue.getInstance().Count);
        Assert.True(BFTapQueue.getInstance().Dequeue().magnitude < 1e-3f);

        floor.name = "Ground";
        Input.SetMouse(new Vector3(640, 360), true);
        Host.Frame(0.1f);
        floor.name = "TapListener";
        ui.pointerOverUI = true;
        // A touch made while the EventSystem reports the pointer over UI is ignored, even on the
        // right collider.
        Input.AddTouch(0);
        Input.SetMouse(new Vector3(640, 360), true);
        Host.Frame(0.1f);
        Assert.Equal(0, BFTapQueue.getInstance().Count);
    }
}
