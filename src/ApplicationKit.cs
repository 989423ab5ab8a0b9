/*
 * Thin wrappers that let UI events quit, open a URL or load a scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ApplicationKit : MonoBehaviour {
	public void ExitApplication()
	{
		Application.Quit ();
	}

	public void OpenURL(string str)
	{
		Application.OpenURL (str);
	}

	public void LoadScene(string scene)
	{
		// The target scene name is written to PlayerPrefs under "LoadingLevel" before the scene
		// switch.
		PlayerPrefs.SetString ("LoadingLevel", scene);
		SceneManager.LoadScene (scene);
	}
}
