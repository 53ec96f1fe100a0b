/*
 * Checks the login form and passes valid input to HexakisClient, which reports results back
 * through ConfirmationMessage and ErrorMessage on the same errorText. Both paths need a name and
 * password of 8 to 20 characters inclusive, and creating an account also needs a matching verify
 * field.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoginScreenMinigame : MonoBehaviour {

    public GameObject nameField;
    public GameObject passField;
    public GameObject verifyField;
    public GameObject errorText;
    public GameObject loadingHex;

    // Use this for initialization
    void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Login empties and hides the verify field, so moving from account creation back to login
    /// leaves no stale confirmation text in it.
    /// </summary>
    public void Login()
    {
        verifyField.GetComponent<InputField>().text = string.Empty;
        verifyField.gameObject.SetActive(false);
        string username = nameField.GetComponent<InputField>().text;
        string password = passField.GetComponent<InputField>().text;

        // Example: an 8-character name with a 21-character password fails this check and no
        // request is sent.
        if (username.Length >= 8 && username.Length <= 20 && password.Length >= 8 && password.Length <= 20)
        {
             // LogIn blocks until the server answers, then either loads Matchmaking or writes the
             // reason through ErrorMessage.
             loadingHex.GetComponent<LoadingHex>().StartLoading();
            errorText.GetComponent<Text>().text = "Logging in...";
            errorText.GetComponent<Text>().color = Color.green;
            GetComponentInParent<HexakisClient>().LogIn(username, password);
        }
        else
        {
            errorText.GetComponent<Text>().text = "Username and Password must be between 8 and 20 characters!";
            errorText.GetComponent<Text>().color = Color.red;
        }

    }

    public void NewUser()
    {

        // The first press only reveals the verify field: with a valid name and password and an
        // empty verify field, no branch below shows a message or sends a request.
        verifyField.gameObject.SetActive(true);
        string username = nameField.GetComponent<InputField>().text;
        string password = passField.GetComponent<InputField>().text;
        string verifyPass = verifyField.GetComponent<InputField>().text;

        if (username.Length >= 8 && username.Length <= 20 && password.Length >= 8 && password.Length <= 20)
        { 
            if (verifyPass.Length >= 8 && verifyPass.Length <= 20)
            {
                // Only an exact match between the two password fields sends CreateAccount.
                if (verifyPass == password)
                {
                    errorText.GetComponent<Text>().text = "Creating User Account...";
                    errorText.GetComponent<Text>().color = Color.green;
                    GetComponentInParent<HexakisClient>().CreateAccount(username, password);
                }
                else
                {
                    errorText.GetComponent<Text>().text = "Passwords don't match!";
                    errorText.GetComponent<Text>().color = Color.red;
                }
            }
            else if (verifyPass.Length > 0)
            {
                errorText.GetComponent<Text>().text = "Username and Password must be between 8 and 20 characters!";
                errorText.GetComponent<Text>().color = Color.red;
            }
        }
        else
        {
            errorText.GetComponent<Text>().text = "Username and Password must be between 8 and 20 characters!";
            errorText.GetComponent<Text>().color = Color.red;
        }
    }

    void StartGame()
    {
        SceneManager.LoadScene("Minigame");
    }

    public void ConfirmationMessage(string message) {
        errorText.GetComponent<Text>().color = Color.green;
        errorText.GetComponent<Text>().text = message;
    }

    public void ErrorMessage(string message) {
        errorText.GetComponent<Text>().color = Color.red;
        errorText.GetComponent<Text>().text = message;
    }
    public void ClearMessage() {
        errorText.GetComponent<Text>().text = " ";
    }
    
    public void MainMenu()
    {
        SceneManager.LoadScene("Main Menu");
    }
}
