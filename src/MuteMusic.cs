using UnityEngine;

/// <summary>
/// Has no behaviour; the mute toggles live in PauseLogic and SettingsLogic.
/// </summary>
public class MuteMusic : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
