/*
 * Cancels the first quit request and shows a confirmation prompt; while that prompt exists in
 * checker, a later quit goes through.
 */
using UnityEngine;

public class MakeSureTheyreSure : MonoBehaviour {

    public GameObject AREYOUSURE;
    GameObject checker;
    

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnApplicationQuit()
    {
        if (checker == null)
        {
            Application.CancelQuit();
            checker = Instantiate(AREYOUSURE) as GameObject;
        }
            
    }
}
