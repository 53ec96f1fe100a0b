/*
 * Shows a rank picture on this object's UI Image, picked from six tier sprites according to the
 * player's stored MMR. It does this by itself at Start only in the Matchmaking scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SetAvatar : MonoBehaviour {
    private Image avatar;

    //Our tier images
    public Sprite tier1;
    public Sprite tier2;
    public Sprite tier3;
    public Sprite tier4;
    public Sprite tier5;
    public Sprite tier6;


    // Use this for initialization
    void Start () {
        avatar = this.gameObject.GetComponent<Image>();
        if (SceneManager.GetActiveScene().name == "Matchmaking")
        {
            SetMyImage();
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetMyImage()
    {
        int playerMMR = PlayerPrefs.GetInt("MMR");
        // Each 50 MMR above 1000 is one tier, clamped to 1–6. 1000 gives 1, and 1149 gives
        // (149/50)+1 = 3. 980 gives 1 because integer division truncates toward zero. 1300 gives
        // 7, which is clamped to 6. A missing key reads as 0, which gives -19 and is clamped to 1.
        int tier = ((playerMMR - 1000) / 50) + 1;
        if(tier < 1)
        {
            tier = 1;
        }
        else if(tier > 6)
        {
            tier = 6;
        }
        SetImage(tier);
    }

    public void SetImage(int imageNum)
    {
        // A value outside 1–6 keeps the current sprite.
        switch(imageNum)
        {
            case 1:
                avatar.sprite = tier1;
                break;
            case 2:
                avatar.sprite = tier2;
                break;
            case 3:
                avatar.sprite = tier3;
                break;
            case 4:
                avatar.sprite = tier4;
                break;
            case 5:
                avatar.sprite = tier5;
                break;
            case 6:
                avatar.sprite = tier6;
                break;
            default:
                break;
        }
    }
}
