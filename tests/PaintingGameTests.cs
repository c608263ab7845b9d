/*
 * Drives the ring-painting "tuse" scene only through console lines sent to Host.Run, where "wait"
 * lets scene time pass. Each test then inspects which objects are active, UI component values, the
 * PGameManager state and the text the program printed. Delayed effects, such as panels, reloads
 * and the revive countdown, are checked both before and after their wait. The printed activity and
 * audio lines are read from the output that SceneTest captures.
 */
using System.Linq;
using BeltezaGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The ring-painting game's screens, states and buttons, through the "tuse" scene and console lines.</summary>
public class PaintingGameTests : SceneTest
{
    /// <summary>
    /// This reads PGameManager.Instance on every access, so it follows the new manager after a
    /// scene reload.
    /// </summary>
    private static PGameState State => PGameManager.Instance.PGameState;

    [Fact]
    public void FreshLoadShowsTheStartScreenAndPlayStartsPlaying()
    {
        // The level is stored before the scene opens, so the start screen's level text reads it as
        // "3".
        PlayerPrefs.SetInt("CurrentLevel", 3);
        Host.Open("tuse");
        Assert.True(Shown("endGameUI") && Shown("RotatorObj") && Shown("BackMainBtn"));
        Assert.False(Shown("gameplayUI"));
        Assert.Equal("3", Find<Text>("currentLevelTxt").text);
        Host.Run("PUIManager PlayBtn");
        Assert.Equal(PGameState.Playing, State);
        Assert.True(Shown("gameplayUI"));
        Assert.False(Shown("RotatorObj") || Shown("endGameUI") || Shown("BackMainBtn"));
    }

    [Fact]
    public void PauseStopsTimeAndTheBarAndSwapsTheButtons()
    {
        Host.Open("tuse");
        Host.Run("PUIManager PlayBtn");
        Host.Run("PUIManager StartRunTimebar 10");
        Host.Run("PUIManager PauseBtn");
        var fill = Find<Image>("timeBarImg").fillAmount;
        Host.Run("wait 1");
        Assert.Equal(0, Time.timeScale);
        // With timeScale at 0, a one-second wait leaves the bar's fill exactly where it was at
        // pause.
        Assert.Equal(fill, Find<Image>("timeBarImg").fillAmount);
        Assert.True(Shown("unPauseBtn") && !Shown("pauseBtn"));
        Host.Run("PUIManager UnPauseBtn");
        Host.Run("wait 1");
        Assert.Equal(1, Time.timeScale);
        // After unpausing, one second of a ten-second bar lowers the fill, by about 0.1.
        Assert.True(Find<Image>("timeBarImg").fillAmount < fill);
        Assert.True(Shown("pauseBtn") && !Shown("unPauseBtn"));
    }

    [Theory]
    [InlineData("GameOver", "losePanel", "winPanel")]
    [InlineData("PassLevel", "winPanel", "losePanel")]
    public void EndOfPlayShowsTheAdAtOnceAndItsPanelHalfASecondLater(string state, string panel, string otherPanel)
    {
        Host.Open("tuse");
        Host.Run("PUIManager PlayBtn");
        // The state is set directly, without playing a level, to trigger the end-of-play handling.
        Host.Run("PGameManager PGameState " + state);
        Assert.Contains("[activity] show_Inter_Ad()", output.ToString());
        // The ad line is printed at once, but its panel is still hidden until the half-second
        // wait.
        Assert.False(Shown(panel));
        Host.Run("wait 0.5");
        Assert.True(Shown(panel) && Shown("BackBtnIn"));
        Assert.False(Shown(otherPanel) || Shown("playBtn") || Shown("gameplayUI"));
    }

    [Fact]
    public void ReviveCountsDownToGameOverUnlessTheVideoIsWatched()
    {
        Host.Open("tuse");
        Host.Run("PUIManager PlayBtn");
        Host.Run("PGameManager PGameState Revive");
        Assert.False(Shown("reviveUI"));
        Host.Run("wait 0.5");
        Assert.True(Shown("reviveUI"));
        Host.Run("wait 2.5");
        // The revive screen appears 0.5 s in, and 2.5 s later the cover is about half full, with a
        // 0.05 tolerance. Another 2.5 s then ends the countdown in GameOver.
        Assert.Equal(0.5f, Find<Image>("reviveCoverImg").fillAmount, 0.05f);
        Host.Run("wait 2.5");
        Assert.Equal(PGameState.GameOver, State);
        Assert.False(Shown("reviveUI"));

        Host.Run("PGameManager PGameState Revive");
        Host.Run("wait 0.5");
        Host.Run("PUIManager ReviveBtn");
        // The video-ad call is printed, and five seconds later play resumes with the default
        // answer.
        Assert.Contains("[activity] show_Inter_Video_Ad(6, 1)", output.ToString());
        Host.Run("wait 5");
        Assert.Equal(PGameState.Playing, State);
        Assert.True(Shown("gameplayUI") && !Shown("reviveUI"));

        Host.Run("PGameManager PGameState Revive");
        Host.Run("wait 0.5");
        Host.Run("PUIManager SkipBtn");
        Assert.Equal(PGameState.GameOver, State);
        Assert.False(Shown("reviveUI"));

        // This sets the answer given for show_Inter_Video_Ad to a GetVideoCallback with "false".
        // ReviveBtn then leads straight to GameOver.
        AndroidActivity.Answers["show_Inter_Video_Ad"] = ("GetVideoCallback", "false");
        Host.Run("PGameManager PGameState Revive");
        Host.Run("wait 0.5");
        Host.Run("PUIManager ReviveBtn");
        Assert.Equal(PGameState.GameOver, State);
    }

    [Fact]
    public void LevelButtonsReloadIntoPlayAndBackButtonsLeave()
    {
        Host.Open("tuse");
        // Level buttons take effect after 0.5 s, and the level text goes from "1" to "2".
        Host.Run("PUIManager PreLvlBtn");
        Host.Run("wait 0.5");
        Assert.Equal("1", Find<Text>("currentLevelTxt").text);
        Host.Run("PUIManager NextLevelBtn");
        Host.Run("wait 0.5");
        Assert.Equal("2", Find<Text>("currentLevelTxt").text);
        var game = PGameManager.Instance;
        Host.Run("PUIManager RestartBtn");
        // Until the 0.5 s reload delay passes, the same manager instance is still live.
        Assert.Same(game, PGameManager.Instance);
        Host.Run("wait 0.5");
        Assert.NotSame(game, PGameManager.Instance);
        Assert.Equal(PGameState.Playing, State);
        Assert.True(Shown("gameplayUI") && !Shown("RotatorObj"));
        // After the reload, exactly one SoundManager exists, so it is neither lost nor duplicated.
        Assert.Single(Engine.Objects, o => o.name == "SoundManager");

        Host.Run("PUIManager OnBackBtn");
        Assert.Equal(("tuse", PGameState.Prepare), (ActiveScene, State));
        Assert.True(Shown("RotatorObj") && !Shown("gameplayUI"));
        Host.Run("PUIManager OnBackMainBtnClick");
        Assert.Equal("Main", ActiveScene);
        // Leaving for the Main scene removes the SoundManager.
        Assert.DoesNotContain(Engine.Objects, o => o.name == "SoundManager");
    }

    [Fact]
    public void SettingsPlayTheirAnimationsAndTheTogglesMuteSoundAndMusic()
    {
        Host.Open("tuse");
        Host.Run("PUIManager SettingBtn");
        Assert.Equal(("settingBtns_Show", "servicesBtns_Hide"), (Find<Animator>("settingAnim").state, Find<Animator>("servicesAnim").state));
        Host.Run("PUIManager BackBtn");
        Assert.Equal(("settingBtns_Hide", "servicesBtns_Show"), (Find<Animator>("settingAnim").state, Find<Animator>("servicesAnim").state));
        Host.Run("PUIManager PlayButtonSound");
        Assert.Contains("[audio] button", output.ToString());
        Host.Run("PUIManager ToggleSound");
        // The output is cleared after toggling, so the next assert only sees sounds played while
        // muted.
        output.GetStringBuilder().Clear();
        Host.Run("PUIManager PlayButtonSound");
        Assert.DoesNotContain("[audio]", output.ToString());
        Assert.True(PSoundManager.Instance.IsMuted());
        Host.Run("PUIManager ToggleMusic");
        Assert.True(PSoundManager.Instance.IsMusicOff());
        Host.Run("PUIManager ToggleMusic");
        Assert.False(PSoundManager.Instance.IsMusicOff());
    }

    [Fact]
    public void HudShowsRingsPaintedBallsAndTheDrainingTimeBar()
    {
        Host.Open("tuse");
        Host.Run("PUIManager PlayBtn");
        Host.Run("PUIManager UpdateRingCount 3 10");
        Assert.Equal("3 / 10", Find<Text>("ringCountTxt").text);
        Host.Run("PUIManager UpdatePaintedBallUI 2 0.5,0.5,0.5,1");
        var grey = new Color(0.5f, 0.5f, 0.5f, 1);
        var ring = PGameManager.Instance.CurrentRingMaterial.color;
        // With count 2 and grey, the test expects Ball1 to Ball3 in grey and Ball4 and Ball5 in
        // the current ring colour.
        Assert.Equal(new[] { grey, grey, grey, ring, ring }, Enumerable.Range(1, 5).Select(i => Find<Image>("Ball" + i).color));
        Host.Run("PUIManager StartRunTimebar 10");
        Host.Run("wait 4");
        // Four seconds into a ten-second bar, the fill is 1 − 4/10 = 0.6, within 0.02.
        Assert.Equal(0.6f, Find<Image>("timeBarImg").fillAmount, 0.02f);
        Host.Run("wait 6");
        // After all ten seconds, the bar sits at exactly 0.
        Assert.Equal(0, Find<Image>("timeBarImg").fillAmount);
    }
}
