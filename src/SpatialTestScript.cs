/*
 * Each frame, asks Grid for the cell indices at Player's position.
 */
using UnityEngine;

public class SpatialTestScript : MonoBehaviour 
{
    public SpatialGrid Grid;
    public Transform Player;

	void Update () 
    {
        Vector2 playerIndices = Grid.GetIndices(Player);
	
	}
}
