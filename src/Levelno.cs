using UnityEngine;

/// <summary>
/// Level select button; shows its lock while its number is above HighestLevel.
/// </summary>
public class Levelno : MonoBehaviour {

    public int no;
    public GameObject levellock;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if(no <= PlayerPrefs.GetInt("HighestLevel")){
            levellock.SetActive(false);
        }else{
            levellock.SetActive(true);
        }
	}
}
