/*
 * Drives the game through Program.Run as a player would, then checks the scene, the UI text and
 * the recorded FMOD events. Load registers the scenes, clears the quit flag, loads one scene and
 * runs frames; the small helpers then read components by object name. Engine, Input and
 * FMOD_StudioSystem.instance are static and shared by all tests, so each test begins with a load,
 * and events from earlier tests stay in the list.
 */
using System;
using System.IO;
using System.Linq;
using FMOD.Studio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    private static void Load(int scene, int frames = 1)
    {
        Program.Register();
        // A test that called QuitGame leaves quit set, and Frames runs no frame while it is set,
        // so it is cleared before loading.
        Engine.quit = false;
        Engine.Load(scene);
        // One frame by default, so each behaviour's Start has run before the test looks.
        Program.Run("wait " + frames);
    }

    private static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    /// <summary>
    /// Last, because the event list keeps the events made by earlier tests and scenes.
    /// </summary>
    private static EventInstance Event(string path) { return FMOD_StudioSystem.instance.events.Last(e => e.path == path); }

    private static float Value(EventInstance e, string parameter)
    {
        float value;
        e.parameters[parameter].getValue(out value);
        return value;
    }

    private static Vector3 MowerAt() { return GameObject.Find("Mower").transform.position; }

    private static Vector2 At(string name) { return Get<RectTransform>(name).anchoredPosition; }

    [Fact]
    public void Begin_LoadsGameScene()
    {
        Load(0);
        Program.Run("click Begin Begin");
        Assert.Equal(1, Engine.level);
        Assert.NotNull(GameObject.Find("Mower"));
    }

    [Fact]
    public void Touch_DrivesAndSteersMower_ThenItStops()
    {
        Load(1);
        // 540 is the middle of the 1080-wide screen, and the slider is expected at 0.5 there.
        Program.Run("touch 540 100 30");
        Assert.True(MowerAt().z > 1);
        Assert.Equal(0.5f, Get<Slider>("NavigationSlider").value);

        // A touch left of the middle must turn the mower toward negative x and move the slider
        // below 0.5.
        Program.Run("touch 360 100 30");
        Assert.True(GameObject.Find("Mower").transform.forward.x < 0);
        Assert.True(Get<Slider>("NavigationSlider").value < 0.5f);

        Program.Run("wait 100");
        Vector3 stopped = MowerAt();
        Program.Run("wait 10");
        Assert.Equal(stopped, MowerAt());

        Program.Run("touch 540 100 2000");
        // After 2000 frames of driving, the mower is expected 1.5 inside the corner of the plane,
        // whose edges lie at -25 and 25 in x and z.
        Assert.Equal(23.5f, MowerAt().z, 3);
        Assert.Equal(-23.5f, MowerAt().x, 3);
    }

    [Fact]
    public void Touch_AboveDriveZoneOrAtScreenEdge_DoesNotMoveMower()
    {
        Load(1);
        // y 400 lies above the drive zone and x 0 at the screen's edge; neither may move the
        // mower, while the touch at 360 below shows the zone still works.
        Program.Run("touch 540 400 30");
        Program.Run("touch 0 100 30");
        Assert.Equal(Vector3.zero, MowerAt());
        Program.Run("touch 360 100 10");
        Assert.NotEqual(Vector3.zero, MowerAt());
    }

    [Fact]
    public void MovingMower_SpinsBladeWithParticlesAndSound_UntilBothStop()
    {
        Load(1);
        spin blade = Get<spin>("Blade");
        Program.Run("touch 540 100 30");
        Vector3 heading = blade.transform.forward;
        Program.Run("touch 540 100 1");
        Assert.NotEqual(heading, blade.transform.forward);
        Assert.True(blade.grassParticles.gameObject.activeSelf);
        EventInstance mower = Event("event:/SFX/mower");
        Assert.True(mower.playing);
        // The mower sound sits at the camera, (0, 40, -30) in the Game scene.
        Assert.Equal(Camera.main.transform.position, mower.position);
        Assert.Equal(30f, Value(mower, "speed"));

        Program.Run("wait 150");
        // 150 idle frames must stop both the particles and the sound.
        Assert.False(blade.grassParticles.gameObject.activeSelf);
        Assert.False(mower.playing);
    }

    [Fact]
    public void ToggleBlades_SwitchesCuttingAndIcon()
    {
        Load(1);
        // One click turns cutting off and shows blades-on; a second click restores cutting and
        // blades-off.
        Program.Run("click ToggleBlades ToggleBlades");
        Program.Run("touch 540 100 5");
        Assert.False(Get<spin>("Blade").rotating);
        Assert.Equal("blades-on", Get<Image>("ToggleBlades").sprite.name);

        Program.Run("click ToggleBlades ToggleBlades");
        Program.Run("touch 540 100 1");
        Assert.True(Get<spin>("Blade").rotating);
        Assert.Equal("blades-off", Get<Image>("ToggleBlades").sprite.name);
    }

    [Fact]
    public void SetBladeHeight_PutsBladeAtTwiceTheHeight()
    {
        Load(1);
        Program.Run("click Mower SetBladeHeight 0.3");
        // A requested height of 0.3 gives a blade at y 0.6, checked to four decimal places.
        Assert.Equal(0.6f, GameObject.Find("Blade").transform.position.y, 4);
    }

    [Fact]
    public void Grass_OneScaledBladePerDensityCell_NoneOnANarrowPlane()
    {
        Load(1);
        Transform lawn = GameObject.Find("Lawn").transform;
        GameObject[] grass = Engine.objects.Where(g => g.transform.parent == lawn).ToArray();
        // 100 grass objects for the 50 by 50 plane, each scaled between 0.5 and 2.5.
        Assert.Equal(100, grass.Length);
        Assert.All(grass, g => Assert.InRange(g.transform.localScale.x, 0.5f, 2.5f));

        // A scene that keeps the grass of an earlier run gets one set, not two.
        Engine.Load(1);
        lawn = GameObject.Find("Lawn").transform;
        new GameObject("Grass(Clone)").transform.SetParent(lawn, true);
        Program.Run("wait 1");
        Assert.Equal(100, lawn.childCount);

        Engine.Load(1);
        // The plane is narrowed to 4 in z before the first frame, so the grower sees the narrow
        // plane; afterwards no object may have a parent.
        Get<Collider>("Plane").bounds = new Bounds(Vector3.zero, new Vector3(50, 0, 4));
        Program.Run("wait 1");
        Assert.DoesNotContain(Engine.objects, g => g.transform.parent != null);
    }

    [Fact]
    public void Music_StartsOnLayerOne_TakesMixesThatSumToOne_WindDrifts()
    {
        Load(1);
        EventInstance music = Event("event:/Music/bg_music");
        Assert.True(music.playing);
        Assert.Equal(new[] { 1f, 0f, 0f }, new[] { Value(music, "layer1"), Value(music, "layer2"), Value(music, "layer3") });
        Program.Run("click AudioManager UpdateMusicLayerValues 0.5 0.3 0.2");
        // These three values sum to 1.5, so the mix must stay at 0.5, 0.3 and 0.2.
        Program.Run("click AudioManager UpdateMusicLayerValues 0.5 0.5 0.5");
        Assert.Equal(new[] { 0.5f, 0.3f, 0.2f }, new[] { Value(music, "layer1"), Value(music, "layer2"), Value(music, "layer3") });

        EventInstance wind = Event("event:/SFX/wind");
        Assert.True(wind.playing);
        // Twenty checks 20 frames apart cover 400 frames of wind drift.
        for (int i = 0; i < 20; i++)
        {
            Program.Run("wait 20");
            Assert.InRange(Value(wind, "windSpeed"), 0.001f, 9f);
            Assert.InRange(Value(wind, "windIntensity"), 0.001f, 9f);
        }
    }

    [Fact]
    public void ButtonAudio_PlaysOneShotAtCamera()
    {
        Load(1);
        Program.Run("click Pause PlaySound");
        EventInstance click = FMOD_StudioSystem.instance.events.Last();
        Assert.Equal("event:/UI/click", click.path);
        Assert.True(click.playing);
        Assert.Equal(Camera.main.transform.position, click.position);
    }

    [Fact]
    public void Settings_StepTimerAndLevel()
    {
        Load(1);
        Assert.Equal("2:00", Get<Text>("Timer").text);
        // The default of 120 shows as 2:00 and each click steps 15 seconds: 2:15, then two steps
        // down to 1:45.
        Program.Run("click Timer IncrementValue true");
        Assert.Equal("2:15", Get<Text>("Timer").text);
        Program.Run("click Timer IncrementValue false");
        Program.Run("click Timer IncrementValue false");
        Assert.Equal("1:45", Get<Text>("Timer").text);
        Assert.Equal("1", Get<Text>("Level").text);
        Program.Run("click Level IncrementValue true");
        Assert.Equal("2", Get<Text>("Level").text);
    }

    [Fact]
    public void Timer_ShowsSecondsUnderAMinute_AndStopsAtItsMinimum()
    {
        Load(1);
        // Five steps down from 120 give 45 seconds, shown as 0:45; three more would reach 0, but
        // the minimum of 15 holds it at 0:15.
        for (int i = 0; i < 5; i++)
            Program.Run("click Timer IncrementValue false");
        Assert.Equal("0:45", Get<Text>("Timer").text);
        for (int i = 0; i < 3; i++)
            Program.Run("click Timer IncrementValue false");
        Assert.Equal("0:15", Get<Text>("Timer").text);
    }

    [Fact]
    public void UIPanels_SlideInAndOut()
    {
        // 40 frames of 0.02 s make 0.8 s, longer than the 0.5 s animTime, so the ground panel has
        // finished sliding in.
        Load(1, 40);
        Assert.Equal(new Vector2(540, 100), At("NavigationSlider"));
        Assert.Equal(new Vector2(980, 100), At("ToggleBlades"));
        Program.Run("click UI ToggleView true");
        Program.Run("wait 40");
        Assert.Equal(new Vector2(200, 1800), At("Timer"));
        Assert.Equal(new Vector2(880, 1800), At("Level"));

        // With true only Timer leaves; Level, the togglable element, stays until GetRidOfUI false.
        Program.Run("click SkyUI GetRidOfUI true");
        Program.Run("wait 40");
        Assert.Equal(new Vector2(200, 2100), At("Timer"));
        Assert.Equal(new Vector2(880, 1800), At("Level"));
        Program.Run("click SkyUI GetRidOfUI false");
        Program.Run("wait 40");
        Assert.Equal(new Vector2(880, 2100), At("Level"));
    }

    [Fact]
    public void Menu_Restart_Quit()
    {
        Load(1);
        GameObject mower = GameObject.Find("Mower");
        Program.Run("click UI Restart");
        Assert.Equal(1, Engine.level);
        // Restart reloads scene 1, so a new Mower object replaces the old one.
        Assert.NotSame(mower, GameObject.Find("Mower"));
        Program.Run("click UI QuitToMenu");
        Assert.Equal(0, Engine.level);
        Assert.Null(GameObject.Find("Mower"));

        Load(1);
        Program.Run("click UI QuitGame");
        // QuitGame must set the engine's quit flag, which Application.Quit sets.
        Assert.True(Engine.quit);
    }

    [Fact]
    public void RotateCamera_LogsAngle()
    {
        Load(1);
        TextWriter console = Console.Out;
        // Debug.Log writes to the console, so output is captured in a StringWriter, and the real
        // console is restored before the assertion runs.
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Program.Run("click RotateCamera RotateCamera 90");
        Console.SetOut(console);
        Assert.Contains("I want to rotate by 90 degrees", log.ToString());
    }
}
