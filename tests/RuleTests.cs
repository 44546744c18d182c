/*
 * Runs scripted steps through the inherited Do helper, then checks saved PlayerPrefs values and
 * objects on gc. Each test runs its steps in order, and later assertions depend on the state left
 * by earlier steps.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on: the ends of the level list, unlocks, prices, the rating popup,
/// the drop-off and the menu camera.
/// </summary>
public class RuleTests : Game
{
    [Fact]
    public void LevelChangesWrapOrStopAtTheEnds()
    {
        // The test expects NextLevel from level 2 to wrap to 0, and PreviousLevel from 0 to wrap
        // back to 2, so 2 is the last level.
        Do("set SelectedLevel 2", "GameController.StartGame", "GameController.NextLevel");
        Assert.Equal(0, PlayerPrefs.GetInt("SelectedLevel"));
        Do("GameController.PreviousLevel");
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedLevel"));
        // Pressing Q must leave the selection at 2.
        Do("press Q");
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedLevel"));
    }

    [Fact]
    public void LevelFinishUnlocksNothingOnReplayNorPastTheLastLevel()
    {
        // Replaying level 1 below HighestLevel 2 must not raise it, and finishing level 2 must not
        // push it to 3.
        Do("set HighestLevel 2", "set SelectedLevel 1", "GameController.LevelFinish");
        Assert.Equal(2, PlayerPrefs.GetInt("HighestLevel"));
        Do("set SelectedLevel 2", "GameController.LevelFinish");
        Assert.Equal(2, PlayerPrefs.GetInt("HighestLevel"));
    }

    [Fact]
    public void BuycarNeeds5000Coins()
    {
        // With 4999 coins, one short of 5000, the Car2 flag stays 0, the coins stay untouched and
        // the buy button stays shown.
        Do("GameController.TaxiSelectionUI", "GameController.nextcar", "set TotalCoins 4999", "GameController.buycar");
        Assert.Equal((0, 4999), (PlayerPrefs.GetInt("Car2"), PlayerPrefs.GetInt("TotalCoins")));
        Assert.True(gc.buy.activeSelf);
        // At exactly 5000 the purchase succeeds: 5000 minus 5000 leaves 0 coins, Car2 becomes 1
        // and the buy button hides.
        Do("set TotalCoins 5000", "GameController.buycar");
        Assert.Equal((1, 0), (PlayerPrefs.GetInt("Car2"), PlayerPrefs.GetInt("TotalCoins")));
        Assert.False(gc.buy.activeSelf);
    }

    [Fact]
    public void RatingPopupOnlyWhenTheSettingSaysTrueAndNeverOnceRated()
    {
        // ratingpop is a string, so the setting is the text "false".
        MTSReadXML.ratingpop = "false";
        Do("GameController.TaxiSelectionUI", "GameController.nextcar");
        Assert.False(gc.ratepopup.activeSelf);
        Do("set AlreadyRated 1", "GameController.popupcheck");
        Assert.False(gc.ratepopup.activeSelf);
    }

    [Fact]
    public void DropOffFiresOnce()
    {
        // The move of E36 by 50 on x, plus 5.1 seconds of waiting, must show the failure screen.
        Do("GameController.StartGame", "move E36 50 0 0", "wait 5.1");
        Assert.True(gc.LevelFailedUI.activeSelf);
        // After Next, one more second must not bring the failure screen back.
        Do("GameController.Next", "wait 1");
        Assert.False(gc.LevelFailedUI.activeSelf);
    }

    [Fact]
    public void PassengerAndVoiceSetFollowTheLevel()
    {
        // Without a set level, gc and the taxi's ScreamMeterScript must both pick the female
        // passenger.
        Do("GameController.StartGame", "GameController.TaxiStart");
        Assert.True(gc.femalepass && gc.Taxi.GetComponent<ScreamMeterScript>().femalepass);
        Do("set SelectedLevel 1", "GameController.StartGame", "GameController.TaxiStart");
        Assert.False(gc.femalepass || gc.Taxi.GetComponent<ScreamMeterScript>().femalepass);
        // On level 1, the second clip played must come from the male set.
        Assert.Contains(gc.audiosource.played[1], gc.maleenterclips);
    }

    [Fact]
    public void AClickKeepsTheMenuCameraFromDrifting()
    {
        // Thirty seconds after the click, the camera must still be within 0.5 of point3.
        Do("wait 1", "MainMenuCamera.playclick", "wait 30");
        Assert.True(Near(gc.MainMenuCamera, "point3", 0.5f));
    }
}
