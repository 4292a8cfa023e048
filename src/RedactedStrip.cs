/*
 * Holds references to strip objects assigned in the editor and has no behaviour of its own.
 */
using UnityEngine;

public class RedactedStrip : MonoBehaviour
{

	public GameObject[] Strips;

}
