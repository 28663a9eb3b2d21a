/*
 * Xunit tests of the main menu's panels and popups, the saved settings, and the songs and sounds,
 * driven by Run commands and by events raised directly on EventSystem.Instance. Screens reduces
 * the show output to its panel and popup lines, and Playing and Source find audio sources by clip
 * name.
 */
using System.Linq;
using Bus_UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WelbeVel.Events;
using Xunit;

public class MenuTests : Play
{
    /// <summary>The panels and popups showing, one a line.</summary>
    internal static string Screens()
    {
        // The show lines are filtered on their prefix and each kept line gets its newline back, so
        // an empty string means nothing is showing. The tests put a click's own output in front of
        // this, so those checks also need the click to print nothing.
        return string.Concat(Run("show").Split('\n').Where(l => l.StartsWith("panel ") || l.StartsWith("popup ")).Select(l => l + "\n"));
    }

    /// <summary>Whether a source playing the clip of that name is playing.</summary>
    internal static bool Playing(string clip)
    {
        return Scenes.All<AudioSource>().Any(s => s.clip != null && s.clip.name == clip && s.isPlaying);
    }

    internal static AudioSource Source(string clip)
    {
        return Scenes.All<AudioSource>().First(s => s.clip != null && s.clip.name == clip);
    }

    [Fact]
    public void TheButtonsSwitchPanelsAndPopupsWithTheirTogglesAndTheScene()
    {
        Assert.Equal("panel SHOP\n", Run("click Shop") + Screens());
        Assert.Equal("panel MAIN_MENU\n", Run("click Shop Back") + Screens());
        // A second request for the same panel, with the flag set, goes back to the main menu.
        EventSystem.Instance.Raise(new RequestSwitchPanelEvent(TypeOfPanel.GARAGE, true));
        Assert.Equal("panel GARAGE\n", Screens());
        EventSystem.Instance.Raise(new RequestSwitchPanelEvent(TypeOfPanel.GARAGE, true));
        Assert.Equal("panel MAIN_MENU\n", Screens());

        Assert.Equal("panel MAIN_MENU\npopup SETTINGS\n", Run("click Settings") + Screens());
        Assert.Equal("panel MAIN_MENU\n", Run("click Settings") + Screens());
        Run("click Settings");
        // Raising the rate popup with false replaces the open settings popup rather than showing
        // both.
        EventSystem.Instance.Raise(new RequestSwitchPopUpEvent(TypeOfPopup.RATE_GAME, false));
        Assert.Equal("panel MAIN_MENU\npopup RATE_GAME\n", Screens());
        Assert.Equal("panel MAIN_MENU\n", Run("click Later") + Screens());

        Run("click Play", "click Level 1", "wait 0.1");
        Assert.Equal(Constants.GAME_LEVEL_1_SCENE_NUMBER, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("panel GAME_SCREEN_PAUSE\n", Run("click Pause") + Screens());
        Run("click Quit", "wait 0.1");
        Assert.Equal(Constants.MENU_SCREEN_SCENE_NUMBER, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("panel MAIN_MENU\n", Screens());
    }

    [Fact]
    public void EachSettingChangesIsSavedAndReadBackAndMusicOffSilencesTheMusic()
    {
        // Each click flips its setting once, and music off leaves the menu song playing at volume
        // 0 instead of stopping it.
        Assert.Equal(0.75f, Source("menu song").volume);
        string shown = Run("click Settings", "click Music", "click Sound Effects", "click Quality", "click Controls", "show");
        Assert.Contains("Music Setting: off\n  Sound Effects Setting: off\n  Quality Setting: off\n  Controls Setting: wheel\n", shown);
        SaveScore save = Singleton<SaveScore>.Instance;
        Assert.False(save.MusicOn || save.SoundsEffectsOn || save.QualityHigh);
        Assert.Equal(1, save.ControlSettings);
        Assert.True(Playing("menu song"));
        Assert.Equal(0f, Source("menu song").volume);

        // After Restart the settings come back the same. In the level the wheel setting shows only
        // the wheel controls, and quality off gives a far clip plane of 125.
        Restart();
        Assert.Contains("Music Setting: off\n  Sound Effects Setting: off\n  Quality Setting: off\n  Controls Setting: wheel\n", Run("click Settings", "show"));
        shown = Run("click Settings", "click Play", "click Level 1", "wait 0.1", "show");
        Assert.Contains("Wheel Controls: steering wheel", shown);
        Assert.DoesNotContain("Button Controls", shown);
        Assert.Equal(125f, GameObject.Find("Camera").GetComponent<Camera>().farClipPlane);
        Assert.True(Playing("game song"));
        Assert.Equal(0f, Source("game song").volume);
    }

    [Fact]
    public void TheSongsFollowTheSceneAndTheSoundsPlayTheHornOnlyWithSoundEffects()
    {
        Image blinking = GameObject.Find("Daily Bonus").GetComponent<Image>();
        // The bonus turns green after half a second and white after another; once it is clicked,
        // the next half second leaves it white.
        Assert.Equal(Color.white, blinking.color);
        Run("wait 0.5");
        Assert.Equal(Color.green, blinking.color);
        Run("wait 0.5");
        Assert.Equal(Color.white, blinking.color);
        Run("click Daily Bonus", "wait 0.5");
        Assert.Equal(Color.white, blinking.color);

        Assert.True(Playing("menu song"));
        Assert.False(Playing("game song"));
        Assert.False(Playing("click"));
        Run("click Garage");
        Assert.True(Playing("click"));
        // 200 gold is enough for the paint that Next selects, so Buy succeeds and its sound plays.
        Singleton<SaveScore>.Instance.Money = 200;
        Run("click Paints", "click Next", "wait 1");
        Assert.False(Playing("buy"));
        Run("click Buy");
        Assert.True(Playing("buy"));

        // Sound effects are switched off before the level, so the horn stays silent until a
        // SettingsEvent turns them back on.
        Run("click Garage Back", "click Settings", "click Sound Effects", "click Settings", "click Play", "click Level 1", "wait 0.1");
        Assert.True(Playing("game song"));
        Assert.False(Playing("menu song"));
        Run("click Horn");
        Assert.False(Playing("horn"));
        EventSystem.Instance.Raise(new SettingsEvent(SetToActivity.Active, TypeOfSettings.SOUND_EFFECTS));
        Run("click Horn");
        Assert.True(Playing("horn"));

        Run("click Pause", "click Quit", "wait 0.1");
        // The level complete sound plays only after the level is finished, not when it is quit.
        Assert.False(Playing("level complete"));
        PlayFirstLevel();
        Assert.True(Playing("level complete"));
    }
}
