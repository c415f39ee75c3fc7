using UnityEngine;

/// <summary>
/// Which of the 12 songs the player has reached, for the collection pages.
/// </summary>
public class CollectionsPageManager : MonoBehaviour
{
	public static bool[] songAccessed = new bool[12];
}
