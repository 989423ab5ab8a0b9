/*
 * Translates on-screen UI Text using a '@'-separated table in which column 0 holds the source
 * phrase and each further column holds one language. Start parses the table; then, for any
 * language other than 0, it replaces the first matching phrase in every Text and scales its font.
 * SetLang restores the saved originals before applying another language. The static dictionary
 * exposes the current language's phrase map.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class Dil : MonoBehaviour {
	public TextAsset csvFile;
	/// <summary>
	/// Font scale for the current language, taken from the table's "font_size" entry in percent;
	/// for example, "90" gives 0.9. It keeps its previous value if that entry is missing or not a
	/// number.
	/// </summary>
	float fontsize=1;

	int langId;

	/// <summary>
	/// Table rows, sorted by source-phrase length with the longest first.
	/// </summary>
	List <List<string>> diction;
	
	public static Dictionary<string, string> dictionary= new Dictionary<string, string>(); 

	bool translated = false;

	/// <summary>
	/// Original strings of translated texts, kept so that UpdateTextsBack can undo a translation.
	/// </summary>
	List<SafeText> texts;


	int totalCount=0;
	int translatedCount=0;

	void Start () {
		Debug.Log("### Dil Sistemi ###");
		
		langId = Database.Instance.Lang;

		ProcessCSV ();
		
		UpdateTexts();

		
		Debug.Log("# Dil Sistemi Istatistik");
		Debug.Log("Kutuphane Boyutu : "+diction.Count);
		Debug.Log("Dil Sayisi : "+diction[0].Count);
		Debug.Log("Toplam : "+totalCount);
		Debug.Log("Cevirilen : "+translatedCount);
		Debug.Log("Cevirilemeyen : "+(totalCount-translatedCount));
		Debug.Log("### -SON- Dil Sistemi ###");
	}

	void UpdateTexts()
	{
		// Language 0 is the source column, so nothing is replaced and the dictionary is left as it
		// was.
		if (langId == 0)
			return;
		UpdateDictionary ();
		texts = new List <SafeText>();
		try{
		fontsize = int.Parse(dictionary["font_size"])/100f;

		}catch(System.Exception e){
			Debug.Log ("HATA:" + e);
		}
		// FindObjectsOfTypeAll also returns inactive Text objects, so hidden UI is translated too.
		Text[] ts = Resources.FindObjectsOfTypeAll<Text> ();
			foreach (var o in ts)
			Process (o);
		translated = true;
		
	}

	void UpdateTextsBack() {
		if (!translated)
			return;
		foreach (var o in texts) {
			o.text.text = o.first;
			// Dividing by the same factor reverses the earlier scaling up to integer truncation;
			// for example, 30 × 0.9 gives 27, and 27 / 0.9 gives 30.
			o.text.fontSize = (int)(o.text.fontSize / fontsize);
		}
		translated = false;
	}

	void Process(Text txt)
	{
		totalCount++;
		string s = txt.text;
		// Because rows are sorted longest first, a longer phrase wins over a shorter one it
		// contains, such as "Play Again" over "Play". Only the first matching phrase in a text is
		// replaced.
		for (int i = 0; i < diction.Count; i++) {
			if (s.IndexOf(diction[i][0]) != -1)
			{
				translatedCount++;
				texts.Add(new SafeText(txt,txt.text));
				txt.text = s.Replace(diction[i][0],diction[i][langId]);
					txt.fontSize = (int)(txt.fontSize*fontsize);
				return;
			}
		}
		
		Debug.Log ("[HATA] Dil verisi bulunamadı ["+txt.text + "] Dil no:" + langId);
	}

	void ProcessCSV()
	{
		string data;
		data = csvFile.ToString();
		// Splitting on both '\r' and '\n' leaves empty entries for CRLF line ends, which the loop
		// skips.
		string[] rows = data.Split(new char[] {'\r','\n'});
		int rowcount = 0;
		diction = new List <List<string>>();
		bool first = true;
		int firstcols = 0;
		foreach (string r in rows) {
			if (r.Length == 0)
				continue;
			List <string> col = new List <string>();
			// Every row must have as many columns as the first row; otherwise parsing throws with
			// the offending row number.
			string[] cols = r.Split(new char[] {'@'});
			if(first) {
				first = false;
				firstcols = cols.Length;
			} else if(firstcols != cols.Length)
				throw new UnityException("şu satırın sutun sayısı farklı :"+(rowcount+1)+" standart:"+firstcols+" osatır:"+cols.Length);

			foreach (string c in cols) {
				col.Add(c);
			}
			diction.Add(col);
			rowcount++;
		}

		diction.Sort(delegate (List<string> x, List<string> y) {
			return  y[0].Length-x[0].Length;
		});
	}
	
	void UpdateDictionary()
	{
		for (int i = 0; i < diction.Count; i++) {
			dictionary [diction [i][0]] = diction [i][langId];
			
		}
	}
	
	/// <summary>
	/// Originals must be restored first, because Process matches source phrases, and text already
	/// in another language would not match.
	/// </summary>
	public void  SetLang(int id) { 
	
		UpdateTextsBack ();
			langId = id;
		Database.Instance.Lang = id;
		UpdateTexts ();
	}
}
public class SafeText
{
	public Text text ;
	public string first;

	public SafeText(Text t,string f)
	{
		text = t;
		first = f;
	}
}
