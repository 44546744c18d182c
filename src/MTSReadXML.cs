using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// Reads the game's settings file shipped in StreamingAssets.
/// </summary>
public class MTSReadXML : MonoBehaviour {

	public static string ratingpop;

	// Use this for initialization
	void Start () {
		XmlDocument settings = new XmlDocument ();
		settings.Load (Path.Combine (Application.streamingAssetsPath, "settings.xml"));
		ratingpop = settings.SelectSingleNode ("//ratingpop").InnerText;
	}
}
