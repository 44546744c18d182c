/*
 * Stops the intro animation and, five seconds later, plays the horn and shows the menu.
 */
using UnityEngine;

public class MainMenuAnimation : MonoBehaviour {

    public GameObject title;
    public GameObject Carsdisp;

    public GameObject menu;
    public AudioSource audiosource;
    public AudioClip horn;
	// Use this for initialization
	void Start () {
		
	}
	
    public void continuemenu(){
        GetComponent<Animator>().enabled=false;
        Invoke("MenuStart",5);
    }

    public void MenuStart(){
        audiosource.PlayOneShot(horn);
        // The same clip is started twice in a row, and the two copies overlap.
        audiosource.PlayOneShot(horn);
        menu.SetActive(true);
    }
	
}
