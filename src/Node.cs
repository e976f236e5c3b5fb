using UnityEngine;

public class Node : MonoBehaviour
{
	/// <summary>
	/// The six board cells around one inner point, in ring order.
	/// </summary>
	public Grid[] grids;
}
