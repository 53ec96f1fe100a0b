/*
 * Moves this object to the mouse's world position each frame and records in HoveringOverCard
 * whether its trigger overlaps a hand card; CardInteraction reads this flag when deciding whether
 * to clear a selection.
 */
using UnityEngine;

public class Cursor : MonoBehaviour {

    private Vector3 mousepos;
    public bool HoveringOverCard;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Offsets the point half a unit right of the pointer and flattens z to 0.
        mousepos += new Vector3(.5f, 0, 0);
        mousepos.z = 0.0f;
        transform.position = mousepos;
	}
    void OnTriggerStay2D(Collider2D other)
    {
        // With several overlapping colliders, the last one reported in a step decides the flag,
        // and leaving any of them clears it.
        if(other.GetComponent<CardIdentity>() != null && other.GetComponent<CardIdentity>().HandCard){
            HoveringOverCard = true;
        }
        else{
            HoveringOverCard = false;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        HoveringOverCard = false;
    }

}
