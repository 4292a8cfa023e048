/*
 * Stores one object of type T as XML, using XmlSerializer, at the path GetPath gives for the name
 * and persistent flag. LoadFile reports success through its return value and leaves data at its
 * default when the file is missing or cannot be read. Both methods log failures instead of
 * throwing.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>Keeps data files as XML written by XmlSerializer.</summary>
public class XmlFileUtility : AbstractFileUtility
{
	public override bool LoadFile<T>(string fileName, out T data, bool persistent)
	{
		data = default(T);
		string path = GetPath(fileName, persistent);
		if (!File.Exists(path))
		{
			Debug.Log(string.Format("File {0} does not exist.", path));
			return false;
		}
		try
		{
			using (FileStream stream = File.OpenRead(path))
			{
				data = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
			}
			Debug.Log(string.Format("Loaded {0}.", path));
			return true;
		}
		catch (Exception e)
		{
			Debug.LogWarning(string.Format("Could not read {0}: {1}", path, e.Message));
			return false;
		}
	}

	public override void Save<T>(string fileName, T data, bool persistent)
	{
		string path = GetPath(fileName, persistent);
		try
		{
			// GetFullPath runs first so that a bare file name still yields a folder; an empty
			// folder name would make CreateDirectory throw.
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			using (FileStream stream = File.Create(path))
			{
				new XmlSerializer(typeof(T)).Serialize(stream, data);
			}
			Debug.Log(string.Format("Saved {0}.", path));
		}
		catch (Exception e)
		{
			Debug.LogWarning(string.Format("Could not save {0}: {1}", path, e.Message));
		}
	}
}
