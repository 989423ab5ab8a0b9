/*
 * Applies one of the prefab's color or texture materials, chosen by isTexture and
 * currentMaterialIndex, to the bus body and every door.
 */
using UnityEngine;
public class MaterialLoader : MonoBehaviour {
	public GameObject busBody;
	public GameObject [] busDoors;
	public bool isTexture;
	public int currentMaterialIndex;
	public Material [] textures;
	public Material [] colors;
	Renderer render;
	void Awake ()
	{
		// Awake runs during Instantiate for an active prefab, so callers can set fields and call
		// LoadMaterial right after instantiating.
		render = busBody.GetComponent<Renderer>();
	}
	public void LoadMaterial()
	{
		Debug.Log ("Material Loader : Material Loaded");
		if (isTexture) {
			// An empty array leaves the current materials untouched.
			if (textures.Length > 0) {
				render.material = textures [currentMaterialIndex];
				foreach (var element in busDoors) {
					element.GetComponent<Renderer> ().material = textures [currentMaterialIndex];
				}
			}
		} else {
			if (colors.Length > 0) {
				render.material = colors [currentMaterialIndex];
				foreach (var element in busDoors) {
					element.GetComponent<Renderer> ().material = colors [currentMaterialIndex];
				}
			}
		}

	}

}
