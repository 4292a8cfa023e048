using TMPro;
using UnityEngine;

/// <summary>Shows a mission's name in the TextMeshPro beside it.</summary>
public class MissionIdentifierText : MonoBehaviour
{
	public string Text
	{
		get { return GetComponent<TextMeshPro>().text; }
		set { GetComponent<TextMeshPro>().text = value; }
	}
}
