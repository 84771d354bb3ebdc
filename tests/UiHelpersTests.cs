/*
 * Tests UI extension methods: graying buttons and images, sprite loading from Resources, atlases
 * and URLs behind a placeholder, hex colour round trips, localised text formatting and scroll
 * listeners. Each test resets Host, builds bare GameObjects, calls one extension, and checks the
 * component state or Host.log. It runs frames where the work finishes later.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Threading;
using uiext;
using unityext;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Xunit;

public class UiHelpersTests
{
    static T Child<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        // Passing false keeps the child's local layout rather than its world position.
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    [Fact]
    public void GrayAddsItsComponentOnceAndFlipsBack()
    {
        Host.Reset();
        var button = new GameObject("Button").AddComponent<Button>();
        var back = Child<Image>(button.gameObject, "Back");
        var label = Child<Text>(button.gameObject, "Label");
        label.color = Color.red;
        Assert.False(button.gray());
        button.setGray(true);
        Assert.True(button.gray());
        // Graying a button adds one UIGray for its whole hierarchy, not one per child graphic.
        Assert.Single(button.GetComponentsInChildren<UIGray>());
        var grayMat = back.material;
        Assert.Equal("UI/Gray", grayMat.shader.name);
        // 0.299 is the luma weight of pure red, so the red label becomes its gray value with alpha
        // kept.
        Assert.Equal(new Color(0.299f, 0.299f, 0.299f, 1f), label.color);
        button.setGray(false);
        // Ungraying removes the gray material and restores the label's own colour.
        Assert.Null(back.material);
        Assert.Equal(Color.red, label.color);

        // The gray material went back to the pool; the image's own material comes back.
        var icon = new GameObject("Icon").AddComponent<Image>();
        var own = icon.material = new Material(Shader.Find("UI/Default"));
        Assert.False(icon.gray());
        icon.setGray(true);
        // The same material object returns from the pool rather than a new one.
        Assert.Same(grayMat, icon.material);
        icon.setGray(false);
        Assert.Same(own, icon.material);
        // A bare image gets UIImageGray instead of UIGray, and only once across the two calls.
        Assert.Single(icon.GetComponentsInChildren<UIImageGray>());
    }

    [Fact]
    public void ClearSpriteAndAtlasSpriteAfterPlaceholder()
    {
        Host.Reset();
        var image = new GameObject("Icon").AddComponent<Image>();
        var single = new Sprite { name = "SingleColor" };
        Resources.Register("Textures/SingleColor", single);
        // clearSprite loads the sprite registered under Textures/SingleColor.
        image.clearSprite();
        Assert.Same(single, image.sprite);

        var placeholder = new Sprite { name = "wait" };
        var coin = new Sprite { name = "coin" };
        Resources.Register("Atlases/Icons", new SpriteAtlas(new Sprite { name = "gem" }, coin));
        // The placeholder shows at once and the atlas sprite replaces it after a frame.
        image.setSpriteAsync(placeholder, "coin", "Atlases/Icons");
        Assert.Same(placeholder, image.sprite);
        Host.Frame(1 / 30f);
        Assert.Same(coin, image.sprite);

        // A name missing from the atlas leaves the placeholder and logs a warning.
        image.setSpriteAsync(placeholder, "none", "Atlases/Icons");
        Host.Frame(1 / 30f);
        Assert.Same(placeholder, image.sprite);
        Assert.Contains("[Warning] [UIImageAsync] : No sprite none in atlas Atlases/Icons", Host.log);
    }

    [Fact]
    public void UrlSpriteShowsDownloadedImageAndOverridesPendingLoad()
    {
        Host.Reset();
        // A 3x2 PNG, sent once the test opens the gate.
        var png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAIAAAASFvFNAAAAEElEQVR42mP4z8AAQQxwFgBB0gX7b/EWxwAAAABJRU5ErkJggg==");
        // Holding the response lets the test see the image while the download is still pending.
        var gate = new ManualResetEventSlim();
        var url = "http://127.0.0.1:" + Tests.Game.FreePort() + "/";
        using var listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        new Thread(() => {
            try {
                var ctx = listener.GetContext();
                gate.Wait();
                ctx.Response.OutputStream.Write(png);
                ctx.Response.Close();
            } catch (Exception) { }
        }) { IsBackground = true }.Start();

        var image = new GameObject("Avatar").AddComponent<Image>();
        var placeholder = new Sprite { name = "wait" };
        Resources.Register("Atlases/Faces", new SpriteAtlas(new Sprite { name = "old" }));
        // An atlas load is started and then superseded by the URL load.
        image.setSpriteAsync(placeholder, "old", "Atlases/Faces");
        image.setSpriteAsyncFromURL(placeholder, url + "face.png");
        Host.Frame(1 / 30f);
        // After a frame the atlas sprite "old" has not appeared, so the pending atlas load was
        // dropped in favour of the URL.
        Assert.Same(placeholder, image.sprite);
        gate.Set();
        // Frames run every 5 ms for up to 5 seconds until the download replaces the placeholder.
        for (var clock = Stopwatch.StartNew(); image.sprite == placeholder && clock.ElapsedMilliseconds < 5000; Thread.Sleep(5)) {
            Host.Frame(1 / 30f);
        }
        Assert.Equal((3, 2), (image.sprite.texture.width, image.sprite.texture.height));
        // The sprite covers the whole downloaded texture.
        Assert.Equal(new Rect(0, 0, 3, 2).size, image.sprite.rect.size);
    }

    [Fact]
    public void ColourHexRoundTrips()
    {
        // Six digits get alpha FF, and toHEX always writes all eight.
        Assert.Equal("#FF8000FF", ColorExts.ColorFromHEX("#FF8000").toHEX());
        Assert.Equal("#11223344", ColorExts.ColorFromHEX("#11223344").toHEX());
    }

    [Fact]
    public void SetltFormatsArgumentsAndLooksUpMarkedOnes()
    {
        Host.Reset();
        var text = new GameObject("Label").AddComponent<Text>();
        // The :l mark makes the argument go through lookup, while 5 is formatted as is. With no
        // arguments, the string itself is looked up.
        text.setlt("{0} x {1:l}", 5, "闪避");
        Assert.Equal("5 x Dodge", text.text);
        text.setlt("抵挡");
        Assert.Equal("Block", text.text);
    }

    [Fact]
    public void ScrollListenerHearsScroll()
    {
        Host.Reset();
        var scroll = new GameObject("List").AddComponent<ScrollRect>();
        var heard = Vector2.zero;
        scroll.addScrollListener(p => heard = p);
        // Invoking onValueChanged directly hands the listener the same normalized position.
        scroll.onValueChanged.Invoke(new Vector2(0f, 0.25f));
        Assert.Equal(new Vector2(0f, 0.25f), heard);
    }
}
