/*
 * Asset holding a config name, its JSON URL and its local save path.
 */
using UnityEngine;

public class JsonPathsAndUrls : ScriptableObject
{
	public string configName;
	public string jsonUrl;
	public string jsonSavePath;
}
