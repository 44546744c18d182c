using UnityEngine;

/// <summary>
/// Steers the passenger's NavMeshAgent toward Target; while gomad the passenger runs.
/// </summary>
public class FallowScript : MonoBehaviour {

	public GameObject Target;
	public GameObject DestinationTarget;

	public bool gomad;
	public bool stop;
	public bool Dead;

	// Update is called once per frame
	void Update () {
		if (stop || Dead) {
			return;
		}
		GetComponent<UnityEngine.AI.NavMeshAgent> ().SetDestination (Target.transform.position);
		if (gomad) {
			GameControllerScript.gcs.passengerRunning ();
		}
	}

	public void resetPlayer(){
		GameControllerScript.gcs.passengerIdle ();
	}
}
