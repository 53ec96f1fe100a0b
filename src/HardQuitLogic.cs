using UnityEngine;

public class HardQuitLogic : MonoBehaviour {

    public Canvas HardQuitCanvas;

    // Use this for initialization
    void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnApplicationQuit()
    {
            // This runs during shutdown, so the canvas may never be drawn.
            HardQuitCanvas.enabled = true;
    }
}
