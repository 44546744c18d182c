using UnityEngine;

/// <summary>
/// The passenger's scream meter on the taxi; the game resets it at each level and switches it off
/// when the ride ends.
/// </summary>
public class ScreamMeterScript : MonoBehaviour {

	public bool femalepass;
	public float scaremeter;

	public void resetScaremeter(){
		scaremeter = 0;
	}
}
