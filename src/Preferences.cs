/*
 * Loads language and two volumes from preferences.xml in the persistent data folder on Awake,
 * writing defaults back when reading fails. A language change rebuilds the doll texts and language
 * list from the xmlDefinition asset. Volumes are stored raw and returned raw or through an
 * exponential curve.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;

// This scripts controls/has all the user configurable options
// It persists them, among sessions. using XML
public class Preferences : MonoBehaviour {

	public TextAsset xmlDefinition;

	private string _language = string.Empty;
	private float _volume = 1f;
	private float _music_volume = 1f;

	public string language = string.Empty;
	public float volume = 1f;
	private float music_volume = 1f;

	private Dictionary<string, string> xml_texts;

	private Dictionary<string, IDictionary<string, string>> Dict_Dolls;
	private Dictionary<string, string> languages;

	// setters / getters
	public void setLanguage(string language) {
		// _language starts empty, so the first non-empty language triggers the first text load.
		if (_language.CompareTo(language) != 0) {
			_language = language;
			this.language = language;
			XmlRead();
		}
	}

	public string getLanguage() {
		return _language;
	}

	/// <summary>
	/// true returns the stored value; false returns (e^(3v) - 1)/(e^3 - 1), mapping 0 to 0 and 1 to
	/// 1, with 0.5 giving about 3.48/19.09 ≈ 0.18.
	/// </summary>
	public float getVolume(bool weighted = false) {
		if (weighted) {
			return _volume;
		} else {
			return (Mathf.Exp(3*_volume) - 1)/(Mathf.Exp(3) - 1);
		}
	}

	public void setVolume(float volume) {
		_volume = volume;
		this.volume = volume;
	}

	public float getMusicVolume(bool weighted = false) {
		if (weighted) {
			return _music_volume;
		} else {
			return (Mathf.Exp(3*_music_volume) - 1)/(Mathf.Exp(3) - 1);
		}
	}

	public void setMusicVolume(float volume) {
		_music_volume = volume;
	}

	public ICollection<string> getDollKeys (string doll) {
		// Returns null for an unknown doll, where getDollText gives an empty string; both need
		// XmlRead to have run, as Dict_Dolls is null before then.
		if (Dict_Dolls.ContainsKey(doll)) {
			return Dict_Dolls[doll].Keys;
		} else {
			return null;
		}
	}

	public string getDollText (string doll, string key) {
		if (Dict_Dolls.ContainsKey(doll) && Dict_Dolls[doll].ContainsKey(key)) {
			return Dict_Dolls[doll][key];
		} else {
			return string.Empty;
		}
	}

	private void Awake() {
		readPreferences();
	}
	// Use this for initialization
	void Start () {
	}

	private void readPreferences () {
		StreamReader reader = null;
		try {
			using (reader = new StreamReader(Application.persistentDataPath + "/preferences.xml")) {
				XmlDocument xmldoc = new XmlDocument();
				xmldoc.XmlResolver = null;
				xmldoc.Load(reader);
				XmlNodeList userPreferences = xmldoc.GetElementsByTagName("PREFERENCES");
				// A missing file or PREFERENCES element, or a non-numeric volume, throws into the
				// catch below.
				XmlNodeList preferencesList = userPreferences[0].ChildNodes;
				foreach (XmlNode pref in preferencesList) {
					if (pref.Name == "LANGUAGE") {
						setLanguage(pref.InnerText);
					}
					if (pref.Name == "VOLUME") {
						setVolume(Convert.ToSingle(pref.InnerText));
					}
					if (pref.Name == "VOLUME_MUSIC") {
						setMusicVolume(Convert.ToSingle(pref.InnerText));
					}
				}
			}
		} catch (Exception) {
			// Any read failure applies defaults and rewrites the file with them.
			setLanguage("EN");
			setVolume(1f);
			setMusicVolume(1f);
			savePreferences();
		}
		if (reader != null) {
			reader.Close();
		}
	}

	public void savePreferences () {
		// Saves raw volumes, matching what setVolume and setMusicVolume take when read back.
		using (StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/preferences.xml", false, System.Text.Encoding.UTF8)) {
			writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>\n" 
				+ "<PREFERENCES>\n" 
				+ "\t<LANGUAGE>"+getLanguage()+"</LANGUAGE>\n"
				+ "\t<VOLUME>"+getVolume(true)+"</VOLUME>\n"
				+ "<VOLUME_MUSIC>"+getMusicVolume(true)+ "</VOLUME_MUSIC>\n"
				+ "</PREFERENCES>"
    		);
		}
	}

	private void XmlRead () {
		// Replaced before parsing, so after an exception it holds only dolls added before the
		// failure.
		Dict_Dolls = new Dictionary<string, IDictionary<string, string>>();
		XmlDocument xmldoc = null;
		XmlNodeList leaf = null;
		XmlNodeList languages_xml = null;

		try {
			xmldoc = new XmlDocument();
			xmldoc.XmlResolver = null;
			xmldoc.LoadXml(xmlDefinition.text);

			XmlNodeList root_languages = xmldoc.GetElementsByTagName("LANGUAGE");
			languages_xml = root_languages[0].ChildNodes;

			// Texts come from the first element named by the language code, e.g. <EN>; each child
			// is a doll and each grandchild a key/text pair.
			leaf = xmldoc.GetElementsByTagName(getLanguage());
			languages = new Dictionary<string, string>();

			foreach (XmlNode languageNode in languages_xml) {
				languages.Add(languageNode.Name, languageNode.Attributes[0].InnerText);
			}

			foreach (XmlNode doll in leaf[0].ChildNodes) {
				Dict_Dolls.Add(doll.Name, new Dictionary<string,string>());
				foreach (XmlNode data in doll.ChildNodes) {
					// Dictionary.Add throws on a repeated doll or key name, ending the load
					// through the catch.
					Dict_Dolls[doll.Name].Add(data.Name, data.InnerText);
				}
			}
		} catch (Exception e) {
			Debug.Log("Error textos XML: "+e.Message);
		}
	}

	private void OnGUI() {
	}
}
