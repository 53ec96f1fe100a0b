/*
 * Plays the AudioSource on this object, stopping it while either mute preference is set and
 * resuming from the saved position once both are 0. Once playback passes 24 seconds it rewinds to
 * zero, and in the Minigame scene it first swaps to a random one of three clips.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioLoop23sec : MonoBehaviour {
	
    //Variables
    private AudioSource source;
    public AudioClip music1;
    public AudioClip music2;
    public AudioClip music3;

    /// <summary>
    /// Holds the playback position saved when muting, which is where playback resumes; it is reset
    /// to 0 on each 24-second rewind.
    /// </summary>
    float timekeep;
    // Use this for initialization
	void Start () {

        source = gameObject.GetComponent<AudioSource>();
        timekeep = 0;
	}

    // Update is called once per frame
    void Update()
    {
        // Either mute flag stops playback; the position is saved first, while it still plays, so
        // unmuting resumes where it left off.
        if (PlayerPrefs.GetInt("MuteMusic") == 1 || PlayerPrefs.GetInt("MuteSound") == 1)
        {
            if (source.isPlaying)
                timekeep = source.time;
            source.Stop();
            return;
        }
        if (PlayerPrefs.GetInt("MuteMusic") == 0 && PlayerPrefs.GetInt("MuteSound") == 0)
        {
            if (!source.isPlaying)
            {
                source.Play();
                source.time = timekeep;
            }
        }
        if (source.time >= 24.0f)
        {
            if (SceneManager.GetActiveScene().name == "Minigame")
            {
                // The integer form of Random.Range excludes its upper bound, so MusicCheck is 1, 2
                // or 3 and the default case is never reached.
                int MusicCheck = Random.Range(1, 4);
                switch (MusicCheck)
                {
                    case 1:
                        source.clip = music1;
                        break;
                    case 2:
                        source.clip = music2;
                        break;
                    case 3:
                        source.clip = music3;
                        break;
                    default:
                        break;
                }
            }
            // Both values are zeroed, so if the source is stopped on a later frame, Play resumes
            // at 0 rather than at an old saved position.
            source.time = 0;
            timekeep = 0;
        }
    }
}
