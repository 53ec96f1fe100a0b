using System.IO;
using System.Net;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class AreYouSureYoureSure : MonoBehaviour {
	public string root = "http://203.0.113.10:4200/app";

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
		// Hides the quit confirmation canvas whenever it is found active, so it stays hidden every
		// frame.
		GameObject areYouSure = GameObject.Find("QuitGameCanvas");
		if(areYouSure != null && areYouSure.activeSelf)
		{
			areYouSure.SetActive(false);
		}
	}

	/// <summary>
	/// Runs the logout request only when a session is stored; the request blocks until the response
	/// arrives, and the quit happens after it either way, even when the server can't be reached.
	/// </summary>
	public void YESIMSURE(){
        if (PlayerPrefs.GetString("Session") != string.Empty){
            string url = root + "/account/logout";

            // The session and token go in the request's body, not its address.
            string form = "Session=" + PlayerPrefs.GetString("Session");
            form += "&Token=" + PlayerPrefs.GetString("Token");

            WebRequest req = WebRequest.Create(url);
            req.Credentials = CredentialCache.DefaultCredentials;
            req.Method = "POST";
            req.ContentType = "application/x-www-form-urlencoded";
            byte[] body = Encoding.UTF8.GetBytes(form);

            try {
                Stream reqStream = req.GetRequestStream();
                reqStream.Write(body, 0, body.Length);
                reqStream.Close();

                // The response is closed straight away; only the round trip matters, its body is never
                // read.
                WebResponse resp = req.GetResponse();
                resp.Close();
            } catch (WebException) {
            }
        }

        Application.Quit();
	}

	public void NONONOSTOP(){
        // Destroys the parent object one tenth of a second later rather than this frame.
        Destroy(transform.parent.gameObject, 0.1f);
	}
}
