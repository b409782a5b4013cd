/*
 * Builds the level layout: a square of soft tiles sized by GameManager.gridEqualSize, a start tile
 * just left of it and an end tile just right of it on random rows, then hands everything to
 * PathGenerator along with the hard prefab and the power-up spawner.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileGrid
{
    private const string START_TILE_TAG = "StartTile";
    private const string END_TILE_TAG = "EndTile";

    private List<GameObject> tilesList;
    private GameObject softTile;
    private GameObject controlTile;
    private GameObject hardTile;
    private GameObject startTile;
    private GameObject endTile;
    private PathGenerator path;
    private PowerUpSpawner pus;
    private int size { get; set; }

    /// <summary>
    /// Fields are assigned before createGrid because it and addControlTiles read them.
    /// </summary>
    public TileGrid(GameObject controlPrefab, GameObject softPrefab, GameObject hardPrefab, PowerUpSpawner pus)
    {
        this.size = GameManager.gridEqualSize;
        this.tilesList = new List<GameObject>(size * size);
        this.softTile = softPrefab;
        this.controlTile = controlPrefab;
        this.hardTile = hardPrefab;
        this.pus = pus;
        createGrid();
    }


    public void createGrid()
    {
        for (int i = 0; i < size; i++)
        {
            for (int j = 0; j < size; j++)
            {
                // Tiles sit at whole-number coordinates, x and z each from 0 to size-1, which the
                // exact position checks in PowerUpSpawner depend on.
                tilesList.Add(GameObject.Instantiate(softTile, new Vector3(i, 0, j), Quaternion.identity));
            }
        }
        addControlTiles();
        
    }

    public void addControlTiles()
    {
        int startZ = UnityEngine.Random.Range(0, size);
        int endZ = UnityEngine.Random.Range(0, size);
        // With size 5, the start tile lands at x -1 and the end tile at x 5, each with z from 0 to
        // 4, and they are turned -90 and +90 degrees about y.
        startTile = GameObject.Instantiate(controlTile, new Vector3(-1, 0, startZ), Quaternion.identity);
        startTile.transform.eulerAngles = new Vector3(startTile.transform.eulerAngles.x, startTile.transform.eulerAngles.y - 90, startTile.transform.eulerAngles.z);
        startTile.tag = START_TILE_TAG;
        startTile.GetComponent<Tile>().type = 0;
        endTile = GameObject.Instantiate(controlTile, new Vector3(size, 0, endZ), Quaternion.identity);
        endTile.transform.eulerAngles = new Vector3(endTile.transform.eulerAngles.x, endTile.transform.eulerAngles.y + 90, endTile.transform.eulerAngles.z);
        endTile.GetComponent<Tile>().type = 0;
        endTile.tag = END_TILE_TAG;
        path = new PathGenerator(startTile, endTile, tilesList, hardTile, pus);
    }

}
