using UnityEngine;

public class LoadingHex : MonoBehaviour {

    private bool spinning;

	// Use this for initialization
	void Start () {
        spinning = false;
	}

    // Update is called once per frame
    void Update() {
        // After StopLoading, the hex keeps turning 2 degrees per frame until it is close to
        // upright, so it never stops partway through a turn.
        if (spinning == false)
        {
            // The angle read back may miss 0 by a little, so the hex stops within one degree of it.
            if (this.transform.rotation.eulerAngles.z > 1.0f && this.transform.rotation.eulerAngles.z < 359.0f)
            {
                this.transform.Rotate(new Vector3(0, 0, -2.0f));
            }
        } else
        {
            this.transform.Rotate(new Vector3(0, 0, -2.0f));
        }
	}

    public void StartLoading()
    {
        spinning = true;
    }

    public void StopLoading()
    {
        spinning = false;
    }
}
