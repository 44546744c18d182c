/*
 * Runs the game flow: it switches UI panels and cameras, loads a level by reading the stored
 * "SelectedLevel" index into parallel arrays of spawn points, and resets the taxi and passenger
 * for each attempt. It also drives passenger animations and state, and runs the car showroom and
 * its purchases. Start publishes the instance through the static handle and opens the main menu.
 * Starting a game runs ResetGamplay, which picks Currentpassenger, and then passengerselect, which
 * shows that model, so that order matters. Other scripts call back through the static handle, for
 * example the fail trigger calls passenger, passengerrunaway and LevelFailed.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameControllerScript : MonoBehaviour {

	/// <summary>
	/// Assigned in Start, so any script that calls through it before this object's Start finds it
	/// still null.
	/// </summary>
	public static GameControllerScript gcs;

	/// <summary>
	/// Only indexes 0 and 1 are ever instantiated, by nextcar.
	/// </summary>
	public GameObject[] displaycar;
	public GameObject Taxi;

	public GameObject passengercamera;
	public GameObject carcamera;

	public GameObject LevelSelection;
	public GameObject LevelComplete;
	public GameObject LevelFailedUI;

	public GameObject BGM;

	 public GameObject Taxiselectioncamera;

	public GameObject MainMenuCamera;
	public GameObject RccCanvas;
	public GameObject TaxiSelection;
	public GameObject select;
	public GameObject buy;
	public GameObject touchtoselect;
	public GameObject Borders;
	public GameObject ratepopup;

	public AudioSource audiosource;


	public AudioClip[] maleenterclips;
	public AudioClip[] femaleenterclips;

	/// <summary>
	/// Set only by passengerselect, which makes index 2 the female passenger; EnterCarAudio uses it
	/// to pick its clip set.
	/// </summary>
	public bool femalepass;
	/// <summary>
	/// Cleared by ResetGamplay, so TaxiStart plays the boarding sound once per attempt.
	/// </summary>
	public bool entered;



	public GameObject Passenger;
	public GameObject Boardingpoint;

	public GameObject MainMenu;
	public GameObject MainMenu_Cam;
	public GameObject Destination;
	public GameObject Taxinside;

	/// <summary>
	/// These arrays and Levels, Target, DestinationTargets and LevelProps are all indexed by the
	/// stored SelectedLevel, so each needs an entry for every level. NextLevel and PreviousLevel
	/// take the level count from Boardingpointpos, and LevelFinish takes it from Levels.
	/// </summary>
	public GameObject[] Boardingpointpos;
	public GameObject[] Destinationpos;
	public GameObject[] carpos;
	public GameObject[] passpos;
	public GameObject[] Levels;

	public GameObject[] Target;
	public GameObject[] DestinationTargets;

    public GameObject[] LevelProps;

	public AudioClip[] passengersaudio;

	/// <summary>
	/// Indexed by Currentpassenger, as is passengersaudio in defaultjob.
	/// </summary>
	public GameObject[] passengers;

	public int Currentpassenger;

	public AudioClip Mainmenumusic;
	public AudioClip levelselection;
	public AudioClip levelcomplete;

	/// <summary>
	/// Static, so its value outlives this instance; nextcar flips it between 0 and 1 on every call.
	/// </summary>
	public static int carselect;

	public GameObject Settings;
	public GameObject store;



	// Use this for initialization
	void Start () {
		gcs = this;
		MainMenuUI ();

		// Runs on every launch, so the first showroom car always counts as owned.
		PlayerPrefs.SetInt("Car1",1);
	}

	void Update(){
		// Unlike NextLevel, this key shortcut does not wrap at the last level: it only resets if a
		// next level exists.
		if (Input.GetKeyDown (KeyCode.Q)) {
			
			
			if (PlayerPrefs.GetInt ("SelectedLevel") < Boardingpointpos.Length - 1) {
				PlayerPrefs.SetInt ("SelectedLevel", PlayerPrefs.GetInt ("SelectedLevel") + 1);				
				ResetGamplay ();
			}
			// Keeps passenger navigation off until passengerrunaway turns it back on.
			Passenger.GetComponent<UnityEngine.AI.NavMeshAgent> ().speed = 1.5f;
			Passenger.GetComponent<UnityEngine.AI.NavMeshAgent> ().enabled = false;
			Passenger.GetComponent<FallowScript> ().enabled = false;
		}

	}



	public void StartGame()
	{
		LevelComplete.SetActive (false);
		LevelFailedUI.SetActive (false);

		Settings.SetActive (false);
		store.SetActive (false);

		Borders.SetActive (true);
		BGM.SetActive (false);
		LevelSelection.SetActive (false);
		TaxiSelection.SetActive (false);
		Taxiselectioncamera.SetActive (false);
		RccCanvas.SetActive (true);
		ResetGamplay ();

        // Must follow ResetGamplay, whose Selectpassenger call sets the Currentpassenger index
        // used here.
        passengerselect();

		Taxi.GetComponent<ScreamMeterScript> ().enabled = false;
        
	}

	public void TaxiStart()
	{
		// TaxiStart reverses TaxiStop: it hands the body back to physics and shows the driving
		// HUD.
		Taxi.GetComponent<Rigidbody> ().isKinematic = false;

		RccCanvas.SetActive (true);

		if (!entered) {

			entered = true;

			EnterCarAudio ();

		}

	}



	public void TaxiStop(){
		
		Taxi.GetComponent<Rigidbody> ().isKinematic = true;
		RccCanvas.SetActive (false);
	}

	public void EnterCarAudio(){
 
		if (femalepass) {

			// The int overload excludes the upper bound, so any clip from 0 to Length-1 can be
			// picked. An empty array makes the index throw.
			audiosource.clip = femaleenterclips [Random.RandomRange (0, femaleenterclips.Length)];

		} else {

			audiosource.clip = maleenterclips [Random.RandomRange (0, maleenterclips.Length)];
		}


		 
		audiosource.Play ();
	}




	/// <summary>
	/// Rebuilds the current level from scratch: it picks the passenger, resets the taxi's meter and
	/// damage, and puts the passenger, boarding point, destination and taxi at that level's
	/// markers. It then activates only that level's root.
	/// </summary>
	public void ResetGamplay()
	{
		Borders.SetActive (true);
        Selectpassenger ();
        Taxi.GetComponent<ScreamMeterScript> ().resetScaremeter();
        Taxi.GetComponent<Rigidbody> ().isKinematic = false;
        Taxi.GetComponent<RCC_CarControllerV3> ().repairNow = true;
        // Clears leftover speed so the taxi does not keep moving after it is placed.
        Taxi.GetComponent<Rigidbody> ().velocity = Vector3.zero;
        Taxinside.GetComponent<Animator> ().Play ("Taxidoorclose");
		Taxinside.GetComponent<Animator> ().Play ("BackLeftDoorClose");

		entered = false;

        Passenger.GetComponent<AudioSource> ().enabled = false;
        Passenger.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 1.5f;
        Passenger.GetComponent<UnityEngine.AI.NavMeshAgent> ().enabled = false;
        Passenger.GetComponent<FallowScript> ().gomad = false;
		Passenger.GetComponent<FallowScript> ().stop = false;
        Passenger.GetComponent<FallowScript> ().Dead = false;
        Passenger.GetComponent<FallowScript> ().enabled = false;
        // Every lookup re-reads SelectedLevel; a value outside an array's range throws partway
        // through the reset.
        Passenger.GetComponent<FallowScript> ().Target = Target [PlayerPrefs.GetInt ("SelectedLevel")];
        Passenger.GetComponent<FallowScript> ().DestinationTarget = DestinationTargets [PlayerPrefs.GetInt ("SelectedLevel")];
        Passenger.GetComponent<FallowScript> ().resetPlayer ();
		// Detaching first keeps the passenger from moving with whatever it was parented to, such
		// as the taxi.
		Passenger.transform.parent = null;
        Passenger.transform.position = passpos [PlayerPrefs.GetInt ("SelectedLevel")].transform.position;
		Passenger.transform.rotation = passpos [PlayerPrefs.GetInt ("SelectedLevel")].transform.rotation;
		Passenger.SetActive (true);

        Boardingpoint.transform.position = Boardingpointpos [PlayerPrefs.GetInt ("SelectedLevel")].transform.position;
		Boardingpoint.transform.rotation = Boardingpointpos [PlayerPrefs.GetInt ("SelectedLevel")].transform.rotation;
		Boardingpoint.SetActive (true);

        Destination.transform.position = Destinationpos [PlayerPrefs.GetInt ("SelectedLevel")].transform.position;
		Destination.transform.rotation = Destinationpos [PlayerPrefs.GetInt ("SelectedLevel")].transform.rotation;
        // The destination is placed but stays hidden for now.
        Destination.SetActive (false);

		// The taxi is frozen while it is moved; the delayed resetmove call below releases it one
		// second later.
		Taxi.GetComponent<Rigidbody> ().isKinematic = true;

        
		Taxi.transform.position = carpos [PlayerPrefs.GetInt ("SelectedLevel")].transform.position;
		Taxi.transform.rotation = carpos [PlayerPrefs.GetInt ("SelectedLevel")].transform.rotation;

		// Every level is switched off first, so exactly one level root is active afterwards.
		foreach (GameObject a in Levels) {

			a.SetActive (false);

		}
        Levels[PlayerPrefs.GetInt("SelectedLevel")].SetActive(true);

        

        Invoke ("resetmove", 1f);
    }

	public void resetmove(){
		Taxi.GetComponent<Rigidbody> ().isKinematic = false;
	}

	public void NextLevel()
	{
		// Wraps around. With 20 boarding points, level 19 goes to 0 and level 5 goes to 6.
		if (PlayerPrefs.GetInt ("SelectedLevel") < Boardingpointpos.Length-1) {
			PlayerPrefs.SetInt ("SelectedLevel", PlayerPrefs.GetInt ("SelectedLevel") + 1);
			ResetGamplay ();
		} else {
			PlayerPrefs.SetInt ("SelectedLevel", 0);
			ResetGamplay ();
		}
        Passenger.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 1.5f;
        Passenger.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
        Passenger.GetComponent<FallowScript>().enabled = false;

    }

	public void PreviousLevel()
	{
		if (PlayerPrefs.GetInt ("SelectedLevel") > 0) {
			PlayerPrefs.SetInt ("SelectedLevel", PlayerPrefs.GetInt ("SelectedLevel") - 1);
			ResetGamplay ();
		} else {
			// Wraps backwards: level 0 goes to the last index, Length-1.
			PlayerPrefs.SetInt ("SelectedLevel", Boardingpointpos.Length-1);
			ResetGamplay ();
		}
        Passenger.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 1.5f;
        Passenger.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
        Passenger.GetComponent<FallowScript>().enabled = false;
    }

	public void REsetLevel(){
		PlayerPrefs.SetInt ("SelectedLevel", 0);
        Passenger.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 1.5f;
        Passenger.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
        Passenger.GetComponent<FallowScript>().enabled = false;
        ResetGamplay ();
	}

    /// <summary>
    /// Shows only the model at Currentpassenger and copies the female flag to the scream meter, so
    /// both readers agree.
    /// </summary>
    public void passengerselect (){

		foreach (GameObject a in passengers) {

			a.SetActive (false);
		}

		passengers [Currentpassenger].SetActive (true);

		if (Currentpassenger == 2) {
			femalepass = true;
			Taxi.GetComponent<ScreamMeterScript> ().femalepass = true;
		} else {
			femalepass = false;
			Taxi.GetComponent<ScreamMeterScript> ().femalepass = false;
		}
    }

    /// <summary>
    /// Detaches the passenger, points it at its destination target and lets it run at 3, twice the
    /// reset speed. Its sound is switched on and its box collider becomes a trigger.
    /// </summary>
    public void passengerrunaway(){
        Passenger.transform.parent = null;
		Passenger.GetComponent<FallowScript>().Target = Passenger.GetComponent<FallowScript>().DestinationTarget;
        Passenger.GetComponent<FallowScript>().gomad = true;
        Passenger.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
        Passenger.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 3f;
        Passenger.GetComponent<FallowScript>().enabled = true;
        Passenger.GetComponent<AudioSource>().enabled = true;
        Passenger.GetComponent<BoxCollider> ().enabled = true;
        Passenger.GetComponent<BoxCollider> ().isTrigger = true;
    }

	public void passenger(){
		// Pointing Target at DestinationTarget makes the follow script head for the drop-off
		// instead of the taxi.
		Passenger.GetComponent<FallowScript>().Target = Passenger.GetComponent<FallowScript>().DestinationTarget;
		passengers [Currentpassenger].GetComponent<Animator> ().Play ("GetOut");
	}

	public void shouting(){
		passengers [Currentpassenger].GetComponent<Animator> ().Play ("Fly");
	}

    public void passengergetin(){
        passengers [Currentpassenger].GetComponent<Animator> ().Play ("GetIn");
    }

    public void passengerwalk(){
		passengers [Currentpassenger].GetComponent<Animator> ().Play ("walk");
    }

    public void passengerRunning(){
		passengers [Currentpassenger].GetComponent<Animator> ().Play ("Running");
    }

    public void passengerDeath(){
		passengers [Currentpassenger].GetComponent<Animator> ().Play ("Death");
    }

    public void passengerIdle(){
		passengers [Currentpassenger].GetComponent<Animator> ().Play ("Idle");
    }

    /// <summary>
    /// Loads the current passenger's clip but leaves the source disabled; passengerrunaway is what
    /// enables it.
    /// </summary>
    public void defaultjob(){
        Passenger.GetComponent<AudioSource> ().enabled = false;
        Passenger.GetComponent<AudioSource> ().clip = passengersaudio [Currentpassenger];

    }

    /// <summary>
    /// Removes props left from a previous level, then spawns the current level's prefab at its own
    /// stored position.
    /// </summary>
    public void LevelPropEnable(){

        LevelPropsDestroy();

        Instantiate(LevelProps[PlayerPrefs.GetInt("SelectedLevel")],LevelProps[PlayerPrefs.GetInt("SelectedLevel")].transform.position,LevelProps[PlayerPrefs.GetInt("SelectedLevel")].transform.rotation);
    }
    public void LevelPropsDestroy(){
        // This search runs before Instantiate, so the new copy is not found and destroyed; every
        // other object with this tag is removed.
        GameObject[] Props = GameObject.FindGameObjectsWithTag("LevelProps");

        foreach (GameObject Prop in Props)
        {
            
                Destroy(Prop);
            
        }
    }

	/// <summary>
	/// The two camera toggles below always leave at most one of these cameras on; resetcams turns
	/// both off.
	/// </summary>
	public void passcam(){
		passengercamera.SetActive (true);
		carcamera.SetActive (false);
	}

	public void carcam(){
		passengercamera.SetActive (false);
		carcamera.SetActive (true);
	}

	public void resetcams(){
		passengercamera.SetActive (false);
		carcamera.SetActive (false);
	}

	public void LevelFinish()
	{
		
		BGM.SetActive (true);
		BGM.GetComponent<AudioSource> ().clip = levelcomplete;
		BGM.GetComponent<AudioSource> ().Play ();
		LevelComplete.SetActive (true);
		LevelFailedUI.SetActive (false);
		RccCanvas.SetActive (false);
		// Progress grows by at most one per win, capped at Levels.Length-1. With HighestLevel 2:
		// winning level 2 sets it to 3, winning level 5 also sets it to 3, and winning level 1
		// leaves it at 2.
		if (PlayerPrefs.GetInt ("SelectedLevel") >= PlayerPrefs.GetInt ("HighestLevel") ) {
			if(PlayerPrefs.GetInt ("HighestLevel") < (Levels.Length-1)){
			PlayerPrefs.SetInt ("HighestLevel", PlayerPrefs.GetInt ("HighestLevel") + 1);}
		}
	}

	public void LevelFailed()
	{
		BGM.SetActive (true);
		BGM.GetComponent<AudioSource> ().clip = levelcomplete;
		BGM.GetComponent<AudioSource> ().Play ();
		LevelComplete.SetActive (false);
		LevelFailedUI.SetActive (true);
		RccCanvas.SetActive (false);
		Settings.SetActive (false);
		store.SetActive (false);
	}

	public void Next()
	{

		BGM.SetActive (true);
		BGM.GetComponent<AudioSource> ().clip = levelselection;
		BGM.GetComponent<AudioSource> ().Play ();

		RccCanvas.SetActive (false);
		LevelSelection.SetActive (true);
		TaxiSelection.SetActive (false);
		Taxiselectioncamera.SetActive (false);
		LevelComplete.SetActive (false);
		LevelFailedUI.SetActive (false);
		MainMenu.SetActive (false);
		MainMenu_Cam.SetActive (false);
        Settings.SetActive (false);
		store.SetActive (false);
	}

	/// <summary>
	/// Each panel method below turns on its own panel and turns the others off. This one is also
	/// what Start opens with.
	/// </summary>
	public void MainMenuUI()
	{
		
		ratepopup.SetActive (false);
		BGM.SetActive (true);
		BGM.GetComponent<AudioSource> ().clip = Mainmenumusic;
		BGM.GetComponent<AudioSource> ().Play ();
		MainMenu.SetActive (true);
		MainMenu_Cam.SetActive (true);
		LevelSelection.SetActive (false);
		TaxiSelection.SetActive (false);
		LevelComplete.SetActive (false);
		LevelFailedUI.SetActive (false);
		RccCanvas.SetActive (false);
		Borders.SetActive (false);
		Settings.SetActive (false);
		store.SetActive (false);
	}

	public void StoreUI(){
		ratepopup.SetActive (false);
		BGM.SetActive (true);
		BGM.GetComponent<AudioSource> ().clip = Mainmenumusic;
		BGM.GetComponent<AudioSource> ().Play ();
		MainMenu.SetActive (false);
		MainMenu_Cam.SetActive (false);
		LevelSelection.SetActive (false);
		TaxiSelection.SetActive (false);
		LevelComplete.SetActive (false);
		LevelFailedUI.SetActive (false);
		RccCanvas.SetActive (false);
		Borders.SetActive (false);
		Settings.SetActive (false);
		store.SetActive (true);
	}

	public void BacktoMainMenuUI()
	{
		ratepopup.SetActive (false);
		// Sends the menu camera back to its menu path.
		MainMenuCamera.GetComponent<NewCameraMovement>().fourthmove();
		BGM.SetActive (true);
		BGM.GetComponent<AudioSource> ().clip = Mainmenumusic;
		BGM.GetComponent<AudioSource> ().Play ();
		MainMenu.SetActive (true);
		MainMenu_Cam.SetActive (true);
		LevelSelection.SetActive (false);
		TaxiSelection.SetActive (false);
		LevelComplete.SetActive (false);
		LevelFailedUI.SetActive (false);
		RccCanvas.SetActive (false);
		Borders.SetActive (false);
		Settings.SetActive (false);
		store.SetActive (false);
	}

	public void LevelSelectionUI()
	{
		ratepopup.SetActive (false);
		Borders.SetActive (true);


		// Removes the showroom car so it does not stay in the scene behind level selection.
		GameObject[] Cardisplays = GameObject.FindGameObjectsWithTag("Cardisplay");

		foreach (GameObject Cardisplay in Cardisplays)
		{
		   
				Destroy(Cardisplay);
		 
		}


        BGM.SetActive (true);
		BGM.GetComponent<AudioSource> ().clip = levelselection;
		BGM.GetComponent<AudioSource> ().Play ();


		MainMenu.SetActive (false);
		MainMenu_Cam.SetActive (false);
		LevelSelection.SetActive (true);
		TaxiSelection.SetActive (false);
		Taxiselectioncamera.SetActive (false);
		LevelComplete.SetActive (false);
		LevelFailedUI.SetActive (false);
		RccCanvas.SetActive (false);
		Settings.SetActive (false);
		store.SetActive (false);

	}

	public void TaxiSelectionUI()
	{
		ratepopup.SetActive (false);
		// Marking a click stops the camera's own timed move for three seconds, so thirdmove below
		// decides where the camera goes.
		NewCameraMovement.ncm.playclick ();

		Borders.SetActive (false);
		MainMenuCamera.GetComponent<NewCameraMovement>().thirdmove();
		
		BGM.SetActive (true);
		BGM.GetComponent<AudioSource> ().clip = levelselection;
		BGM.GetComponent<AudioSource> ().Play ();
		MainMenu.SetActive (false);
		LevelSelection.SetActive (false);
		LevelComplete.SetActive (false);
		LevelFailedUI.SetActive (false);
		RccCanvas.SetActive (false);
		TaxiSelection.SetActive (true);
		Settings.SetActive (false);
		store.SetActive (false);
        // Creates a showroom car at once, toggling carselect in the process.
        nextcar();
    }

    /// <summary>
    /// Maps each level to a passenger index. For example, level 0 gives 2 (female) and level 3
    /// gives 0. Levels outside 0–19 leave the previous value unchanged.
    /// </summary>
    public void Selectpassenger(){
		if (PlayerPrefs.GetInt ("SelectedLevel") == 0) {

			Currentpassenger = 2;

		} else if (PlayerPrefs.GetInt ("SelectedLevel") == 1) {
			Currentpassenger = 1;
		} else if (PlayerPrefs.GetInt ("SelectedLevel") == 2) {
			Currentpassenger = 2;
		} else if (PlayerPrefs.GetInt ("SelectedLevel") == 3) {
			Currentpassenger = 0;
		} else if (PlayerPrefs.GetInt ("SelectedLevel") == 4) {
			Currentpassenger = 1;
		} else if (PlayerPrefs.GetInt ("SelectedLevel") == 5) {
			Currentpassenger = 2;
		} else if (PlayerPrefs.GetInt ("SelectedLevel") == 6) {
			Currentpassenger = 0;
		} else if (PlayerPrefs.GetInt ("SelectedLevel") == 7) {
			Currentpassenger = 1;
		} else if (PlayerPrefs.GetInt ("SelectedLevel") == 8) {
			Currentpassenger = 2;
		} else if (PlayerPrefs.GetInt ("SelectedLevel") == 9) {
			Currentpassenger = 0;
		} else if (PlayerPrefs.GetInt ("SelectedLevel") == 10) {
			Currentpassenger = 2;

		} else if (PlayerPrefs.GetInt ("SelectedLevel") == 11) {
			Currentpassenger = 1;
		} else if (PlayerPrefs.GetInt ("SelectedLevel") == 12) {
			Currentpassenger = 2;
		} else if (PlayerPrefs.GetInt ("SelectedLevel") == 13) {
			Currentpassenger = 0;
		} else if (PlayerPrefs.GetInt ("SelectedLevel") == 14) {
			Currentpassenger = 1;
		} else if (PlayerPrefs.GetInt ("SelectedLevel") == 15) {
			Currentpassenger = 2;
		} else if (PlayerPrefs.GetInt ("SelectedLevel") == 16) {
			Currentpassenger = 0;
		} else if (PlayerPrefs.GetInt ("SelectedLevel") == 17) {
			Currentpassenger = 1;
		} else if (PlayerPrefs.GetInt ("SelectedLevel") == 18) {
			Currentpassenger = 2;
		} else if (PlayerPrefs.GetInt ("SelectedLevel") == 19) {
			Currentpassenger = 0;
		}
    }

    public void nextcar()
    {
                // Clears any showroom car first, so only one display car exists after the call.
                GameObject[] Cardisplays = GameObject.FindGameObjectsWithTag("Cardisplay");

        foreach (GameObject Cardisplay in Cardisplays)
        {
           
                Destroy(Cardisplay);
         
        }

        
        if(carselect == 0)
        {
            Instantiate(displaycar[0]);
            // Flips the selector, so the next call shows the other car.
            carselect = 1;

            if (PlayerPrefs.GetInt("Car1") == 1)
            {
                Debug.Log("yes working");
                buydisable();

                // SelectedCar is saved only when the shown car is owned; a locked car shows the
                // buy button instead.
                PlayerPrefs.SetInt("SelectedCar",0);
            }
            else{
                Debug.Log("sorry not working");
                buyenable();
            }
        }
        else if (carselect == 1)
        {
            Instantiate(displaycar[1]);
            carselect = 0;

            if (PlayerPrefs.GetInt("Car2") == 1)
            {
                buydisable();
                PlayerPrefs.SetInt("SelectedCar",1);
            }
            else{
                buyenable();
                
                // The rating popup can appear only while the second car is locked and the read
                // flag is the exact string "true".
                if(MTSReadXML.ratingpop == "true"){
                popupcheck();
                }
            }
        }
    }

    public void buycar(){
        // Needs at least 5000 coins. It unlocks and charges but does not change SelectedCar; that
        // happens only when nextcar next shows this car.
        if(PlayerPrefs.GetInt("TotalCoins")>= 5000){
        PlayerPrefs.SetInt("Car2",1);
        PlayerPrefs.SetInt("TotalCoins",PlayerPrefs.GetInt("TotalCoins")-5000);
        buydisable();
        }
    }

    public void buyenable(){
        touchtoselect.SetActive(false);
        buy.SetActive(true);
        select.SetActive(false);
    }

    public void buydisable(){
        touchtoselect.SetActive(true);
        buy.SetActive(false);
        select.SetActive(true);
    }

    public void rategame()
	{
		// Opens the game's store listing in an external browser or store app.
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.app");
	}

	public void moregames()
	{
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }

    public void popupcheck(){
        // Once rated, the popup stays hidden. Otherwise each call toggles its visibility.
        if(PlayerPrefs.GetInt("AlreadyRated")==1){
            ratepopup.SetActive(false);
        }
        else if(ratepopup.activeSelf==false){ratepopup.SetActive(true);}
        else if(ratepopup.activeSelf==true){ratepopup.SetActive(false);}
    }

    public void ratedgame(){
        ratepopup.SetActive(false);
        PlayerPrefs.SetInt("Car1",1);
        // Rating unlocks the Car1–Car5 flags and records AlreadyRated, so popupcheck never shows
        // the popup again.
        PlayerPrefs.SetInt("Car2",1);
        PlayerPrefs.SetInt("Car3",1);
        PlayerPrefs.SetInt("Car4",1);
        PlayerPrefs.SetInt("Car5",1);
        PlayerPrefs.SetInt("AlreadyRated",1);

        // Refreshes the showroom. Because nextcar flips carselect, the display switches to the
        // other car.
        nextcar();
    }
}
