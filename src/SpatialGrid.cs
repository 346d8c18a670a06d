/*
 * Buckets pedestrian node objects into a grid of cells laid out on the XZ plane from OriginPoint,
 * so callers can fetch nodes near a position without scanning them all. BuildGrid runs from Start.
 * It derives the cell counts, tests every node held by Manager against every cell's bounds, and
 * stores the matches in Nodes, indexed by row (z) first and then by column (x). GetIndices turns a
 * world position into clamped cell indices, AdjacentIndexes expands one index into its 3x3
 * neighbourhood, and GetObjectsInCell returns the list stored for an index. All lookups rely on
 * BuildGrid having run, because it sets the cell counts they clamp against.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SpatialGrid : MonoBehaviour
{
    public int GridSizeX = 1000;
    public int GridSizeY = 1000;
    public int CellSizeX = 100;
    public int CellSizeY = 100;

    /// <summary>
    /// Static handle to the grid, assigned in Start only after the grid has been built.
    /// </summary>
    public static SpatialGrid Instance;
    public bool ShowGizmo;

    public Transform OriginPoint;
    public PedestrianManager Manager;
    [SerializeField]
    public GameObjectArray[] Nodes;

    /// <summary>
    /// Cell counts per axis, set by BuildGrid from the grid and cell sizes; every lookup clamps
    /// indices against them.
    /// </summary>
    private int sizeX;
    private int sizeY;

    /// <summary>
    /// Set once BuildGrid finishes; gizmo drawing does nothing until then.
    /// </summary>
    [SerializeField]
    private bool isSet = false;

    /// <summary>
    /// Converts the transform's XZ offset from OriginPoint into cell indices, with the column in
    /// res.x and the row in res.y. Example: with 100-unit cells and the origin at 0, a position of
    /// (250, 0, 730) gives (2, 7). The cast truncates toward zero, so offsets between -100 and 0
    /// also land in cell 0, and positions outside the grid are clamped to the nearest edge cell.
    /// </summary>
    public Vector2 GetIndices(Transform t)
    {
        Vector2 res = new Vector2();

        int x = (int)((t.position.x - OriginPoint.position.x) / CellSizeX);
        int z = (int)((t.position.z - OriginPoint.position.z) / CellSizeY);
        
        x = Mathf.Clamp(x, 0, sizeX - 1);
        z = Mathf.Clamp(z, 0, sizeY - 1);
        
        res.x = x;
        res.y = z;

        return res;
    }

    /// <summary>
    /// Returns nine indices: the given cell first, then the row below, the left and right cells of
    /// the same row, and the row above, each clamped into the grid. At an edge the clamping repeats
    /// indices, so callers that merge these cells may see the same cell's objects more than once;
    /// for (0, 0), entries 1, 2 and 4 all come back as (0, 0).
    /// </summary>
    public Vector2[] AdjacentIndexes(Vector2 i)
    {
        Vector2[] adjIndexes = new Vector2[9];
        // middle
        Vector2 resM;
        resM.x = i.x;
        resM.y = i.y;
        adjIndexes[0] = resM;

        // lower
        Vector2 resLB;
        resLB.x = Mathf.Clamp(i.x - 1, 0, sizeX - 1);
        resLB.y = Mathf.Clamp(i.y - 1, 0, sizeY - 1);
        adjIndexes[1] = resLB;

        Vector2 resLM;
        resLM.x = Mathf.Clamp(i.x, 0, sizeX - 1);
        resLM.y = Mathf.Clamp(i.y - 1, 0, sizeY - 1);
        adjIndexes[2] = resLM;

        Vector2 resLF;
        resLF.x = Mathf.Clamp(i.x + 1, 0, sizeX - 1);
        resLF.y = Mathf.Clamp(i.y - 1, 0, sizeY - 1);
        adjIndexes[3] = resLF;

        // middle
        Vector2 resMB;
        resMB.x = Mathf.Clamp(i.x - 1, 0, sizeX - 1);
        resMB.y = Mathf.Clamp(i.y, 0, sizeY - 1);
        adjIndexes[4] = resMB;

        Vector2 resMF;
        resMF.x = Mathf.Clamp(i.x + 1, 0, sizeX - 1);
        resMF.y = Mathf.Clamp(i.y, 0, sizeY - 1);
        adjIndexes[5] = resMF;

        // above
        Vector2 resUB;
        resUB.x = Mathf.Clamp(i.x - 1, 0, sizeX - 1);
        resUB.y = Mathf.Clamp(i.y + 1, 0, sizeY - 1);
        adjIndexes[6] = resUB;

        Vector2 resUM;
        resUM.x = Mathf.Clamp(i.x, 0, sizeX - 1);
        resUM.y = Mathf.Clamp(i.y + 1, 0, sizeY - 1);
        adjIndexes[7] = resUM;

        Vector2 resUF;
        resUF.x = Mathf.Clamp(i.x + 1, 0, sizeX - 1);
        resUF.y = Mathf.Clamp(i.y + 1, 0, sizeY - 1);
        adjIndexes[8] = resUF;

        return adjIndexes;
    }

    /// <summary>
    /// Clamps the index again so out-of-range values still reach an edge cell, then reads the row
    /// by y and the column by x; the caller gets the stored list itself, not a copy.
    /// </summary>
    public List<GameObject> GetObjectsInCell(Vector2 indices)
    {
        Vector2 aIndexes = new Vector2(Mathf.Clamp(indices.x, 0, sizeX - 1), Mathf.Clamp(indices.y, 0, sizeY - 1));

        return Nodes[(int)aIndexes.y].arr[(int)aIndexes.x];
    }

    void Start()
    {
		// The cells are filled before Instance is published.
		BuildGrid ();
		Instance = this;
    }

    public void BuildGrid()
    {
        // Integer division drops any remainder: a 1050-unit grid with 100-unit cells gives 10
        // cells, and the last 50 units lie outside every cell's bounds.
        sizeX = GridSizeX / CellSizeX;
        sizeY = GridSizeY / CellSizeY;

        int halfCellY = CellSizeY / 2;
        int halfCellX = CellSizeX / 2;

        // Replaces any earlier rows, so a rebuild discards the previous bucketing.
        Nodes = new GameObjectArray[sizeY];

        Vector2 cellCenter;
        for (int y = 0; y < sizeY; y++)
        {
            if (Nodes[y] == null)
            {
                Nodes[y] = new GameObjectArray();
            }

            for (int x = 0; x < sizeX; x++)
            {
                if (Nodes[y].arr == null)
                {
                    Nodes[y].arr = new List<GameObject>[sizeX];
                }
                if (Nodes[y].arr[x] == null)
                {
                    Nodes[y].arr[x] = new List<GameObject>();
                } 
                else if (Nodes[y].arr[x].Count > 0)
                {
                    Nodes[y].arr[x].Clear();
                }

                // Centre of cell (x, y) on the XZ plane; with the origin at 0 and 100-unit cells,
                // x = 2 and y = 7 give (250, 750).
                cellCenter = new Vector2(OriginPoint.position.x + x * CellSizeX + halfCellX,
                                          OriginPoint.position.z + y * CellSizeY + halfCellY);

                // Every node is tested against every cell, so a build costs cells times nodes. A
                // node lying exactly on a shared border passes both cells' inclusive tests and is
                // stored in both.
                for (int i = 0; i < Manager.AllPedestrianNodes.Count; i++)
                {
                    Transform tobj = Manager.AllPedestrianNodes[i].transform;
                    Vector2 nodePosition = new Vector2(tobj.position.x, tobj.position.z);
                    if (nodePosition.x > cellCenter.x + halfCellX)
                    {
                        continue;
                    }
                    if (nodePosition.x < cellCenter.x - halfCellX)
                    {
                        continue;
                    }
                    if (nodePosition.y > cellCenter.y + halfCellY)
                    {
                        continue;
                    }
                    if (nodePosition.y < cellCenter.y - halfCellY)
                    {
                        continue;
                    }

                    Nodes[y].arr[x].Add(tobj.gameObject);
                }
            }
        }
        isSet = true;
    }

    /// <summary>
    /// Editor drawing: outlines each cell in magenta at height 1 and marks each stored node with a
    /// unit cube tinted by its cell.
    /// </summary>
    void OnDrawGizmos()
    {
        if (!isSet) return;

        int sizeX = GridSizeX / CellSizeX;
        int sizeY = GridSizeY / CellSizeY;

        int halfCellY = CellSizeY / 2;
        int halfCellX = CellSizeX / 2;

        Gizmos.color = Color.magenta;

        Vector2 cellCenter;
        for (int y = 0; y < sizeY; y++)
        {
            for (int x = 0; x < sizeX; x++)
            {
                cellCenter = new Vector2(OriginPoint.position.x + CellSizeX * x + CellSizeX / 2,
                                          OriginPoint.position.z + CellSizeY * y + CellSizeY / 2);
                
                //draw cell
                Gizmos.DrawLine(new Vector3(cellCenter.x - halfCellX, 1, cellCenter.y - halfCellY), new Vector3(cellCenter.x + halfCellX, 1, cellCenter.y - halfCellY));
                Gizmos.DrawLine(new Vector3(cellCenter.x - halfCellX, 1, cellCenter.y - halfCellY), new Vector3(cellCenter.x - halfCellX, 1, cellCenter.y + halfCellY));
                Gizmos.DrawLine(new Vector3(cellCenter.x - halfCellX, 1, cellCenter.y + halfCellY), new Vector3(cellCenter.x + halfCellX, 1, cellCenter.y + halfCellY));
                Gizmos.DrawLine(new Vector3(cellCenter.x + halfCellX, 1, cellCenter.y - halfCellY), new Vector3(cellCenter.x + halfCellX, 1, cellCenter.y + halfCellY));

                // Green rises with the row and blue with the column, so nodes in neighbouring
                // cells can be told apart; the colour goes back to magenta after each cell's cubes
                // are drawn.
                Gizmos.color = new Color(0.75f, 0.25f + 0.75f * y / sizeY, 0.25f + 0.75f * x / sizeX);
                

                // Skips rows that Nodes lacks, for example when the stored array is shorter than
                // the current size settings.
                if(Nodes.Length - 1 < y || Nodes[y] == null) continue;
                
                if (Nodes.Length - 1 < y || Nodes[y].arr[x] == null) continue;

                for (int i = 0; i < Nodes[y].arr[x].Count; i++)
                {
                    Transform tobj = Nodes[y].arr[x][i].transform;
                    Gizmos.DrawCube(tobj.position, Vector3.one);
                }

                Gizmos.color = Color.magenta;
            }
        }
    }
}

/// <summary>
/// One row of the grid: arr holds one list of node objects per column, indexed by x.
/// </summary>
[System.Serializable]
public class GameObjectArray
{
    [SerializeField]
    public List<GameObject>[] arr;
}
