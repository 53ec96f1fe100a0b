using UnityEngine;

public class DiscardLogic : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Any object tagged Card is destroyed when it reaches the discard zone.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Card")
        {
            Destroy(other.gameObject);
        }
    }
}
