using UnityEngine;
using UnityEngine.UI;

public class TransitionFade : MonoBehaviour {

    //Called every frame of the one-second wait before a scene change; each call darkens the fade image
    //by one frame's share, so it is fully dark when the next scene loads.
    public void FadeOut()
    {
        GetComponent<Image>().color += new Color(0, 0, 0, Time.deltaTime);
    }
}
