/*
 * Stores arrays in PlayerPrefs as a count key plus one key per element, e.g. SetInt("x", {4, 7})
 * writes x_count=2, x_0=4 and x_1=7; each Get reads the same keys back.
 */
using UnityEngine;

public class PlayerPrefsArray {
	// FLOAT -------------------------------------------------------------------------
	public static void SetFloat(string name, float[] array) {
		// Writing a shorter array leaves the old higher-index keys in place, but the new count
		// stops Get from reading them.
		PlayerPrefs.SetInt (name + "_count", array.Length);
		// The index advances inside array[i++], so each element is written once under its own
		// position.
		for(int i = 0; i < array.Length; )
			PlayerPrefs.SetFloat(name + "_" + i, array[i++]);
	}
	public static float[] GetFloat(string name) {
		int count = PlayerPrefs.GetInt (name + "_count");

		// A missing count reads as 0, so an unsaved name gives an empty array.
		if (count == 0)
			return new float[0];

		var array  = new float[count];
		for(int i = 0; i < array.Length; ++i)
			array[i] = PlayerPrefs.GetFloat(name + "_" + i);
		return array;
	}

	// INTEGER -------------------------------------------------------------------------
	public static void SetInt(string name, int[] array) {
		PlayerPrefs.SetInt (name + "_count", array.Length);
		for(int i = 0; i < array.Length; )
			PlayerPrefs.SetInt(name + "_" + i, array[i++]);
	}
	public static int[] GetInt(string name) {
		int count = PlayerPrefs.GetInt (name + "_count");

		if (count == 0)
			return new int[0];

		var array  = new int[count];
		for(int i = 0; i < array.Length; ++i)
			array[i] = PlayerPrefs.GetInt(name + "_" + i);
		return array;
	}

	// STRING -------------------------------------------------------------------------
	public static void SetString(string name, string[] array) {
		PlayerPrefs.SetInt (name + "_count", array.Length);
		for(int i = 0; i < array.Length; )
			PlayerPrefs.SetString(name + "_" + i, array[i++]);
	}
	public static string[] GetString(string name) {
		int count = PlayerPrefs.GetInt (name + "_count");

		if (count == 0)
			return new string[0];

		var array  = new string[count];
		for(int i = 0; i < array.Length; ++i)
			array[i] = PlayerPrefs.GetString(name + "_" + i);
		return array;
	}
}
