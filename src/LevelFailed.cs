/*
 * When an object named "Collider(Clone)" stays inside this trigger, it stops the scream meter,
 * lets the passenger out and hides the HUD. Five seconds later it sends the passenger running and
 * shows the failure screen.
 */
using UnityEngine;

public class LevelFailed : MonoBehaviour {

  
    public GameObject car;
	// Use this for initialization
	void Start () {
        car= GameObject.Find("E36");
    }



    void OnTriggerStay(Collider col)
    {

        if (car == null)
        {
            car= GameObject.Find("E36");
        }

        if (col.name == "Collider(Clone)")
        {
            car.GetComponent<ScreamMeterScript>().enabled = false;
            GameControllerScript.gcs.passenger();
			gameObject.GetComponents<BoxCollider>()[1].enabled = false;


            GameControllerScript.gcs.RccCanvas.SetActive(false);
            car.GetComponent<Rigidbody>().velocity = Vector3.zero;
            // The delay leaves time for the passenger's exit animation before it runs away and the
            // failure screen appears.
            Invoke("RunTowardstarget", 5);
        }

    }

    public void RunTowardstarget()
    {
		car.GetComponent<Rigidbody>().isKinematic=false;
		car.GetComponent<Rigidbody>().velocity = Vector3.zero;
        GameControllerScript.gcs.passengerrunaway();
        GameControllerScript.gcs.LevelFailed();
    }

}
