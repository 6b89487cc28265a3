/*
 * Checks online for a newer game release. A store ID is taken from the saved serial, and the store
 * list is downloaded to see whether update checks are enabled for that store. The version list is
 * then downloaded and compared with CurrentVersion. When a newer version is listed, its localized
 * changelog is collected and the updater window is shown. The first instance to start becomes
 * Instance, and setting UpdateRoutine repeats the check from Update.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System;
using System.Collections.Generic;
using Selnotor.Ghostcontrol.Interface;
using Selnotor.Ghostcontrol.Management;
using Application = UnityEngine.Application;

public class OnlineUpdateManager : MonoBehaviour {

	private WWW downloader;
    public string CurrentVersion = "1.0.7"; // Game Version
    
    public bool Enabled = true; // (de-)activating Online-Checking for updates
	
	public string VersionUrl = "http://updates.example/ghostcontrolinc/versions.xml";
	public string StoreUrl = "http://updates.example/ghostcontrolinc/storelist.xml";
	public bool Finished = false;
	public TextAsset Separations;
	
	public char SerialSeparator = '-';
	
	public string AvailableVersion;
	public string Changelog;
	public string UpdateUrl;
	
	public bool UpdateRoutine;

    /// <summary>
    /// Shows the game and database versions, then turns checking off when the device has no
    /// internet connection, before the coroutine would start.
    /// </summary>
    void Start() {
        if (instance == null){
            instance = this;
        }
        
		DisplayGameAndDBVersion.versions.text = "GameVersion: "+ CurrentVersion +"  Database: "+GameManager.Settings.GetString("DBVersion");
		if( Application.internetReachability == NetworkReachability.NotReachable) {
			Enabled = false;
		}
		Finished = false;
		if( Enabled ) {
            StartCoroutine(OnlineCheck());
		}
    }

	/// <summary>
	/// UpdateRoutine is a one-shot request: it is cleared as soon as a new check starts, and it is
	/// ignored while Enabled is false.
	/// </summary>
	void Update () {
		if( Enabled && UpdateRoutine ) {
			StartCoroutine(OnlineCheck());
			UpdateRoutine = false;
		}
	}
	
	/// <summary>
	/// Stops early, leaving Finished false, when no store ID is known or either download reports an
	/// error. Otherwise it reaches the end and sets Finished, whether or not an update was found.
	/// </summary>
	IEnumerator OnlineCheck() {
		string storeID = IsSerialInExceptions(GetSerialKey());
		if( storeID == string.Empty ) { yield break; }
		
		//Check if we find this ID in our list.
		downloader = new WWW(StoreUrl);
		yield return downloader;
		if (!string.IsNullOrEmpty(downloader.error)){ yield break;	}
		//check if update for this store-ID is enabled
		if( AutoConfigUpdate(downloader.text, storeID) ) {
			downloader = new WWW(VersionUrl);
			yield return downloader;
			if (!string.IsNullOrEmpty(downloader.error)){ yield break;	}
			//Load Files and compare with version
			if( LoadChangelog(downloader.text, CurrentVersion) ) {//if newer version found then:
				ShowWindow();
			}
		}
		Finished = true;
		yield break;
    }
	
	/// <summary>
	/// Checks if an update is allowed
	/// </summary>
	/// <param name="xml"></param>
	/// <param name="storeID"></param>
	/// <returns></returns>
	bool AutoConfigUpdate(string xml, string storeID) {
		// Looks for the first id element whose text contains the store ID and reads the
		// checkupdate element under the same parent. Text containing yes in any letter case
		// enables checking, and anything else disables it. No match, or a match without
		// checkupdate text, also leaves Enabled false, which stops later UpdateRoutine requests.
		XmlDocument xmlDoc = new XmlDocument();
		// With no resolver, LoadXml does not fetch external resources that the document refers to.
		xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(xml);
		XmlNodeList idNodes = xmlDoc.GetElementsByTagName("id");
		
        short count = (short)idNodes.Count;
		
        for (int i = 0; i < count; i++) {
			if( idNodes[i].FirstChild != null && idNodes[i].FirstChild.Value != null && idNodes[i].FirstChild.Value.Contains(storeID) && idNodes[i].ParentNode != null ){
				XmlNode checkNode = idNodes[i].ParentNode["checkupdate"];
				if( checkNode != null && checkNode.FirstChild != null && checkNode.FirstChild.Value != null ) {
					if( checkNode.FirstChild.Value.ToLower().Contains("yes") ) {						
						Enabled = true;
						return true;
					} else {
						Enabled = false;
						return false;
					}
				}
				break;
			}
		}
		
		Enabled = false;
		return false;
	}

    /// <summary>
    /// Collects every listed version newer than the given one, joins their changelog texts with
    /// newlines and keeps the highest as AvailableVersion. Each text comes from the child of the
    /// new element named after the system language, falling back to en. If no listed version is
    /// newer, tempVersion stays equal to the current version and false is returned.
    /// </summary>
    bool LoadChangelog(string xml, string version) {
		
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(xml);
        XmlNodeList noNodes = xmlDoc.GetElementsByTagName("no");
		
        short count = (short)noNodes.Count;
		Version currentVersion = new Version(version);
		Version tempVersion = new Version(version);
        string textLines = string.Empty;
        string langShort = SystemLanguageToShortcut();

        for (int i = 0; i < count; i++) {
			
			if(noNodes[i].FirstChild != null && noNodes[i].FirstChild.Value != null && noNodes[i].ParentNode != null ){
				Version checkVersion = new Version(noNodes[i].FirstChild.Value);
				if( checkVersion > currentVersion ) {
					XmlNode newNode = null;
					if(noNodes[i].ParentNode["new"][langShort] != null) {
						newNode = noNodes[i].ParentNode["new"][langShort];
					} else {
						newNode = noNodes[i].ParentNode["new"]["en"];
					}
					if( checkVersion > tempVersion ) {
						tempVersion = checkVersion;
					}
					
					if(newNode != null && newNode.FirstChild != null && newNode.FirstChild.Value != null ) {
						textLines += (textLines.Length>0?System.Environment.NewLine:string.Empty)+newNode.FirstChild.Value;
					}
				}
			}
        }
		
		if( currentVersion >= tempVersion ) {
			return false;
		}

		AvailableVersion = tempVersion.ToString();
        Changelog = textLines;

        if (string.IsNullOrEmpty(Changelog))
            Changelog = "bug fixes";

        // Configure how to access the url where users can download the game.
        UpdateUrl = "http://www.game-publisher." + SystemLanguageToCountry() + ".example/ghostcontrolinc/downloads.html";

        return true;
    }
	
	/// <summary>
	/// Checks ingame if a serial key is stored
	/// </summary>
	/// <returns></returns>
	string GetSerialKey(){
        // The serial is kept as a global savegame singleton; an empty string is returned when none
        // is stored.
        if (GameManager.Savegames.ContainsGlobalSingleton("Serial"))
            return GameManager.Savegames.GetGlobalSingleton<string>("Serial");

        return string.Empty;
    }

	/// <summary>
	/// Save the serial key if its improved and a store-ID found.
	/// </summary>
	/// <param name="key"></param>
	void SetSerialKey(string key){
        // Only overwrites an existing serial; nothing is written when none is stored yet.
        if (GameManager.Savegames.ContainsGlobalSingleton("Serial"))
            GameManager.Savegames.SetGlobalSingleton("Serial", key);
    }
	
	/// <summary>
	/// Returns the Shortcut of the systemlanguage
	/// </summary>
	/// <returns></returns>
	string SystemLanguageToShortcut() {
		// Only German and French get their own code; every other language uses en, which is also
		// the changelog fallback.
		string lang = Application.systemLanguage.ToString();
        if (lang.Equals("German"))
            return "de";
        if (lang.Equals("French"))
            return "fr";
        return "en";
    }

    string SystemLanguageToCountry() {
        string lang = Application.systemLanguage.ToString();
        if (lang.Equals("German"))
            return "de";
        if (lang.Equals("French"))
            return "eu";
        return "co.uk";
    }
	
	/// <summary>
	/// Checks the serial which might contain an additional store-ID
	/// Store-ID will be placed in a file
	/// </summary>
	/// <param name="serialNo"></param>
	/// <returns></returns>
	string IsSerialInExceptions(string serialNo) {
		// A serial that splits on SerialSeparator into four or more parts already carries the
		// store ID as its last part, so A-B-C-D gives D. Otherwise the Separations asset is
		// scanned line by line for a line containing the first part. That line's last
		// whitespace-separated token, with newline characters trimmed, becomes the store ID, is
		// appended to the first three parts and is saved back as the serial.
		if( string.IsNullOrEmpty(serialNo) ) { return string.Empty; }
		
		string[] split = serialNo.Split( new char[] {SerialSeparator} );
		if( split.Length >= 4 ) {
			return split[split.Length-1];
		} else {
			string[] lines = Separations.text.Split( new char[] {'\n'} );
			short count = (short)lines.Length;
			for( int i=0;i<count;i++ ) {
				if( lines[i].Contains(split[0]) ) {
					string storeIDtemp = GetStoreIDFromSerial(lines[i]).Trim(Environment.NewLine.ToCharArray());
					
					// Update stored values.
					SetSerialKey(split[0]+SerialSeparator+split[1]+SerialSeparator+split[2]+SerialSeparator+storeIDtemp);
					
					return storeIDtemp;
				}
			}
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Returns the last token when the line is split on spaces and tabs.
	/// </summary>
	string GetStoreIDFromSerial(string serialNo) {
		if( string.IsNullOrEmpty(serialNo) ) { return string.Empty; }
		
        string[] split = serialNo.Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
		return split[split.Length-1];
	}

	string GetAppIDFromSerial(string serialNo) {
		if( string.IsNullOrEmpty(serialNo) ) { return string.Empty; }

        string[] split = serialNo.Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
		return split[0];
	}

	/// <summary>
	/// Show the updater window and display the changes.
	/// </summary>
	void ShowWindow() {
        // The window text is the available version, a blank line, then the changelog.
        GameManager.GuiReference.Updater.UpdateInfo.text = "Version " + AvailableVersion + Environment.NewLine + Environment.NewLine + Changelog;
		GameManager.GuiReference.Updater.Show();
	}

	/// <summary>
	/// Set by Start on the first instance; later instances leave it unchanged.
	/// </summary>
	private static OnlineUpdateManager instance = null;
	public static OnlineUpdateManager Instance { get { return instance; } }
}
