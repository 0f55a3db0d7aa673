/*
 * Tests the game's framework layer directly: colour hex conversion, KJInput locks and dragging,
 * the KJPopUp stack, KJBar animation, KJTime timers, KJTween, the KJTransitioner scene fade and
 * KJPool. The constructor runs 30 ticks after the base class boot, so every test starts with the
 * game running. Clicks sends a pointer click, runs 60 ticks, and reports whether the scene has
 * left the Map. Frame-based assertions count ticks against timer delays, tween durations and fade
 * lengths.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The game's own framework: colours, input locks and drag, popups, bars, timers, tweens, scene fades, pools.</summary>
public class FrameworkTests : GameTest
{
    /// <summary>
    /// One pointer event with a null event system, shared by all clicks and presses.
    /// </summary>
    static readonly PointerEventData Pointer = new PointerEventData(null);

    public FrameworkTests()
    {
        Run("tick 30");
    }

    static bool Clicks(KJButtonCore button)
    {
        button.OnPointerClick(Pointer);
        Run("tick 60");
        return Application.loadedLevelName != "Map";
    }

    [Fact]
    public void ColorHexConversionsDropAlphaAndRoundTrip()
    {
        // Alpha is dropped: 7 does not appear in the hex.
        Assert.Equal("FF8000", KJColor.ColorToHex(new Color32(255, 128, 0, 7)));
        Color32 c = KJColor.HexToColor("0AB3FF");
        // Each pair of hex digits gives a byte (0x0A = 10, 0xB3 = 179), and alpha is set to 255.
        Assert.Equal(new Color32(10, 179, 255, 255), c);
        Assert.Equal("0AB3FF", KJColor.ColorToHex(c));
    }

    [Fact]
    public void InputLocksAndPopupStackGateMapButtons()
    {
        Profile.Singleton.zoneMaxId = 1;
        Load("Map");
        MapScene map = Live<MapScene>();
        KJButtonCore world = (KJButtonCore)Scenes.Get(map, "mapButton");
        KJButtonCore item = (KJButtonCore)Scenes.Get(map, "itemButton");

        KJInput.Lock();
        // Lock alone sets both the general lock and the popup lock.
        Assert.True(KJInput.IsLocked && KJInput.IsLockedForPopUp);
        Assert.False(Clicks(world));
        // LockForSingle lets through only the item button's object, so the world button still does
        // nothing.
        KJInput.LockForSingle(item.gameObject);
        Assert.False(Clicks(world));
        Assert.True(KJInput.IsUnlockedFor(item.gameObject));
        KJInput.Unlock();

        // A popup locks input to popups; a second one hides it, Back shows it again, Close unlocks.
        Run("key Escape", "tick 5");
        // An open popup locks the input, but not in popup mode, so the popup's own buttons stay
        // usable.
        Assert.True(KJPopUp.Singleton.IsShowing && KJInput.IsLocked && !KJInput.IsLockedForPopUp);
        Assert.False(Clicks(world));
        // Opening the screen popup from settings hides the settings popup, which leaves no live
        // SettingsPopup.
        Live<SettingsPopup>().OnToogleResolution();
        Run("tick 2");
        Assert.Empty(Game.Live(typeof(SettingsPopup)));
        Live<ScreenPopup>().Back();
        Run("tick 2");
        Assert.Single(Game.Live(typeof(SettingsPopup)));
        KJPopUp.Close();
        Assert.False(KJPopUp.Singleton.IsShowing);
        // Closing the popup puts the lock mode back to None, so the world button reaches World.
        Assert.Equal(KJInput.LockMode.None, KJInput.Singleton.lockMode);
        Assert.True(Clicks(world));
        Assert.Equal("World", Application.loadedLevelName);
        AssertNoErrors();
    }

    [Fact]
    public void DragFollowsPointerUntilReleased()
    {
        // A bare object with a draggable button, not placed in any scene.
        KJButtonCore drag = new GameObject("Drag").AddComponent<KJButtonCore>();
        drag.isDraggable = true;
        bool ended = false;
        drag.SetDragEndDelegate(() => ended = true);

        drag.OnPointerDown(Pointer);
        Assert.True(KJInput.isDragging);
        Assert.Same(drag, KJInput.dragObject);
        // The engine host's mouse position drives the drag; the object takes it after the ticks.
        EngineHost.MousePosition = new Vector3(120f, 80f, 0f);
        Run("tick 2");
        Assert.Equal(new Vector3(120f, 80f, 0f), drag.transform.position);

        drag.OnPointerUp(Pointer);
        // Once released, the object stays put when the mouse moves.
        EngineHost.MousePosition = Vector3.zero;
        Run("tick 2");
        Assert.True(!KJInput.isDragging && KJInput.dragObject == null && ended);
        Assert.Equal(new Vector3(120f, 80f, 0f), drag.transform.position);
    }

    [Fact]
    public void BarConvergesSmoothlyFlashesDownAndFlashesWhenFull()
    {
        Load("Map");
        KJBar bar = (KJBar)Scenes.Get(Live<MapScene>(), "zoneBar");
        // Widths are compared as fractions of maxWidth, for example 0.8 × maxWidth.
        float w = bar.maxWidth;
        bool done = false;
        bar.SetValue(0.8f, () => done = true);
        Run("tick 1");
        float width = bar.mainBar.rectTransform.rect.width;
        // After one tick the bar has only part of the way grown, which shows the smoothing.
        Assert.True(width > 0f && width < 0.8f * w);
        Run("tick 60");
        Assert.Equal(0.8f * w, bar.mainBar.rectTransform.rect.width, 3);
        Assert.True(done);

        // Going down, the main bar drops at once and the flash bar follows after the delay.
        bar.effectDelay = true;
        bar.SetValue(0.3f);
        Run("tick 10");
        Assert.Equal(0.3f * w, bar.mainBar.rectTransform.rect.width, 3);
        Assert.Equal(0.8f * w, bar.flashBar.rectTransform.rect.width, 3);
        Run("tick 120");
        Assert.Equal(0.3f * w, bar.flashBar.rectTransform.rect.width, 3);

        KJUIGradient gradient = (KJUIGradient)Scenes.Get(bar, "mainGradient");
        bar.flashOnFull = true;
        bar.flashFullColorOn = Formula.yellowFirstColor;
        bar.SetValue(1f, true);
        Run("tick 5");
        // At full, the main bar takes the flash colour and its gradient is switched off.
        Assert.Equal(Formula.yellowFirstColor, bar.mainBar.color);
        Assert.False(gradient.enabled);
        // A full bar keeps toggling its flash every 0.05 s until it leaves full.
        Run("tick 3");
        Assert.True(gradient.enabled);
        Run("tick 3");
        Assert.False(gradient.enabled);
        bar.SetValue(0.5f, true);
        Run("tick 6");
        // Leaving full stops the flash with the gradient switched back on.
        Assert.True(gradient.enabled);

        // Without smoothing the bar takes its value at once and calls back then.
        bar.isSmooth = false;
        done = false;
        bar.SetValue(0.4f, () => done = true);
        // Without smoothing, the callback fires inside SetValue before any tick.
        Assert.True(done);
        AssertNoErrors();
    }

    [Fact]
    public void TimersRunByDelayCountOwnerAndRemove()
    {
        int twice = 0, frames = 0, owned = 0;
        PELVODEX.VoidDelegate everyFrame = () => frames++;
        GameObject owner = new GameObject("Owner");
        // Runs twice after 0.5 s delays: the first call lands between tick 28 and tick 32, the
        // second by tick 92.
        KJTime.Add(() => twice++, 0.5f, 2);
        KJTime.Add(everyFrame);
        // The same delegate added twice still counts once a frame: 28 ticks give 28.
        KJTime.Add(everyFrame);
        KJTime.Add(KJTime.TimeSpaceType.UI, () => owned++, owner);
        Run("tick 28");
        Assert.Equal(0, twice);
        Assert.Equal(28, frames);
        Run("tick 4");
        Assert.Equal(1, twice);
        Run("tick 60");
        Assert.Equal(2, twice);
        KJTime.Remove(everyFrame);
        // The owner's callbacks stop once it is destroyed, so the count is taken after one more
        // tick to let the destroy take effect.
        Object.Destroy(owner);
        Run("tick 1");
        int ownedBefore = owned;
        Run("tick 10");
        // 28 + 4 + 60 ticks give 92 calls; the calls stop after Remove.
        Assert.Equal(92, frames);
        Assert.Equal(ownedBefore, owned);
    }

    [Fact]
    public void TweenEasesAndCallsOnCompleteOnce()
    {
        GameObject go = new GameObject("Tweened");
        int completed = 0;
        // Scales from 1 to 2 over 1 s with ease In; at half time 1 + (2 − 1) × 0.25 = 1.25.
        KJTween.ScaleTo(go, 2f, 1f, () => completed++, PELVODEX.EaseType.In);
        Run("tick 30");
        // Ease In: progress p gives p * p of the way, so half time is a quarter of the way.
        Assert.Equal(1.25f, go.transform.localScale.x, 2);
        Run("tick 40");
        Assert.Equal(2f, go.transform.localScale.x);
        // The extra ticks past the end do not call OnComplete again.
        Assert.Equal(1, completed);
    }

    [Fact]
    public void TransitionerFadesLoadsThenFadesOutAndPoolHandsOutIdleInstances()
    {
        KJTransitioner t = KJCore.Singleton.Transitioner;
        Image fade = (Image)Scenes.Get(t, "fadeImage");
        KJCore.Singleton.FadeToScene("Credit");
        // Six ticks in, the fade in is still covering Splash with a part-transparent image.
        Run("tick 6");
        Assert.Equal(KJTransitioner.FadeType.In, t.fadeState);
        Assert.Equal("Splash", Application.loadedLevelName);
        Assert.True(fade.enabled && fade.color.a > 0f && fade.color.a < 1f);
        Run("tick 20");
        // By tick 26 Credit is loaded and the fade out has begun; by tick 56 it has ended and the
        // image is disabled.
        Assert.Equal("Credit", Application.loadedLevelName);
        Assert.Equal(KJTransitioner.FadeType.Out, t.fadeState);
        Run("tick 30");
        Assert.True(t.fadeState == KJTransitioner.FadeType.None && !fade.enabled);

        List<Credit> blocks = (List<Credit>)Scenes.Get(Live<CreditScene>(), "creditList");
        // With every credit block in use, the pool hands out a new active instance.
        Credit extra = KJPool.GetNew<Credit>();
        Assert.True(extra.gameObject.activeSelf && !blocks.Contains(extra));
        blocks[0].gameObject.SetActive(false);
        // Deactivating a block makes it idle, so the pool returns that same instance.
        Assert.Same(blocks[0], KJPool.GetNew<Credit>());
        AssertNoErrors();
    }
}
