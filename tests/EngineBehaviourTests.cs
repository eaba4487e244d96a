using System;
using Assets.Core.Helper;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineBehaviourTests : IDisposable
{
    public EngineBehaviourTests()
    {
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
        EngineLoop.Frame();

        Input.FeedMouse(new Vector3(100f, 100f, 0f), 0, true);
        rotator.SendMessage("OnPress", true);
        Input.FeedMouse(new Vector3(110f, 100f, 0f), 0, true);
        EngineLoop.Frame();
        Assert.Equal(356f, target.transform.localEulerAngles.y, 2);

        rotator.SendMessage("OnPress", false);
        EngineLoop.Frames(30);
        Assert.Equal(0f, target.transform.localEulerAngles.y, 2);

        var animated = new GameObject("Npc");
        animated.AddComponent<Animation>();
        RandomAnimation random = animated.AddComponent<RandomAnimation>();
        random.Animations = new[] { "wave" };
        random.MinTimeInterval = random.MaxTimeInterval = 0.1f;
        EngineLoop.Frames(5);
        Assert.True(animated.animation.IsPlaying("wave"));

        var temporary = new GameObject("Effect");
        temporary.AddComponent<RuntimeDestroy>();
        Assert.True(temporary);
        EngineLoop.Frame();
        Assert.False(temporary);
        Assert.Null(GameObject.Find("Effect"));
    }

    [Fact]
    public void J02_TouchAndVirtualPad()
    {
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
        Input.FeedTouch(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(96f, 0f) });
        EngineLoop.Frame();
        Assert.True(cam.transform.position.x < 0f);

        PlayerControl walker = new GameObject("Walker").AddComponent<PlayerControl>();
        walker.speed = 60f;
        walker.direct = 1;
        walker.transform.position = new Vector3(9.5f, 0f, 0f);
        EngineLoop.Frame();
        Assert.Equal(-10f, walker.transform.position.x, 3);
    }

    [Fact]
    public void J03_DeveloperInfo()
    {
        var go = new GameObject("Fps");
        UILabel label = new GameObject("Label").AddComponent<UILabel>();
        go.SetActive(false);
        FPS fps = go.AddComponent<FPS>();
        fps.infoLabel = label;
        go.SetActive(true);
        EngineLoop.Frames(30, 0.02f);
        Assert.Equal("FPS: 50.00", label.text);

        NativeGMOps.ExecuteGM("showfps", 0, 0);
        Assert.False(fps.enabled);
        Assert.False(label.enabled);
        NativeGMOps.ExecuteGM("showfps", 1, 0);
        Assert.True(fps.enabled);

        byte[] target = { 9, 9, 9 };
        Parse.Bytes(new byte[] { 1, 2, 3, 4 }, ref target);
        Assert.Equal(new byte[] { 1, 2, 3 }, target);
        target = new byte[] { 9, 9, 9 };
        Parse.Bytes(new byte[] { 7 }, ref target);
        Assert.Equal(new byte[] { 7, 9, 9 }, target);
    }
}
