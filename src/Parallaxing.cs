using UnityEngine;
using System.Collections;

public class Parallaxing : MonoBehaviour {

    public Transform[] backgrounds;			// Array (list) of all the back- and foregrounds to be parallaxed
	private float[] parallaxScales;			// The proportion of the camera's movement to move the backgrounds by all camera used. wiithout subCam
	[Range(0f, 0.2f)]
	public float smoothing = 1f;            // How smooth the parallax is going to be. Make sure to set this above 0
	private Transform cam;                  // Reference to the main cameras transform
	
	private Vector3 previousCamPos;         // Stores the position of the camera in the previous frame
	public Transform fixBG;
	
	void Awake () {	
		cam = AppManager.gameCam.transform;// Store the object that the camera is attached to and store it in cam
	}

	void Start () {
		GlobalEventManager.AddListener("RESTART", OnRestart, this);
		previousCamPos =  cam.position;// Set the previousCamPos to the camera's position at the start
		parallaxScales = new float[backgrounds.Length];// Set up an array where there is one item inside it for every background to be parallaxed selected in the inspector
		for(int i = 0; i < backgrounds.Length; i++){// For each background
			parallaxScales[i] = backgrounds[i].position.z;// How fast a BG moves is determined by how far back it is. The closer the scene back is to the camera, the bigger the proportion multiplier.
		}
	}

	public void OnDestroy() {
		GlobalEventManager.RemoveListenerOnDestroy("RESTART", OnRestart, this);
	}

	public int restartIndex;
	public void OnRestart() {
		restartIndex ++;
		previousCamPos = cam.position;
		StartCoroutine ("RestartGame2");
	}

	IEnumerator RestartGame2() {
		yield return null;
		previousCamPos = cam.position;
		ResetRestartIndex ();
	}

	void ResetRestartIndex(){
		restartIndex =1;
	}
	
	void Update () {
		for(int i = 0; i < backgrounds.Length; i++){// For each background
			parallaxScales[i] = backgrounds[i].position.z;// How fast a BG moves is determined by how far back it is. The closer the scene back is to the camera, the bigger the proportion multiplier.
		}
		/////////////////////////////////////CODES TO AVOID PARALLAX ERROR WHEN RESETTING/////////////////////////////////////
		if (restartIndex >= 2) {
			previousCamPos = cam.position;
		}

		for(int i = 0; i < backgrounds.Length; i++){// For each background
			float parallax = 0;
			float backgroundTargetPosX = previousCamPos.x - cam.position.x;
			//Check if this prefab is far bg or not
			if (parallaxScales [i] < 0) {
				parallax = (backgroundTargetPosX) * System.Math.Abs (parallaxScales [i]);
			} else {
				parallax = -(backgroundTargetPosX) * System.Math.Abs (parallaxScales [i]);
			}
			parallax *= smoothing;
			backgrounds [i].position = new Vector3 (backgrounds [i].position.x + parallax, backgrounds [i].position.y, backgrounds [i].position.z);
		}

	
		if (fixBG) {
		    float parallax2 = previousCamPos.y - cam.position.y;
			fixBG.position = new Vector3(fixBG.position.x, fixBG.position.y + parallax2/ fixBG.localPosition.z, fixBG.position.z);
		}

		previousCamPos = cam.position;// Set the previousCamPos to the camera's position at the end
	}
}
