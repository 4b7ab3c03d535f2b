/*
 * Builds each prop component in the live scene on an inactive object and sets its fields. Wake
 * then switches it on, and the shared Host drives it with simulated mouse clicks, held keys and
 * timed runs. The tests check sprites, active states, colliders, audio sources and animation time.
 * Objects built by Make do nothing until Wake activates them and lets 0.1 s pass, so every
 * expected timing includes that 0.1 s. Clicks are aimed through the camera made in the
 * constructor, which is why Prop places props at y = -3 and spreads side-by-side props along x.
 */
using Example;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using VelleNix.LORVAREL.Components;
using Xunit;
using static GameEnum;

// Scene props: each is made in the running menu scene as a level holds it, then clicked or run.
public class PropTests : GameTest
{
    /// <summary>
    /// The camera every click is projected through; each test instance makes its own.
    /// </summary>
    readonly Camera cam;

    public PropTests()
    {
        Start();
        cam = Make("Main Camera", null, 0, 0, typeof(Camera)).GetComponent<Camera>();
        // The MainCamera tag lets Camera.main resolve to this camera, which the ambient sound test
        // uses when it changes orthographicSize. Placing it at z = -10 puts props at z = 0 in
        // front of it.
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        // Make leaves root objects inactive, so the camera only starts working here.
        Wake(cam);
    }

    /// <summary>
    /// Resources.Load runs on each access; tests only check whether a source using the clip plays.
    /// </summary>
    static AudioClip Clip { get { return Resources.Load<AudioClip>("Props/click"); } }

    /// <summary>
    /// The loaded sprite's name is "frame" plus i, which the sprite-name assertions compare
    /// against; for example, Art(1) shows as "frame1".
    /// </summary>
    static Sprite Art(int i) { return Resources.Load<Sprite>("Props/frame" + i); }

    // An object at (x, y) with the given components; a root is left inactive, to wire before it wakes.
    static GameObject Make(string name, Transform parent, float x, float y, params Type[] types)
    {
        var go = new GameObject(name);
        // Children are parented with worldPositionStays false, so x and y are local to the parent.
        // A child stays activeSelf true and shows only when its parent does.
        if (parent == null) go.SetActive(false);
        else go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        // Components added while a root is inactive get no Awake until Wake activates the object,
        // so fields set after Make are in place before the component first runs.
        foreach (Type t in types) go.AddComponent(t);
        return go;
    }

    // A clickable prop at (x, -3): a sprite, a box collider, the given components and T.
    static T Prop<T>(float x, params Type[] more) where T : Component
    {
        // Each prop is named after its component type and sits at y = -3. The sprite, the collider
        // and the extra types are added before T, so they already exist on the object when T is
        // added.
        GameObject go = Make(typeof(T).Name, null, x, -3, typeof(SpriteRenderer), typeof(BoxCollider2D));
        foreach (Type t in more) go.AddComponent(t);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Sets up an Animation-driven prop with its style and click clip. playAutomatically is turned
    /// off so the clip waits for a click rather than starting when Wake activates the object.
    /// </summary>
    static T Played<T>(float x, AnimationStyle style) where T : BaseAni
    {
        var prop = Prop<T>(x, typeof(Animation));
        prop.animationStyle = style;
        prop.clip = Clip;
        prop.GetComponent<Animation>().playAutomatically = false;
        return prop;
    }

    /// <summary>
    /// An Animator-driven ClickPlayAnimator. Extra types, such as PlayTween for the bird style, are
    /// added after the component but before it wakes.
    /// </summary>
    static ClickPlayAnimator Animated(float x, AnimatorStyle style, params Type[] more)
    {
        var prop = Prop<ClickPlayAnimator>(x, typeof(Animator));
        foreach (Type t in more) prop.gameObject.AddComponent(t);
        prop.animatorStyle = style;
        prop.clip = Clip;
        return prop;
    }

    static void Wake(params Component[] parts)
    {
        // Several props can be woken together and share one 0.1 s run, so each test's first
        // assertion already sees the components' first frames.
        foreach (Component c in parts) c.gameObject.SetActive(true);
        Host.Run(0.1f);
    }

    void ClickAt(Vector3 p)
    {
        // Press and release are split by one Step, so the prop sees the button go down and up in
        // separate frames. The point is projected through cam and must lie in front of it.
        Host.MoveMouse(cam.WorldToScreenPoint(p));
        Host.Press();
        Host.Step();
        Host.Release();
    }

    void Click(Component c) { ClickAt(c.transform.position); }

    static AudioSource Sound(Component c) { return c.GetComponent<AudioSource>(); }
    static Animation Anim(Component c) { return c.GetComponent<Animation>(); }
    /// <summary>
    /// Reads layer 0 of the Animator's current state; 0.5 means halfway through one pass of the
    /// clip.
    /// </summary>
    static float Normalized(Component c) { return c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime; }
    /// <summary>
    /// Passes when actual lies within by of expected, inclusive; the default tolerance is 0.1.
    /// </summary>
    static void Near(float expected, float actual, float by = 0.1f) { Assert.InRange(actual, expected - by, expected + by); }

    // Sprites

    [Theory]
    [InlineData(ChangeSprStyle.Door, false, false, false)]
    [InlineData(ChangeSprStyle.Box, true, false, false)]
    [InlineData(ChangeSprStyle.BirdMouth, true, true, true)]
    public void ChangeSpriteSwapsForItsWaitThenComesBack(ChangeSprStyle style, bool childShown, bool colliderOn, bool childKept)
    {
        // Each Theory row gives, per style, whether the child is visible during the swap, whether
        // the collider stays enabled during it, and whether the child is still visible afterwards.
        // Door shows nothing and hides the collider, Box shows the child only during the swap, and
        // BirdMouth keeps both on throughout. Frame1 shows 0.5 s after the click, and frame0 is
        // back by 1.1 s.
        var prop = Prop<ChangeSprite>(0);
        prop.sprite = new[] { Art(0), Art(1) };
        prop.changeSprStyle = style;
        prop.clip = Clip;
        SpriteRenderer shown = prop.GetComponent<SpriteRenderer>();
        var box = prop.GetComponent<BoxCollider2D>();
        shown.sprite = Art(0);
        GameObject child = Make("inside", prop.transform, 0, 0);
        Wake(prop);
        // Whatever the style, the child starts hidden once the prop wakes.
        Assert.False(child.activeSelf);
        Click(prop);
        Host.Run(0.5f);
        Assert.Equal("frame1", shown.sprite.name);
        Assert.Equal(childShown, child.activeSelf);
        Assert.Equal(colliderOn, box.enabled);
        Assert.True(Sound(prop).isPlaying);
        Host.Run(0.6f);
        Assert.Equal("frame0", shown.sprite.name);
        Assert.Equal(childKept, child.activeSelf);
        Assert.True(box.enabled);
    }

    /// <summary>
    /// BirdMouth keeps its collider on during the swap, so the prop can be tapped again. The tap at
    /// 0.3 s restores frame0 at once. The tap at 0.6 s starts a new swap that the first swap's
    /// timer does not cut short, so frame1 still shows at 1.2 s.
    /// </summary>
    [Fact]
    public void ChangeSpriteTappedToEndEarlyThenAgainKeepsTheNewDisplayForItsWholeWait()
    {
        var prop = Prop<ChangeSprite>(0);
        prop.sprite = new[] { Art(0), Art(1) };
        prop.changeSprStyle = ChangeSprStyle.BirdMouth;
        SpriteRenderer shown = prop.GetComponent<SpriteRenderer>();
        Make("inside", prop.transform, 0, 0);
        Wake(prop);
        Click(prop);
        Host.Run(0.3f);
        Click(prop);
        Assert.Equal("frame0", shown.sprite.name);
        Host.Run(0.3f);
        Click(prop);
        Host.Run(0.6f);
        Assert.Equal("frame1", shown.sprite.name);
    }

    [Fact]
    public void ChangeSpriteOneByOneAdvancesAndStaysOnTheLast()
    {
        // Each click steps to the next sprite. With frame1 and frame2, three clicks show frame1,
        // frame2, frame2, staying on the last.
        var prop = Prop<ChangeSpriteOneByOne>(0);
        prop.sprites = new[] { Art(1), Art(2) };
        prop.clip = Clip;
        Wake(prop);
        var shown = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            Click(prop);
            shown.Add(prop.GetComponent<SpriteRenderer>().sprite.name);
        }
        Assert.Equal(new[] { "frame1", "frame2", "frame2" }, shown);
        Assert.True(Sound(prop).isPlaying);
    }

    [Fact]
    public void ClickDisplaySpriteShowsItsChildrenForItsWait()
    {
        // Both children are hidden before Wake. A click shows them and turns the collider off;
        // about a second later they hide again and the collider returns.
        var prop = Prop<ClickDisplaySprite>(0);
        GameObject a = Make("a", prop.transform, 0, 0), b = Make("b", prop.transform, 0, 0);
        a.SetActive(false);
        b.SetActive(false);
        Wake(prop);
        Click(prop);
        Host.Run(0.1f);
        Assert.True(a.activeSelf && b.activeSelf);
        Assert.False(prop.GetComponent<BoxCollider2D>().enabled);
        Host.Run(1);
        Assert.False(a.activeSelf || b.activeSelf);
        Assert.True(prop.GetComponent<BoxCollider2D>().enabled);

        // With one child the collider stays on: a tap hides it early, and a new display keeps its whole wait.
        b.transform.SetParent(null);
        // Only a is left as a child, and the tap sequence at 0, 0.3 and 0.6 s follows the same
        // timing as the BirdMouth early-end test.
        Click(prop);
        Host.Run(0.3f);
        Click(prop);
        Assert.False(a.activeSelf);
        Host.Run(0.3f);
        Click(prop);
        Host.Run(0.6f);
        Assert.True(a.activeSelf);
    }

    [Fact]
    public void SwitchPicShowsTheSecondPictureForItsWait()
    {
        // The second SpriteRenderer is a child; only one of the two is expected enabled at a time,
        // switching on a click and switching back after about a second.
        var prop = Prop<SwitchPic>(0);
        SpriteRenderer first = prop.GetComponent<SpriteRenderer>();
        SpriteRenderer second = Make("second", prop.transform, 0, 0, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        Wake(prop);
        Assert.True(first.enabled && !second.enabled);
        Click(prop);
        Assert.True(!first.enabled && second.enabled);
        Host.Run(1);
        Assert.True(first.enabled && !second.enabled);
    }

    [Fact]
    public void ReducePicTakesPicturesAwayDownToNum()
    {
        // Three child pictures and three clicks leave only pic2 and the collider off, so pictures
        // are taken in child order and the last one stays.
        var prop = Prop<ReducePic>(0);
        for (int i = 0; i < 3; i++) Make("pic" + i, prop.transform, 0, 0, typeof(SpriteRenderer));
        Wake(prop);
        for (int i = 0; i < 3; i++) Click(prop);
        Assert.Equal(1, prop.transform.childCount);
        Assert.Equal("pic2", prop.transform.GetChild(0).name);
        Assert.False(prop.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void BgTextureMoveWrapsTheStrip()
    {
        // Both ground pieces are assigned through the public fields, with right starting 13.2
        // units to the right of left.
        var strip = Make("Background", null, 0, 0, typeof(BgTextureMove)).GetComponent<BgTextureMove>();
        Transform left = strip.m_GroundLeft = Make("left", strip.transform, 0, 0).transform;
        Transform right = strip.m_GroundRight = Make("right", strip.transform, 13.2f, 0).transform;
        Wake(strip);
        // Counting Wake's 0.1 s, this is 1 s of motion, and left sits near -2, about 2 units per
        // second leftward. After 6 s more, left would reach -14, but 12.4 is expected: -14 + 26.4,
        // two strip widths. Right moves 13.2 - 14 = -0.8 without wrapping.
        Host.Run(0.9f);
        Near(-2, left.localPosition.x);
        Host.Run(6);
        Near(12.4f, left.localPosition.x);
        Near(-0.8f, right.localPosition.x);
    }

    [Fact]
    public void ScrollMaterialScrollsFromTheAuthoredOffset()
    {
        // Only scrollSpeed_X is set; the Y rate of 0.5 in the assertion is whatever the component
        // already holds.
        var scroll = Make("Water", null, 0, 0, typeof(SpriteRenderer), typeof(Framework.ScrollMaterialUV_ForArtist)).GetComponent<Framework.ScrollMaterialUV_ForArtist>();
        scroll.scrollSpeed_X = 0.25f;
        Material material = scroll.GetComponent<Renderer>().material;
        // Renderer.material returns this renderer's own material instance, so the authored offset
        // only affects this object.
        material.mainTextureOffset = new Vector2(0.1f, 0);
        Wake(scroll);
        Host.Run(2.5f);
        // Both sides use Time.time, so the check holds at any clock value. X keeps the authored
        // 0.1 on top of the wrapped scroll; y has no authored offset.
        Assert.Equal(Time.time * 0.25f % 1 + 0.1f, material.mainTextureOffset.x, 4);
        Assert.Equal(Time.time * 0.5f % 1, material.mainTextureOffset.y, 4);
    }

    static UnityEvent Note(List<string> log, string what)
    {
        // Each event only appends its label, so log records the order in which the player fires
        // them.
        var e = new UnityEvent();
        e.AddListener(() => log.Add(what));
        return e;
    }

    // Three frames 0.1 s apart and an event 0.15 s into each loop.
    static FramePlayData Frames(List<string> log, int loops)
    {
        // With 0.1 s frames a pass lasts 0.3 s, and the event at 0.15 s falls during frame1.
        return new FramePlayData
        {
            frames = new[] { Art(0), Art(1), Art(2) }, interval = 0.1f, loopCount = loops, onStart = Note(log, "start"), onComplete = Note(log, "done"),
            eventDatas = new[] { new FramePlayData.EventData { time = 0.15f, eventHandle = Note(log, "event") } }
        };
    }

    [Fact]
    public void ImageFramePlayerStepsItsFramesThenHides()
    {
        var log = new List<string>();
        var player = Make("Frames", null, 0, 0, typeof(RectTransform), typeof(Image), typeof(ImageFramePlayer)).GetComponent<ImageFramePlayer>();
        player.icon = player.GetComponent<Image>();
        // loopCount 0 plays a single pass: start, one event, then done.
        FramePlayData data = Frames(log, 0);
        data.hideWhenFinished = true;
        // data is set by name through Scenes.Set, not by field assignment.
        Scenes.Set(player, "data", data);
        Wake(player);
        // At 0.2 s after activation the icon shows frame1, and start and the 0.15 s event have
        // fired.
        Host.Run(0.1f);
        Assert.Equal("frame1", player.icon.sprite.name);
        Assert.Equal(new[] { "start", "event" }, log);
        // By 0.4 s the pass is over: done has fired, the icon is back on frame0, and
        // hideWhenFinished has deactivated the object.
        Host.Run(0.2f);
        Assert.Equal("frame0", player.icon.sprite.name);
        Assert.Equal(new[] { "start", "event", "done" }, log);
        Assert.False(player.gameObject.activeSelf);
    }

    [Fact]
    public void SpriteFramePlayerLoopsWithItsEventsThenGoes()
    {
        var log = new List<string>();
        var player = Make("Frames", null, 0, 0, typeof(SpriteRenderer), typeof(SpriteFramePlayer)).GetComponent<SpriteFramePlayer>();
        player.icon = player.GetComponent<SpriteRenderer>();
        // loopCount 1 gives two passes, so the event fires at 0.15 s and 0.45 s. At 0.55 s the
        // second pass is on frame1.
        FramePlayData data = Frames(log, 1);
        data.destroyWhenFinished = true;
        Scenes.Set(player, "data", data);
        Wake(player);
        Host.Run(0.45f);
        Assert.Equal("frame1", player.icon.sprite.name);
        Assert.Equal(new[] { "start", "event", "event" }, log);
        Host.Run(0.3f);
        Assert.Equal(new[] { "start", "event", "event", "done" }, log);
        // Unity's overloaded == reports a destroyed component as null; that is how
        // destroyWhenFinished is checked.
        Assert.True(player == null);
    }

    // Animation

    [Fact]
    public void ClickPlayAnimatorStartsPausesAndPlaysOnceThenResetsOrGoes()
    {
        // The three props sit at x = -4, 0 and 4, so each click hits only its own collider.
        ClickPlayAnimator pause = Animated(-4, AnimatorStyle.canPause), reset = Animated(0, AnimatorStyle.playOnceThenReset);
        ClickPlayAnimator gone = Animated(4, AnimatorStyle.playOnceThenDestroy);
        Wake(pause, reset, gone);
        Assert.Equal(0, Normalized(pause));
        Click(pause);
        Host.Run(0.5f);
        // Half a second after the click the state is about halfway through, so the clip runs for
        // about a second.
        Near(0.5f, Normalized(pause), 0.05f);
        Assert.True(Sound(pause).isPlaying);
        // A second click on canPause freezes the current time, and the prop's AudioSource is
        // expected to be removed.
        Click(pause);
        float paused = Normalized(pause);
        Assert.Null(Sound(pause));
        Click(reset);
        Click(gone);
        // After 1.1 s the paused time is unchanged. The reset prop is back at 0 with Animator
        // speed 0, and the playOnceThenDestroy prop has been destroyed.
        Host.Run(1.1f);
        Assert.Equal(paused, Normalized(pause));
        Assert.Equal(0, Normalized(reset));
        Assert.Equal(0, reset.GetComponent<Animator>().speed);
        Assert.True(gone == null);
    }

    [Fact]
    public void ClickDisPlayToAnimatorShowsTheAnimationForItsWait()
    {
        // waitTime 0.5 sets how long aniTarget stays shown. The still child is listed in
        // needHideObjs, so it hides while the animation shows.
        var prop = Prop<ClickDisPlayToAnimator>(0);
        prop.clip = Clip;
        prop.waitTime = 0.5f;
        GameObject anim = prop.aniTarget = Make("anim", prop.transform, 0, 0, typeof(Animator));
        GameObject still = Make("still", prop.transform, 0, 0, typeof(SpriteRenderer));
        prop.needHideObjs = new[] { still };
        Wake(prop);
        Assert.False(anim.activeSelf);
        Click(prop);
        Assert.True(anim.activeSelf && !still.activeSelf);
        Assert.True(Sound(prop).isPlaying);
        // 0.6 s exceeds the 0.5 s wait, so the display has ended, still is back, and the
        // AudioSource is gone.
        Host.Run(0.6f);
        Assert.True(!anim.activeSelf && still.activeSelf);
        Assert.Null(Sound(prop));

        // A tap ends the display early; a new one keeps its whole wait.
        Click(prop);
        // The tap at 0.2 s ends the display. The tap at 0.3 s starts a new one that is still shown
        // at 0.6 s, past the first display's end at 0.5 s.
        Host.Run(0.2f);
        Click(prop);
        Assert.False(anim.activeSelf);
        Host.Run(0.1f);
        Click(prop);
        Host.Run(0.3f);
        Assert.True(anim.activeSelf && !still.activeSelf);
    }

    [Fact]
    public void ClickPlayAnimationPlaysOnceOrPauses()
    {
        // clickPlayOnce stops after one pass. canPause keeps playing until clicked again; that
        // click stops it and removes its AudioSource.
        ClickPlayAnimation once = Played<ClickPlayAnimation>(-3, AnimationStyle.clickPlayOnce), pause = Played<ClickPlayAnimation>(3, AnimationStyle.canPause);
        Wake(once, pause);
        Click(once);
        Click(pause);
        Assert.True(Anim(once).isPlaying && Anim(pause).isPlaying);
        Host.Run(1.1f);
        Assert.False(Anim(once).isPlaying);
        Assert.True(Anim(pause).isPlaying);
        Click(pause);
        Assert.False(Anim(pause).isPlaying);
        Assert.Null(Sound(pause));
    }

    [Fact]
    public void ClickPlayEffectSpawnsAtTheHitPointUntilItsAnimationEnds()
    {
        // A 20 by 10 collider on the background catches the click at (2, 1). The spark clone is
        // expected at that point within 0.01 and gone after about a second.
        var bg = Make("Background", null, 0, 0, typeof(BoxCollider2D), typeof(ClickPlayEffect));
        bg.GetComponent<BoxCollider2D>().size = new Vector2(20, 10);
        bg.GetComponent<ClickPlayEffect>().effect = new[] { Resources.Load<GameObject>("prefab/Effect/spark") };
        Wake(bg.transform);
        ClickAt(new Vector3(2, 1, 0));
        GameObject spark = Find("spark(Clone)");
        Near(2, spark.transform.position.x, 0.01f);
        Near(1, spark.transform.position.y, 0.01f);
        Host.Run(1.1f);
        Assert.Null(Find("spark(Clone)"));
    }

    [Fact]
    public void DelayPlayAnimatorStartsEachAnimatorAfterItsDelay()
    {
        // Each target pairs with the delay at the same index. At 0.6 s after Wake only a's
        // Animator is enabled. By 1.1 s b's is enabled too, and a's state is about 0.7 through.
        var delay = Make("Delay", null, 0, 0, typeof(DelayPlayAnimator)).GetComponent<DelayPlayAnimator>();
        Animator a = Make("a", delay.transform, 0, 0, typeof(Animator)).GetComponent<Animator>();
        Animator b = Make("b", delay.transform, 0, 0, typeof(Animator)).GetComponent<Animator>();
        delay.target = new[] { a.gameObject, b.gameObject };
        delay.delayTime = new[] { 0.3f, 0.5f };
        Wake(delay);
        Assert.False(a.enabled || b.enabled);
        Host.Run(0.5f);
        Assert.True(a.enabled && !b.enabled);
        Host.Run(0.5f);
        Assert.True(b.enabled);
        Near(0.7f, Normalized(a));
    }

    [Fact]
    public void PlayAniOneByOnePlaysChildrenInTurnButNotOneStillPlaying()
    {
        // show marks which children are shown at start: a plays at once, while b starts hidden
        // with playAutomatically off.
        var prop = Prop<PlayAniOneByOne>(0);
        GameObject a = Make("a", prop.transform, 0, 0, typeof(Animation)), b = Make("b", prop.transform, 0, 0, typeof(Animation));
        Anim(b.transform).playAutomatically = false;
        prop.child = new[] { a, b };
        prop.show = new[] { true, false };
        Wake(prop);
        Assert.True(Anim(a.transform).isPlaying);
        Assert.False(b.activeSelf);
        // After this click and the next one, a is still playing and b still hidden; only the third
        // click shows b and starts it.
        Click(prop);
        Host.Run(1);
        Click(prop);
        Assert.True(Anim(a.transform).isPlaying);
        Assert.False(b.activeSelf);
        Click(prop);
        Assert.True(b.activeSelf && Anim(b.transform).isPlaying);
    }

    [Fact]
    public void PlayAnimatorOneByOneShowsChildrenAsEachAnimatorEnds()
    {
        // Both Animator children start hidden. After a click a shows, and b follows by 1.2 s.
        var prop = Prop<PlayAnimatorOneByOne>(0);
        GameObject a = Make("a", prop.transform, 0, 0, typeof(Animator)), b = Make("b", prop.transform, 0, 0, typeof(Animator));
        Wake(prop);
        Assert.False(a.activeSelf || b.activeSelf);
        Click(prop);
        Host.Run(0.5f);
        Assert.True(a.activeSelf && !b.activeSelf);
        Host.Run(0.7f);
        Assert.True(b.activeSelf);
    }

    [Fact]
    public void PlayMoreAnimationPingPongsAllTargetsAndPauses()
    {
        // One canPause click starts both targets in PingPong wrap, so they are still playing at 2
        // s; a second click stops both.
        var prop = Played<PlayMoreAnimation>(0, AnimationStyle.canPause);
        Animation a = Make("a", prop.transform, 0, 0, typeof(Animation)).GetComponent<Animation>();
        Animation b = Make("b", prop.transform, 0, 0, typeof(Animation)).GetComponent<Animation>();
        a.playAutomatically = b.playAutomatically = false;
        prop.targets = new[] { a.gameObject, b.gameObject };
        Wake(prop);
        Click(prop);
        Host.Run(2);
        Assert.True(a.isPlaying && b.isPlaying);
        Assert.Equal(WrapMode.PingPong, a.wrapMode);
        Click(prop);
        Assert.False(a.isPlaying || b.isPlaying);
    }

    [Fact]
    public void AnimSeekScrubsTheRecordingWithTheArrowKeys()
    {
        var seek = Make("Seek", null, 0, 0, typeof(Animator), typeof(Test_AnimSeek)).GetComponent<Animator>();
        Wake(seek);
        // A recorder stop time between 1 and 1.1 s means the recording is about one second long.
        Assert.InRange(seek.recorderStopTime, 1, 1.1f);
        // Holding the right arrow for 0.5 s moves the time to about 29/70, and after release it
        // reaches 30/70. Holding the left arrow for 0.7 s passes 0 and wraps to 60/70.
        Host.SetKey(KeyCode.RightArrow, true);
        Host.Run(0.5f);
        Near(29 / 70f, Normalized(seek), 0.02f);
        Host.SetKey(KeyCode.RightArrow, false);
        Host.Run(0.5f);
        Near(30 / 70f, Normalized(seek), 0.02f);
        Host.SetKey(KeyCode.LeftArrow, true);
        // Past 0 the time wraps to the end of the one-second recording and goes on from there.
        Host.Run(0.7f);
        Near(1 - 10 / 70f, Normalized(seek), 0.02f);
    }

    // Tweens

    PlayTween Mover(float x, TweenStyle style)
    {
        // Every mover runs a 1 s tween after a 0.5 s delay over a horizontal distance of 2, and
        // starts without a click.
        var mover = Prop<PlayTween>(x);
        mover.tweenStyle = style;
        mover.tweenContinueTime = 1;
        mover.delayPlayingTime = 0.5f;
        mover.horizontalDis = 2;
        mover.startPlayTween = true;
        return mover;
    }

    [Fact]
    public void PlayTweenMovesLinesPingPongsAndYoYos()
    {
        // Movers start at x = -4, 0 and 4. At 1.2 s each has moved +2 (to -2, 2, 6); 0.6 s later
        // each is about 0.67 back (-3.33, 1.33, 5.33). Only pingpong flips its x scale, from 0.5
        // to -0.5, while yoyo keeps 1. The line mover's child is hidden during the first leg and
        // shown after it.
        PlayTween line = Mover(-4, TweenStyle.line), ping = Mover(0, TweenStyle.pingpong), yoyo = Mover(4, TweenStyle.yoyo);
        ping.transform.localScale = new Vector3(0.5f, 1, 1);
        GameObject rider = Make("rider", line.transform, 0, 0);
        Wake(line, ping, yoyo);
        Host.Run(1.1f);
        Near(-2, line.transform.position.x);
        Near(2, ping.transform.position.x);
        Near(6, yoyo.transform.position.x);
        Assert.False(rider.activeSelf);
        Host.Run(0.6f);
        Near(-3.33f, line.transform.position.x);
        Near(1.33f, ping.transform.position.x);
        Near(5.33f, yoyo.transform.position.x);
        Assert.True(rider.activeSelf);
        Assert.Equal(-0.5f, ping.transform.localScale.x);
        Assert.Equal(1, yoyo.transform.localScale.x);
    }

    [Fact]
    public void AClickedBirdFliesOffAndIsDestroyed()
    {
        // The bird style drives the PlayTween added through Animated. A click sends the bird up
        // about 12.5 units by 0.5 s, give or take 1, with Animator speed 1 and sound playing; it
        // is destroyed by 1.1 s.
        ClickPlayAnimator bird = Animated(0, AnimatorStyle.clickPlayBirdTween, typeof(PlayTween));
        bird.GetComponent<PlayTween>().tweenContinueTime = 1;
        Wake(bird);
        Click(bird);
        Host.Run(0.5f);
        Near(12.5f, bird.transform.position.y, 1);
        Assert.Equal(1, bird.GetComponent<Animator>().speed);
        Assert.True(Sound(bird).isPlaying);
        Host.Run(0.6f);
        Assert.True(bird == null);
    }

    [Fact]
    public void FishingNetsMoveOutOneByOne()
    {
        // Nets appear in objs order, one per click. Each is shown and moved to its placed position
        // plus (0.53, 1.2), so net1, placed at (1, 0), ends at (1.53, 1.2).
        var nets = Prop<FishingNets>(0);
        GameObject a = Make("net0", nets.transform, 0, 0), b = Make("net1", nets.transform, 1, 0);
        nets.objs = new[] { a, b };
        Wake(nets);
        Assert.False(a.activeSelf || b.activeSelf);
        Click(nets);
        Host.Run(0.6f);
        Assert.True(a.activeSelf && !b.activeSelf);
        Assert.Equal(new Vector3(0.53f, 1.2f, 0), a.transform.localPosition);
        Click(nets);
        Host.Run(0.6f);
        Assert.Equal(new Vector3(1.53f, 1.2f, 0), b.transform.localPosition);
    }

    [Fact]
    public void ScaleYoYosItsLoops()
    {
        var scale = Make("Pulse", null, 0, 0, typeof(VelleNix.LORVAREL.Animation.Scale)).GetComponent<VelleNix.LORVAREL.Animation.Scale>();
        // Fields are set by name via Scenes.Set. Scaling from 1 to 2 over 1 s, yoyo, two loops: at
        // 0.5 s the scale is 1.5 going up, at 1.5 s it is 1.5 coming back, and by 2.1 s it has
        // settled exactly on 1.
        Scenes.Set(scale, "from", Vector3.one);
        Scenes.Set(scale, "to", new Vector3(2, 2, 2));
        Scenes.Set(scale, "duration", 1f);
        Scenes.Set(scale, "loopCount", 2);
        Scenes.Set(scale, "loopType", LoopType.Yoyo);
        Wake(scale);
        Host.Run(0.4f);
        Near(1.5f, scale.transform.localScale.x);
        Host.Run(1);
        Near(1.5f, scale.transform.localScale.y);
        Host.Run(0.6f);
        Assert.Equal(Vector3.one, scale.transform.localScale);
    }

    [Fact]
    public void GlobalPlayTweenFliesABirdAndLoopsACar()
    {
        // birdFly1 is expected to turn off the bird's collider and remove its started sound within
        // one step. The car's x reaches 9.5 to 10 around 2 s, then is back between 0 and 1.5 about
        // 0.15 s later, so it loops. The bird is gone by about 5 s.
        GameObject bird = Make("bird", null, -3, 0, typeof(BoxCollider2D)), car = Make("car", null, 0, -3);
        Wake(bird.transform, car.transform);
        SoundController._instance.PlaySound(Clip, bird);
        GlobalFunction.PlayTween(bird.transform, TargetTweenStyle.birdFly1);
        GlobalFunction.PlayTween(car.transform, TargetTweenStyle.car);
        Host.Step();
        Assert.False(bird.GetComponent<BoxCollider2D>().enabled);
        Assert.Null(Sound(bird.transform));
        Host.Run(1.9f);
        Assert.InRange(car.transform.position.x, 9.5f, 10);
        Host.Run(0.15f);
        Assert.InRange(car.transform.position.x, 0, 1.5f);
        Host.Run(3);
        Assert.Null(Find("bird"));
    }

    // Sound

    [Fact]
    public void PlaySoundPlaysTheClipOnceAtItemVolume()
    {
        // soundItemVolume is set just before the click, and the new source's volume matches it.
        // The source is removed once the clip has played.
        var prop = Prop<PlaySound>(0);
        prop.clip = Clip;
        Wake(prop);
        GlobalFunction.soundItemVolume = 0.4f;
        Click(prop);
        AudioSource source = Sound(prop);
        Assert.True(source.isPlaying);
        Assert.Equal(0.4f, source.volume);
        Host.Run(1.1f);
        Assert.Null(Sound(prop));
    }

    [Fact]
    public void ClickBtnSoundPlaysOnceOnItsOwnSource()
    {
        // ClickBtnSound uses its own AudioSource, which does not play on awake. Host.Click plays
        // it once, and it stops within 1.1 s.
        var btn = Make("Btn", null, 0, 0, typeof(ClickBtnSound)).GetComponent<ClickBtnSound>();
        btn.clickClip = Clip;
        Wake(btn);
        AudioSource source = Sound(btn);
        Assert.False(source.playOnAwake || source.isPlaying);
        Host.Click(btn.gameObject);
        Assert.True(source.isPlaying);
        Host.Run(1.1f);
        Assert.False(source.isPlaying);
    }

    [Fact]
    public void AmbientVolumeFollowsDistanceAndZoom()
    {
        // Chapter 1 is entered first. The stream is tagged ENVIR_SOUND with radius 10, and the
        // controller's two ratios are 0.5. Expected volumes are 0.6 with the stream 4 units away,
        // 0.8 after orthographicSize becomes 3, and 0.25 at 10.5; at 12 the source is silent and
        // stopped.
        EnterChapter(1);
        GameObject stream = Make("Stream", null, 4, 0, typeof(AudioSource), typeof(EnvirSoundItem));
        stream.tag = Tags.ENVIR_SOUND;
        stream.GetComponent<EnvirSoundItem>().radius = 10;
        AudioSource source = Sound(stream.transform);
        source.clip = Clip;
        source.loop = true;
        source.playOnAwake = false;
        var ambient = Make("EnvirSound", null, 0, 0, typeof(EnvirSoundController)).GetComponent<EnvirSoundController>();
        ambient.horizontalRatio = ambient.veiticalRatio = 0.5f;
        Wake(stream.transform, ambient);
        Assert.True(source.isPlaying);
        Assert.Equal(0.6f, source.volume, 3);
        Camera.main.orthographicSize = 3;
        Host.Step();
        Assert.Equal(0.8f, source.volume, 3);
        stream.transform.position = new Vector3(10.5f, 0, 0);
        Host.Step();
        Assert.Equal(0.25f, source.volume, 3);
        stream.transform.position = new Vector3(12, 0, 0);
        Host.Run(0.05f);
        Assert.False(source.isPlaying);
        Assert.Equal(0, source.volume);

        // With the background volume at zero a source that leaves its radius goes quiet and stops.
        stream.transform.position = new Vector3(4, 0, 0);
        // The stream gets one step back in range before the background volume is set to zero and
        // it is moved out again.
        Host.Step();
        GlobalFunction.soundBgVolume = 0;
        stream.transform.position = new Vector3(10.5f, 0, 0);
        Host.Run(0.05f);
        Assert.False(source.isPlaying);
    }
}
