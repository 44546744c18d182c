/*
 * Drives the game as a player would, sending typed lines through Program.Do and now and then
 * calling a game method directly, then checks the resulting state: which panels are active, the
 * clip each AudioSource played last, saved PlayerPrefs and where objects stand. Each test starts
 * from the fresh scene and single frame set up by the Game base class, so it sees only its own
 * steps. Timed checks rely on 0.1 s frames and the engine's millisecond clock, so a wait can land
 * exactly on an Invoke's due time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>
/// One test for each job of the game, driven as the player drives it.
/// </summary>
public class JobTests : Game
{
    /// <summary>
    /// One frame after launch, the main menu and its camera are up and every other panel is off.
    /// The menu music is playing and the first cab is already owned (Car1 = 1).
    /// </summary>
    [Fact]
    public void MainMenuShowsAtLaunch()
    {
        Assert.NotNull(gc);
        Assert.True(gc.MainMenu.activeSelf && gc.MainMenu_Cam.activeSelf);
        Assert.All(new[] { gc.LevelSelection, gc.TaxiSelection, gc.LevelComplete, gc.LevelFailedUI, gc.RccCanvas, gc.Borders, gc.Settings, gc.store, gc.ratepopup },
            panel => Assert.False(panel.activeSelf));
        Assert.Same(gc.Mainmenumusic, LastPlayed(gc.BGM));
        Assert.Equal(1, PlayerPrefs.GetInt("Car1"));
    }

    /// <summary>
    /// Exactly the given panel of the six is active, and the BGM source last played the given
    /// music.
    /// </summary>
    static void AssertScreen(GameObject shown, AudioClip music)
    {
        Assert.All(new[] { gc.MainMenu, gc.LevelSelection, gc.TaxiSelection, gc.LevelComplete, gc.LevelFailedUI, gc.store },
            panel => Assert.Equal(panel == shown, panel.activeSelf));
        Assert.Same(music, LastPlayed(gc.BGM));
    }

    [Fact]
    public void MenuScreensShowTheirPanelAndMusic()
    {
        Do("wait 3", "GameController.StoreUI");
        AssertScreen(gc.store, gc.Mainmenumusic);
        Do("GameController.TaxiSelectionUI");
        // The taxi selection call starts the camera move at once. The panel and its music are
        // expected only after the 5 s wait, once the camera is within 0.5 of point5.
        Assert.True(NewCameraMovement.ncm.clicked);
        Do("wait 5");
        AssertScreen(gc.TaxiSelection, gc.levelselection);
        Assert.True(Near(gc.MainMenuCamera, "point5", 0.5f));
        Assert.Single(GameObject.FindGameObjectsWithTag("Cardisplay"));
        Do("GameController.LevelSelectionUI");
        AssertScreen(gc.LevelSelection, gc.levelselection);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Cardisplay"));
        Do("GameController.BacktoMainMenuUI", "wait 5");
        AssertScreen(gc.MainMenu, gc.Mainmenumusic);
        Assert.True(Near(gc.MainMenuCamera, "point3", 0.5f));
        Do("GameController.Next");
        AssertScreen(gc.LevelSelection, gc.levelselection);
    }

    [Fact]
    public void StartGameLaysOutTheSelectedLevel()
    {
        ScreamMeterScript meter = gc.Taxi.GetComponent<ScreamMeterScript>();
        meter.scaremeter = 7;
        // Saved level 1 selects index 1. The taxi is expected at carpos[1] (x 100) and the
        // passenger at passpos[1] (x 105), with only Level2 and model 1 active; the preset meter
        // of 7 must come back as 0.
        Do("set SelectedLevel 1", "GameController.LevelSelectionUI", "GameController.StartGame");
        Assert.False(gc.LevelSelection.activeSelf || gc.BGM.activeSelf);
        Assert.True(gc.RccCanvas.activeSelf && gc.Borders.activeSelf);
        Assert.Equal(gc.carpos[1].transform.position, gc.Taxi.transform.position);
        Assert.Equal(gc.passpos[1].transform.position, gc.Passenger.transform.position);
        Assert.Equal(gc.Boardingpointpos[1].transform.position, gc.Boardingpoint.transform.position);
        Assert.Equal(gc.Destinationpos[1].transform.position, gc.Destination.transform.position);
        Assert.False(gc.Destination.activeSelf);
        Assert.Equal(new[] { false, true, false }, gc.Levels.Select(level => level.activeSelf));
        Assert.Equal(new[] { false, true, false }, gc.passengers.Select(model => model.activeSelf));
        Assert.Equal(0, meter.scaremeter);
        Assert.False(meter.enabled);
        // The taxi is held kinematic right after StartGame and released within a second.
        Assert.True(gc.Taxi.GetComponent<Rigidbody>().isKinematic);
        Do("wait 1");
        Assert.False(gc.Taxi.GetComponent<Rigidbody>().isKinematic);
    }

    static void AssertLevel(int level)
    {
        Assert.Equal(level, PlayerPrefs.GetInt("SelectedLevel"));
        Assert.Equal(gc.carpos[level].transform.position, gc.Taxi.transform.position);
    }

    [Fact]
    public void LevelChangesLayTheLevelOutAgain()
    {
        // The level index goes from 0 to 1 with NextLevel, back to 0 with PreviousLevel, and to 1
        // again with the Q key. REsetLevel is expected to bring it to 0. Each change must also put
        // the taxi back on that level's carpos.
        Do("GameController.StartGame", "GameController.NextLevel");
        AssertLevel(1);
        Do("GameController.PreviousLevel");
        AssertLevel(0);
        Do("press Q");
        AssertLevel(1);
        Do("GameController.REsetLevel");
        AssertLevel(0);
    }

    [Fact]
    public void TaxiStartPlaysOneBoardingLineAndTaxiStopFreezes()
    {
        // TaxiStop freezes the taxi and hides the driving UI, and TaxiStart undoes both. After two
        // starts only one boarding clip has played, taken from the female set.
        Do("GameController.StartGame", "wait 1", "GameController.TaxiStop");
        Assert.True(gc.Taxi.GetComponent<Rigidbody>().isKinematic);
        Assert.False(gc.RccCanvas.activeSelf);
        Do("GameController.TaxiStart", "GameController.TaxiStop", "GameController.TaxiStart");
        Assert.False(gc.Taxi.GetComponent<Rigidbody>().isKinematic);
        Assert.True(gc.RccCanvas.activeSelf);
        Assert.Contains(Assert.Single(gc.audiosource.played), gc.femaleenterclips);
    }

    [Fact]
    public void EveryBoardingClipOfASetCanPlay()
    {
        // If each call picks one of three clips at random, 100 calls miss a given clip with chance
        // (2/3)^100, about 2.5e-18. So all six clips of the two sets are expected.
        foreach (bool female in new[] { true, false }) {
            gc.femalepass = female;
            for (int i = 0; i < 100; i++) {
                gc.EnterCarAudio();
            }
        }
        Assert.Equal(6, gc.audiosource.played.Distinct().Count());
    }

    [Fact]
    public void PassengerActionsPlayTheirAnimations()
    {
        Do("GameController.StartGame");
        // Each GameController method is paired with the Animator state it must leave on model 2.
        foreach (var (method, state) in new[] { ("shouting", "Fly"), ("passengergetin", "GetIn"), ("passengerwalk", "walk"), ("passengerRunning", "Running"),
            ("passengerDeath", "Death"), ("passengerIdle", "Idle"), ("passenger", "GetOut") }) {
            Do("GameController." + method);
            Assert.Equal(state, Playing(gc.passengers[2]));
        }
        Assert.Same(gc.DestinationTargets[0], gc.Passenger.GetComponent<FallowScript>().Target);
        AudioSource voice = gc.Passenger.GetComponent<AudioSource>();
        // The voice is switched on first, so the test can see defaultjob turn it off.
        voice.enabled = true;
        Do("GameController.defaultjob");
        Assert.Same(gc.passengersaudio[2], voice.clip);
        Assert.False(voice.enabled);
    }

    [Fact]
    public void RunawayPassengerRunsToItsDestinationTarget()
    {
        Do("GameController.StartGame");
        // The passenger is parented to the taxi first, so the test can see the runaway detach it.
        gc.Passenger.transform.parent = gc.Taxi.transform;
        // Each frame, Update sets the destination before agents move, so ten frames of 0.3 give 5
        // + 3 = 8.
        Do("GameController.passengerrunaway", "wait 1");
        Assert.Null(gc.Passenger.transform.parent);
        Assert.Equal("Running", Playing(gc.passengers[2]));
        // From passpos at x 5 toward the destination target at x 55, at 3 a second.
        Assert.Equal(8, gc.Passenger.transform.position.x, 3);
    }

    [Fact]
    public void LevelPropsAreReplacedByTheCurrentLevels()
    {
        // Two LevelPropEnable calls across a level change leave a single LevelProps object. It is
        // the copy of level 2's prefab, at that prefab's place (100, 0, 10).
        Do("GameController.StartGame", "GameController.LevelPropEnable", "GameController.NextLevel", "GameController.LevelPropEnable");
        GameObject prop = Assert.Single(GameObject.FindGameObjectsWithTag("LevelProps"));
        Assert.Equal("Props2(Clone)", prop.name);
        Assert.Equal(gc.LevelProps[1].transform.position, prop.transform.position);
    }

    [Fact]
    public void CameraButtonsSwitchCameras()
    {
        // Each button with the expected (passenger camera, car camera) states; resetcams turns
        // both off.
        foreach (var (button, passenger, car) in new[] { ("carcam", false, true), ("passcam", true, false), ("resetcams", false, false) }) {
            Do("GameController." + button);
            Assert.Equal((passenger, car), (gc.passengercamera.activeSelf, gc.carcamera.activeSelf));
        }
    }

    [Fact]
    public void LevelFinishShowsCompleteAndUnlocksTheNextLevel()
    {
        // Finishing level index 0 stores HighestLevel 1.
        Do("GameController.StartGame", "GameController.LevelFinish");
        Assert.True(gc.LevelComplete.activeSelf && gc.BGM.activeSelf);
        Assert.False(gc.RccCanvas.activeSelf);
        Assert.Same(gc.levelcomplete, LastPlayed(gc.BGM));
        Assert.Equal(1, PlayerPrefs.GetInt("HighestLevel"));
    }

    [Fact]
    public void LevelFailedShowsTheFailedScreen()
    {
        Do("GameController.StartGame");
        // These panels are forced on first, so the test can see LevelFailed switch them off.
        foreach (GameObject panel in new[] { gc.LevelComplete, gc.Settings, gc.store }) {
            panel.SetActive(true);
        }
        Do("GameController.LevelFailed");
        Assert.True(gc.LevelFailedUI.activeSelf && gc.BGM.activeSelf);
        Assert.False(gc.LevelComplete.activeSelf || gc.RccCanvas.activeSelf || gc.Settings.activeSelf || gc.store.activeSelf);
        Assert.Same(gc.levelcomplete, LastPlayed(gc.BGM));
    }

    [Fact]
    public void DropOffLetsThePassengerOutThenFailsTheLevel()
    {
        Do("GameController.StartGame");
        ScreamMeterScript meter = gc.Taxi.GetComponent<ScreamMeterScript>();
        meter.enabled = true;
        gc.Taxi.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 9);
        // Moving the taxi to x 50 puts its collider child inside the drop-off zone, which spans x
        // 45 to 55. The trigger fires in the frame that follows.
        Do("move E36 50 0 0", "wait 0.1");
        Assert.False(meter.enabled || gc.RccCanvas.activeSelf);
        Assert.Equal("GetOut", Playing(gc.passengers[2]));
        // The velocity set above must come back zeroed.
        Assert.Equal(new Vector3(0, 0, 0), gc.Taxi.GetComponent<Rigidbody>().velocity);
        Assert.False(O("DropOff").GetComponents<BoxCollider>()[1].enabled);
        // The failure is due 5 s after the trigger frame. After 49 more frames (4.9 s) it has not
        // come; one more frame reaches exactly 5.0 s.
        Do("wait 4.9");
        Assert.False(gc.LevelFailedUI.activeSelf);
        Do("wait 0.1");
        Assert.True(gc.LevelFailedUI.activeSelf);
        Assert.Equal(3, gc.Passenger.GetComponent<NavMeshAgent>().speed);
    }

    [Fact]
    public void ShowroomTogglesCabsAndSelectsOwnedOnes()
    {
        Do("GameController.TaxiSelectionUI");
        // Car1 is owned from launch, so the first cab can be selected. The second cab is not
        // owned, so it shows buy and the rating popup.
        AssertCab("Cab1(Clone)", owned: true);
        Assert.Equal(0, PlayerPrefs.GetInt("SelectedCar"));
        Do("GameController.nextcar");
        AssertCab("Cab2(Clone)", owned: false);
        Assert.True(gc.ratepopup.activeSelf);
        // Two more presses toggle back to Cab1 and then to Cab2, which is now owned and becomes
        // SelectedCar 1.
        Do("set Car2 1", "GameController.nextcar", "GameController.nextcar");
        AssertCab("Cab2(Clone)", owned: true);
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedCar"));
    }

    [Fact]
    public void RatingTogglesThePopupUnlocksCabsAndOpensStorePages()
    {
        // popupcheck toggles the popup. ratedgame closes it and sets cabs 1 to 5 and AlreadyRated
        // to 1.
        Do("GameController.TaxiSelectionUI", "GameController.popupcheck");
        Assert.True(gc.ratepopup.activeSelf);
        Do("GameController.popupcheck");
        Assert.False(gc.ratepopup.activeSelf);
        Do("GameController.popupcheck", "GameController.ratedgame");
        Assert.False(gc.ratepopup.activeSelf);
        Assert.All(new[] { "Car1", "Car2", "Car3", "Car4", "Car5", "AlreadyRated" }, key => Assert.Equal(1, PlayerPrefs.GetInt(key)));
        AssertCab("Cab2(Clone)", owned: true);

        // Standard output is captured because OpenURL prints the link. It is restored before the
        // asserts.
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        Do("GameController.rategame", "GameController.moregames");
        Console.SetOut(console);
        Assert.Contains("open https://play.google.com/store/apps/details?id=", printed.ToString());
        Assert.Contains("open https://play.google.com/store/apps/developer?id=", printed.ToString());
    }

    [Fact]
    public void SettingsFileIsReadAtStart()
    {
        // Expects the settings.xml in StreamingAssets, beside the built tests, to hold ratingpop
        // true.
        Assert.Equal("true", MTSReadXML.ratingpop);
    }

    [Fact]
    public void HelicopterVolumeFallsWithDistance()
    {
        // Each pair is a height the helicopter is moved to and the volume expected after one
        // frame: full volume close by, falling to 0 at 45.
        foreach (var (height, volume) in new[] { (3, 1f), (7, 0.8f), (15, 0.6f), (35, 0.2f), (45, 0f) }) {
            Do("move Helicopter 0 " + height + " 0", "wait 0.1");
            Assert.Equal(volume, O("Helicopter").GetComponent<AudioSource>().volume);
        }
    }

    [Fact]
    public void HelicopterAt25PlaysAtZeroPointFour()
    {
        Do("move Helicopter 0 25 0", "wait 0.1");
        Assert.Equal(0.4f, O("Helicopter").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void LevelButtonsShowLocksAboveHighestLevel()
    {
        // With HighestLevel 0, only the first button is unlocked. Saving HighestLevel 1 unlocks
        // the second on the next frame.
        Do("GameController.LevelSelectionUI", "wait 0.1");
        Assert.Equal(new[] { false, true, true }, new[] { "Lock1", "Lock2", "Lock3" }.Select(name => O(name).activeSelf));
        Do("set HighestLevel 1", "wait 0.1");
        Assert.Equal(new[] { false, false, true }, new[] { "Lock1", "Lock2", "Lock3" }.Select(name => O(name).activeSelf));
    }

    [Fact]
    public void IntroShowsTheMenuWithTheHornFiveSecondsLater()
    {
        // After continuemenu, the intro animator is off and its menu stays hidden until 5 s have
        // passed, by which time the horn has played twice.
        Do("Intro.continuemenu", "wait 4.9");
        Assert.False(O("Intro").GetComponent<Animator>().enabled);
        Assert.False(O("IntroMenu").activeSelf);
        Do("wait 0.1");
        Assert.True(O("IntroMenu").activeSelf);
        Assert.Equal(new[] { "horn", "horn" }, O("Intro").GetComponent<AudioSource>().played.Select(clip => clip.name));
    }

    [Fact]
    public void MenuCameraGlidesThroughItsPoints()
    {
        // The camera starts near point1 (0, 10, -40) and is near point2 after 1.9 s, with the menu
        // and drift cars still hidden. They show 0.2 s later.
        Assert.True(Near(gc.MainMenuCamera, "point1", 2));
        Do("wait 1.9");
        Assert.True(Near(gc.MainMenuCamera, "point2", 2));
        Assert.False(O("MenuButtons").activeSelf || O("driftcar1").activeSelf || O("driftcar2").activeSelf);
        Do("wait 0.2");
        Assert.True(O("MenuButtons").activeSelf && O("driftcar1").activeSelf && O("driftcar2").activeSelf);
        // Past point3, slowly on toward point4 at x 20.
        Do("wait 30");
        Assert.True(gc.MainMenuCamera.transform.position.x > 1);
        // thirdmove and fourthmove each bring the camera within 0.5 of point5 and point3
        // respectively in 5 s.
        Do("MainMenuCamera.thirdmove", "wait 5");
        Assert.True(Near(gc.MainMenuCamera, "point5", 0.5f));
        Do("MainMenuCamera.fourthmove", "wait 5");
        Assert.True(Near(gc.MainMenuCamera, "point3", 0.5f));
    }
}
