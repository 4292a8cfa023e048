/// <summary>A side of the bomb.</summary>
public enum FaceEnum
{
	Front,
	Rear
}
