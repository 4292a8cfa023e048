using UnityEngine;

/// <summary>Tints the renderers under it with one colour.</summary>
public class VertexColor : MonoBehaviour
{
	protected Color vertColor = Color.white;

	public Color VertColor
	{
		get { return vertColor; }
		set
		{
			vertColor = value;
			foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
			{
				renderer.material.color = value;
			}
		}
	}
}
