using UnityEngine;

public class LODMaterial : MonoBehaviour {
	public Material[] materials;

	void Start () {
		Check ();
	}

	public void Check()
	{
		GetComponent<Renderer> ().material = materials [Mathf.Min (QualitySettings.GetQualityLevel (), materials.Length - 1)];
	}
}
