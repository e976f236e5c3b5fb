/*
 * Plain cell data with no logic: id, colorIndex starting at -1, isUp, nextGrid links and nodes.
 */
using UnityEngine;

public class Grid : MonoBehaviour
{
	public int id;
	public int colorIndex=-1;
	public bool isUp;
	public Grid[] nextGrid;
	public Transform[] bgNextGrid;

	public Node[] nodes;
}
