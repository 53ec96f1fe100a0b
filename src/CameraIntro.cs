using UnityEngine;

public class CameraIntro : MonoBehaviour {
    public GameObject focuspoint;
    public float leftOffset;
	// Use this for initialization
	void Start () {
        // Starts the camera shifted by leftOffset, then it slides right 0.1 per frame until x
        // reaches 0.
        transform.position += new Vector3(leftOffset, 0, 0);
	}
	
	// Update is called once per frame
	void Update () {

        transform.LookAt(focuspoint.transform.position);
        if (transform.position.x < 0)
        {
            transform.position += new Vector3(.1f, 0, 0);
        }
	}
}
