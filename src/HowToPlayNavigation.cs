/*
 * Steps through four tutorial images with the left and right arrow keys, keeping slide between 1
 * and 4.
 */
using UnityEngine;
using UnityEngine.UI;

public class HowToPlayNavigation : MonoBehaviour {

    private int slide;
    public Sprite Tutorial1;
    public Sprite Tutorial2;
    public Sprite Tutorial3;
    public Sprite Tutorial4;

	// Use this for initialization
	void Start () {
        slide = 1;

    }
	
	// Update is called once per frame
	void Update () {
        // Bounds are checked before stepping, so Right on slide 4 or Left on slide 1 does nothing.
        if (Input.GetKeyDown(KeyCode.RightArrow) && slide < 4)
        {
          slide++;
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow) && slide > 1)
        {
            slide--;
        }
        // The sprite is set from slide on every frame, so changing slide is all it takes to change
        // the image.
        switch (slide)
        {
            case 1:
                gameObject.GetComponent<Image>().sprite = Tutorial1;
                break;
            case 2:
                gameObject.GetComponent<Image>().sprite = Tutorial2;
                break;
            case 3:
                gameObject.GetComponent<Image>().sprite = Tutorial3;
                break;
            case 4:
                gameObject.GetComponent<Image>().sprite = Tutorial4;
                break;
            default:
                break;

        }

    }

}
