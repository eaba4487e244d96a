/*
 * Drives small engine components through a scripted frame loop and checks what they visibly do:
 * mouse-drag rotation, timed random animation, self-destroying objects, battle particle
 * throttling, touch filtering, camera panning, the virtual pad and its arrows, walking to a point,
 * the FPS readout and a few developer and uScript helpers. Each step feeds input through the
 * static Input, advances time with EngineLoop.Frame or Frames, then reads back transforms,
 * animation state, labels or flags. Engine state is static and reset around every test, so order
 * inside a test matters while tests never share objects.
 */
using System;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic;
using Assets.GameLogic.GameModules.GameSettingModule;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineBehaviourTests : IDisposable
{
    public EngineBehaviourTests()
    {
        // Resetting in both the constructor and Dispose gives each test an empty engine even when
        // an earlier test failed partway.
        EngineLoop.Reset();
    }

    public void Dispose()
    {
        EngineLoop.Reset();
    }

    [Fact]
    public void J01_EngineBehaviours()
    {
        var target = new GameObject("Model");
        var rotator = new GameObject("Rotator").AddComponent<ObjectRotator>();
        rotator.TargetObject = target;
        // One frame lets the new components start up before any input is fed.
        EngineLoop.Frame();

        Input.mousePosition = new Vector3(100f, 100f, 0f);
        // Pressing at x 100 and moving to x 110 before the frame makes a 10-pixel drag; the
        // expected 356 is minus four degrees wrapped into the 0 to 360 range of localEulerAngles.
        rotator.SendMessage("OnPress", true);
        Input.mousePosition = new Vector3(110f, 100f, 0f);
        EngineLoop.Frame();
        Assert.Equal(356f, target.transform.localEulerAngles.y, 2);

        rotator.SendMessage("OnPress", false);
        // After release, 30 frames are expected to bring the model back to zero yaw.
        EngineLoop.Frames(30);
        Assert.Equal(0f, target.transform.localEulerAngles.y, 2);

        var animated = new GameObject("Npc");
        animated.AddComponent<Animation>();
        RandomAnimation random = animated.AddComponent<RandomAnimation>();
        random.Animations = new[] { "wave" };
        // Equal minimum and maximum fix the wait at 0.1 seconds, and five frames are expected to
        // be enough for the only clip to start.
        random.MinTimeInterval = random.MaxTimeInterval = 0.1f;
        EngineLoop.Frames(5);
        Assert.True(animated.animation.IsPlaying("wave"));

        var temporary = new GameObject("Effect");
        temporary.AddComponent<RuntimeDestroy>();
        // Assert.True on a GameObject uses its implicit bool conversion, which turns false once
        // the object is destroyed.
        Assert.True(temporary);
        EngineLoop.Frame();
        Assert.False(temporary);
        // Find returning null shows the object is also gone from the scene lookup.
        Assert.Null(GameObject.Find("Effect"));

        GameSettingModule settings = Module<GameSettingModule>.Instance;
        // With the video setting at 0, adding BattleOptimization is expected to stop the particle
        // system under the battle object.
        settings.VideoValue = 0;
        var battle = new GameObject("BattleScene");
        ParticleSystem fire = new GameObject("Fire").AddComponent<ParticleSystem>();
        fire.transform.parent = battle.transform;
        fire.Play();
        battle.AddComponent<BattleOptimization>();
        Assert.False(fire.isPlaying);
        // The effect-change event with 2 restarts the fire. After the battle object is
        // deactivated, the event with 0 no longer stops it.
        settings.FireChangeEffectHandlerEvent(2);
        Assert.True(fire.isPlaying);
        battle.SetActive(false);
        settings.FireChangeEffectHandlerEvent(0);
        Assert.True(fire.isPlaying);
    }

    [Fact]
    public void J02_TouchAndVirtualPad()
    {
        // Finger 1 moves by (3, 12) and finger 2 by (2, -4). InputEx is expected to zero the small
        // x of the first, giving (0, 12, 0), and to report the second, with both components
        // zeroed, as Stationary.
        Input.FeedTouch(new Touch { fingerId = 1, phase = TouchPhase.Moved, deltaPosition = new Vector2(3f, 12f), position = new Vector2(50f, 60f) });
        Input.FeedTouch(new Touch { fingerId = 2, phase = TouchPhase.Moved, deltaPosition = new Vector2(2f, -4f) });
        EngineLoop.Frame();
        Assert.Equal(2, InputEx.exTouchCount());
        InputEx.TouchEx drag = InputEx.exGetTouch(0);
        Assert.Equal(new Vector3(0f, 12f, 0f), drag.deltaPosition);
        Assert.Equal(TouchPhase.Moved, drag.phase);
        Assert.Equal(TouchPhase.Stationary, InputEx.exGetTouch(1).phase);

        var cam = new GameObject("SceneCamera", typeof(Camera));
        cam.transform.position = new Vector3(0f, 0f, -1f);
        cam.AddComponent<TouchControl>();
        EngineLoop.Frame();
        // A 96-pixel drag to the right is expected to move the camera from x 0 to a negative x.
        Input.FeedTouch(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(96f, 0f) });
        EngineLoop.Frame();
        Assert.True(cam.transform.position.x < 0f);

        PlayerControl walker = new GameObject("Walker").AddComponent<PlayerControl>();
        walker.speed = 60f;
        walker.direct = 1;
        // From x 9.5 at speed 60 in direction 1, one frame is expected to leave the walker at
        // exactly x -10.
        walker.transform.position = new Vector3(9.5f, 0f, 0f);
        EngineLoop.Frame();
        Assert.Equal(-10f, walker.transform.position.x, 3);

        var indicator = new GameObject("Indicator").AddComponent<VirtualPadIndicator>();
        // Each arrow is parented to the indicator and gets a 0.5-second AutoDisable, so a shown
        // arrow hides itself again.
        Func<string, UISprite> arrow = name =>
        {
            UISprite sprite = new GameObject(name).AddComponent<UISprite>();
            sprite.transform.parent = indicator.transform;
            sprite.gameObject.AddComponent<AutoDisable>().DisableTime = 0.5f;
            return sprite;
        };
        indicator.up = arrow("up");
        indicator.down = arrow("down");
        indicator.left = arrow("left");
        indicator.right = arrow("right");
        new GameObject("VirtualPad").AddComponent<VirtualPad>();
        var receiver = new PadReceiver();
        VirtualPad.RegisterReceiver(receiver);
        VirtualPad.Activate(true);
        VirtualPad.Show = true;

        // One finger begins at (200, 100), moves up twice, then mostly left. Only the left arrow
        // should stay shown, with the single-finger sprite paddir.
        Input.FeedTouch(new Touch { phase = TouchPhase.Began, position = new Vector2(200f, 100f) });
        EngineLoop.Frame();
        Input.FeedTouch(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(2f, 20f) });
        EngineLoop.Frame();
        Input.FeedTouch(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(0f, 30f) });
        EngineLoop.Frame();
        Input.FeedTouch(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(-30f, -10f) });
        EngineLoop.Frame();
        Assert.True(indicator.left.gameObject.activeSelf);
        Assert.False(indicator.up.gameObject.activeSelf);
        Assert.Equal("paddir", indicator.left.spriteName);
        // Ending the touch logs end and returns the pad to Center.
        Input.FeedTouch(new Touch { phase = TouchPhase.Ended });
        EngineLoop.Frame();
        Assert.Equal(GameDefines.Dir.Center, VirtualPad.Direction);

        // A held first finger plus a beginning second finger switch the arrows to the paddir2
        // sprite.
        Input.FeedTouch(new Touch { phase = TouchPhase.Stationary });
        Input.FeedTouch(new Touch { fingerId = 1, phase = TouchPhase.Began });
        EngineLoop.Frame();
        Assert.Equal("paddir2", indicator.left.spriteName);
        // Across the two frames of paired moves only one direction change, Right, is expected, so
        // the full log reads begin, Up, Left, end, begin, Right.
        Input.FeedTouch(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(20f, 0f) });
        Input.FeedTouch(new Touch { fingerId = 1, phase = TouchPhase.Moved, deltaPosition = new Vector2(0f, -20f) });
        EngineLoop.Frame();
        Input.FeedTouch(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(20f, 0f) });
        Input.FeedTouch(new Touch { fingerId = 1, phase = TouchPhase.Moved, deltaPosition = new Vector2(25f, 3f) });
        EngineLoop.Frame();
        Assert.Equal("begin Up Left end begin Right", receiver.Log.Trim());
        Assert.True(indicator.right.gameObject.activeSelf);
        // Twenty frames are expected to outlast the right arrow's 0.5-second AutoDisable.
        EngineLoop.Frames(20);
        Assert.False(indicator.right.gameObject.activeSelf);

        // WalkTo needs walk and stand clips. The target (3, 0, 4) lies 5 units away, and 60 frames
        // are expected to reach within 0.5 of it and switch to stand.
        var unit = new GameObject("Unit", typeof(Animation), typeof(CharacterController));
        unit.animation.AddClip(new AnimationClip(), "walk");
        unit.animation.AddClip(new AnimationClip(), "stand");
        SimpleMotionControl motion = unit.AddComponent<SimpleMotionControl>();
        EngineLoop.Frame();
        motion.WalkTo(new Vector3(3f, 0f, 4f));
        Assert.True(unit.animation.IsPlaying("walk"));
        EngineLoop.Frames(60);
        Assert.False(motion.IsMoving());
        Assert.True(unit.animation.IsPlaying("stand"));
        Assert.True(Vector3.Distance(unit.transform.position, new Vector3(3f, 0f, 4f)) < 0.5f);
    }

    [Fact]
    public void J03_DeveloperInfo()
    {
        var go = new GameObject("Fps");
        UILabel label = new GameObject("Label").AddComponent<UILabel>();
        // The object stays inactive while FPS is added and given its label, so the component is
        // enabled only after the label is in place.
        go.SetActive(false);
        FPS fps = go.AddComponent<FPS>();
        fps.infoLabel = label;
        go.SetActive(true);
        // Thirty frames of 0.02 seconds each give 1 / 0.02 = 50 frames per second, shown with two
        // decimals.
        EngineLoop.Frames(30, 0.02f);
        Assert.Equal("FPS: 50.00", label.text);

        // The showfps GM command with 0 disables both the FPS component and its label. With 1 it
        // enables the component again.
        NativeGMOps.ExecuteGM("showfps", 0, 0);
        Assert.False(fps.enabled);
        Assert.False(label.enabled);
        NativeGMOps.ExecuteGM("showfps", 1, 0);
        Assert.True(fps.enabled);

        byte[] target = { 9, 9, 9 };
        // Parse.Bytes copies only as many bytes as the target holds. A four-byte source fills the
        // three-byte target with 1, 2, 3, and a one-byte source overwrites only the first byte,
        // leaving 9, 9.
        Parse.Bytes(new byte[] { 1, 2, 3, 4 }, ref target);
        Assert.Equal(new byte[] { 1, 2, 3 }, target);
        target = new byte[] { 9, 9, 9 };
        Parse.Bytes(new byte[] { 7 }, ref target);
        Assert.Equal(new byte[] { 7, 9, 9 }, target);

        var hero = new GameObject("Hero");
        FightBase fighter = hero.AddComponent<FightBase>();
        // A fresh FightBase counts as dead and one hit point makes it alive. A null object is
        // reported as dead.
        var alive = new uScriptAct_GameObjectAlive();
        alive.In(hero);
        Assert.True(alive.Dead);
        fighter.CurrentHP = 1;
        alive.In(hero);
        Assert.True(alive.Alive);
        alive.In(null);
        Assert.True(alive.Dead);

        // Two objects are named Head: one directly under the hero at the origin and one under
        // Model/Bip01 at (1, 2, 3). Both lookups return the deeper one's position, so the search
        // does not stop at the direct child.
        var hud = new GameObject("Head");
        hud.transform.parent = hero.transform;
        var model = new GameObject("Model", typeof(AnimationEventHandler));
        model.transform.parent = hero.transform;
        var bone = new GameObject("Bip01");
        bone.transform.parent = model.transform;
        var head = new GameObject("Head");
        head.transform.parent = bone.transform;
        head.transform.position = new Vector3(1f, 2f, 3f);
        var find = new uScriptAct_GetChildRecursively();
        Assert.Equal(new Vector3(1f, 2f, 3f), find.In(hero, "Head"));
        Assert.True(find.Success);
        Assert.Equal(new Vector3(1f, 2f, 3f), find.In(model, "Head"));
        // An unknown child name sets Failed instead of Success.
        find.In(hero, "Missing");
        Assert.True(find.Failed);
    }

    /// <summary>
    /// Records callbacks as space-prefixed words, so the assertion trims the leading space before
    /// comparing.
    /// </summary>
    class PadReceiver : IVirtualPadReceiver
    {
        public string Log = "";

        public void OnPlayBegin() { Log += " begin"; }
        public void OnPlayEnd() { Log += " end"; }
        public void OnDirectionChange(GameDefines.Dir dir) { Log += " " + dir; }
    }
}
