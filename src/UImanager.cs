/*
 * Button handlers that load scenes by name, open store pages, or quit the app.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UImanager : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	//load main
	public void mathGame()
	{

		// Restaurant loads this same scene.
		Application.LoadLevel("MainScene");
	}
	
	//load main
	public void Restaurant()
	{

		Application.LoadLevel("MainScene");
	}

	//load main menu
	
	public void Home()
	{
		Application.LoadLevel("main menu");
	}
	
	public void Help()
	{
		Application.LoadLevel("Help");
	}

	public void More()
	{
		Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID"); 
	}
		
	public void review()
	{
		// The listing address follows the running build's own identifier.
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier); 
	}
	public void Quit()
	{
		// Ignored in the editor; only built players close.
		Application.Quit();
		
	}
	
}
