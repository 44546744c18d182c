/*
 * Moves the menu camera through a state machine of waypoints: Start puts it at point1, and timed
 * Invokes then advance it through move2 and move3. Other scripts jump to move4 through thirdmove
 * (showroom) and back to move2 through fourthmove, using the static handle. While clicked is true,
 * the timed advance is suppressed.
 */
using UnityEngine;

public class NewCameraMovement : MonoBehaviour {

    public enum animstate{
        move1,
        move2,
        move3,
        move4
      
    };

    public GameObject Menu;
    public GameObject point1;
    public GameObject point2;
    public GameObject point3;
    public GameObject point4;
    public GameObject point5;
    public GameObject driftcar1;
    public GameObject driftcar2;

    public float speed;
    public bool clicked;

    animstate astate;
    public static NewCameraMovement ncm;
	// Use this for initialization
	void Start () {
        ncm = this;

        driftcar1.SetActive(false);
        driftcar2.SetActive(false);


        Menu.SetActive(false);
        GetComponent<Camera>().transform.position = point1.transform.position;
        transform.rotation = point1.transform.rotation;
        astate = animstate.move1;
        Invoke("firstmove" , 2);
    }
    // Update is called once per frame
    void Update () {
		if(astate == animstate.move1){
            transform.rotation = point1.transform.rotation;
            // Lerping from the current position by speed*deltaTime covers a fixed fraction of the
            // remaining gap each frame, so the camera slows near the target and never quite lands
            // on it. With speed 2 at 60 frames per second, each frame closes about 3.3% of the
            // gap.
            transform.position = Vector3.Lerp(transform.position ,  point2.transform.position , speed * Time.deltaTime);
            
        }
        if(astate == animstate.move2){
            Menu.SetActive(true);
            transform.position = Vector3.Lerp(transform.position ,  point3.transform.position , speed * Time.deltaTime );
            transform.rotation = Quaternion.Lerp(transform.rotation, point3.transform.rotation, speed * Time.deltaTime);
        }
        if(astate == animstate.move3){
            // Dividing by 100 makes this leg a very slow drift; at speed 2 it closes about 0.03%
            // of the gap per frame.
            transform.position = Vector3.Lerp(transform.position ,  point4.transform.position , (speed/100) * Time.deltaTime );
        }
        if(astate == animstate.move4){
            transform.position = Vector3.Lerp(transform.position ,  point5.transform.position , speed * Time.deltaTime );
            transform.rotation = Quaternion.Lerp(transform.rotation, point5.transform.rotation, speed * Time.deltaTime);
        }
        
	}

    public void firstmove(){
        astate = animstate.move2;
        // secondmove is queued only if no click is pending. It checks clicked again when it fires,
        // because playclick may have been called during the wait.
        if(!clicked){
        Invoke("secondmove",2);
        }
        driftcar1.SetActive(true);
        driftcar2.SetActive(true);
    }

    public void secondmove(){
        if(!clicked){
        astate = animstate.move3;}
    }

    public void thirdmove(){
        astate = animstate.move4;
    }
    public void fourthmove(){
        astate = animstate.move2;
    }

    public void playclick(){
        clicked = true;
        // The click block lasts three seconds and then clears itself.
        Invoke("resetclick",3);
    }

    public void resetclick(){
        clicked = false;
    }

     
}
