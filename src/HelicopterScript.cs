/*
 * Fades this object's audio in steps by its distance to the object tagged "Player": 1 within 5
 * units, then down by 0.2 per band out to 0 beyond 40.
 */
using UnityEngine;

public class HelicopterScript : MonoBehaviour {

    public GameObject Car;

	// Use this for initialization
	void Start () {
        Car = GameObject.FindGameObjectWithTag("Player");
    }
	
	// Update is called once per frame
	void Update () {
        // Looks the object up again whenever the reference is null, for example after the tagged
        // object has been destroyed.
        if(Car==null){
            Car = GameObject.FindGameObjectWithTag("Player");
        }
        // Distances of exactly 5, 10, 20, 30 or 40 match no branch and keep the previous volume.
        if(Vector3.Distance(transform.position,Car.transform.position)<5){
            GetComponent<AudioSource>().volume=1;
        }

        if(Vector3.Distance(transform.position,Car.transform.position)>5 && Vector3.Distance(transform.position,Car.transform.position)<10){
            GetComponent<AudioSource>().volume=0.8f;
        }

        if(Vector3.Distance(transform.position,Car.transform.position)>10 && Vector3.Distance(transform.position,Car.transform.position)<20){
            GetComponent<AudioSource>().volume=0.6f;
        }

        if(Vector3.Distance(transform.position,Car.transform.position)>20 && Vector3.Distance(transform.position,Car.transform.position)<30){
            GetComponent<AudioSource>().volume=0.4f;
        }

        // At 35 units, only this band matches, so the volume becomes 0.2.
        if(Vector3.Distance(transform.position,Car.transform.position)>30 && Vector3.Distance(transform.position,Car.transform.position)<40)
        {
            GetComponent<AudioSource>().volume=0.2f;
        }

        if(Vector3.Distance(transform.position,Car.transform.position)>40){
            GetComponent<AudioSource>().volume=0;
        }

    }
}
