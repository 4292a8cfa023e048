using System.IO;
using UnityEngine;

/// <summary>Loads and saves the game's data files. Instance is the XML file utility.</summary>
public abstract class AbstractFileUtility
{
	private static AbstractFileUtility instance;
	public static AbstractFileUtility Instance
	{
		get { return instance ?? (instance = new XmlFileUtility()); }
	}

	/// <summary>False, with data left default, when the file is missing or unreadable.</summary>
	public abstract bool LoadFile<T>(string fileName, out T data, bool persistent);

	public abstract void Save<T>(string fileName, T data, bool persistent);

	/// <summary>Persistent files live in Application.persistentDataPath, others in the working folder.</summary>
	protected string GetPath(string fileName, bool persistent)
	{
		return persistent ? Path.Combine(Application.persistentDataPath, fileName) : fileName;
	}
}
