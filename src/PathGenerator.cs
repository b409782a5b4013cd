using System.Collections.Generic;
using UnityEngine;

public class PathGenerator {
    private Tile startTile, endTile;
    private List<Tile> tiles;
    private List<Tile> path;

    private List<GameObject> physicTiles;

    private int minDistance;

    private int iteracionesPath = 0;

    private int resetTimes = 0;
    //Path reference
    private GameObject hardTilePrefab;
    private PowerUpSpawner pus;
    
    //Safety measure to avoid infinite loop in this algorithm, The algorithm uses this value as the treshold
    //to stop execution
    private const int maxIterations = 3500;
    
    public PathGenerator(GameObject startTileObject, GameObject endTileObject, List<GameObject> tilesCubes, GameObject hardTile, PowerUpSpawner pus) {
        startTile = startTileObject.GetComponent<Tile>();
        endTile = endTileObject.GetComponent<Tile>();
        
        setParentCoords(startTileObject, startTile);
        setParentCoords(endTileObject, endTile);
        
        this.pus = pus;
        hardTilePrefab = hardTile;
        physicTiles = tilesCubes;
        minDistance = GameManager.minPathLength;

        tiles = new List<Tile>(physicTiles.Count);
        path = new List<Tile>();

        foreach (var physicTile in physicTiles) {
            setParentCoords(physicTile, physicTile.GetComponent<Tile>());
            physicTile.GetComponent<Tile>().type = 0;
            tiles.Add(physicTile.GetComponent<Tile>());
        }

        for (int i = 0; i < tiles.Count; i++) {
            setNeigh(tiles[i]);
            if (i == tiles.Count - 1) {
                generatePath();
            }
        }
    }
    
    //Randomly generates a path using only the valid neighbours of the current tile
    public void generatePath() {
        setInvalidPositions();
        iteracionesPath++;
        if (iteracionesPath > maxIterations) {
            Debug.Log("Max iterations, resets: " + resetTimes);
            return;
        }
        //If path is empty, then add start tile to the path and repeat...
        if (path.Count == 0) {
            GameManager.currentPath.Clear();
            GameManager.currentGrid.Clear();
            path.Add(startTile);
            generatePath();
        }

        //If the previously selected tile is the end tile, stop generating path
        else {
            Tile lastTile = path[path.Count - 1];
            if (lastTile.xCoord == endTile.xCoord && lastTile.zCoord == endTile.zCoord && lastTile != null) {

                //If the path is too short, reject it and try again
                if (checkMinPathDistance(minDistance)) {
                    Debug.Log("Times reset: " + resetTimes + " Iteraciones: " + iteracionesPath);
                    paintHardPath();
                    return;
                }
                else {
                    Debug.Log("short path");
                    resetPathGeneration();
                }
            }
            //If it is not, select a new valid neigh and repeat this step
            else {
                Tile random = null;
                int maxRepeats = 0;
                while(null == random) {
                    random = selectRandomNeigh(lastTile);
                    if (maxRepeats > 100) {
                        resetPathGeneration();
                        return;
                    }
                    
                    maxRepeats++;
                }
                path.Add(random);
                if(random != null) generatePath();
            }
        }
    }

    //Randomly select a neighbour that has type 0 (not selected)
    public Tile selectRandomNeigh(Tile tile) {
        tile.type = 1;
        Tile randomNeigh = tile.neigh[UnityEngine.Random.Range(0, tile.neigh.Count)];
        
        if(randomNeigh.type == 0) return randomNeigh;
        
        return null;
    }

    //Sets valid neigh tiles based on its coordinates, it accounts for tiles that are outside the grid (StartTile and EndTile) 
    //and for tiles deleted (Set as type: -1).
    public void setNeigh(Tile tile){
        List<Tile> validNeigh = new List<Tile>(4);

        foreach (var otherTile in tiles) {
            if (otherTile.xCoord == tile.xCoord && otherTile.zCoord == tile.zCoord+1) {
                validNeigh.Add(otherTile);
            }
            if (otherTile.xCoord == tile.xCoord+1 && otherTile.zCoord == tile.zCoord) {
                validNeigh.Add(otherTile);
            }
            
            if (otherTile.xCoord == tile.xCoord-1 && otherTile.zCoord == tile.zCoord) {
                validNeigh.Add(otherTile);
            }
            
            if (otherTile.xCoord == tile.xCoord && otherTile.zCoord == tile.zCoord-1) {
                validNeigh.Add(otherTile);
            }
        }

        if(tile.zCoord == startTile.zCoord && (tile.xCoord == startTile.xCoord+1)) {
            startTile.neigh.Add(tile);
            validNeigh.Add(startTile);
            
        }
        if(tile.zCoord == endTile.zCoord && (tile.xCoord == endTile.xCoord-1)) {
            endTile.neigh.Add(tile);
            validNeigh.Add(endTile);
        }

        tile.neigh = validNeigh;
    }
    
    public void printNeigh(Tile tile) {
        int count = 0;
        foreach (var neigh in tile.neigh) {
            
            count++;
        }
        Debug.Log("Tile: " + tile.xCoord + tile.zCoord + ": " + count + " neigh");
    }
    
    public void resetTileTypes() {
        foreach (var tile in tiles) {
            tile.type = 0;
        }
    }
    
    //Sets coordinates based on the position of the physicTiles
    public void setParentCoords(GameObject parent, Tile sonTile) {
       sonTile.xCoord = (int) parent.transform.position.x; 
       sonTile.zCoord = (int) parent.transform.position.z; 
    }

    public void paintHardPath() {
        foreach (var physicTile in physicTiles) {
            if (physicTile.GetComponent<Tile>().type == 1) {
                GameObject hardTile = UnityEngine.Object.Instantiate(hardTilePrefab, 
                    new Vector3(physicTile.transform.position.x,0,  physicTile.transform.position.z),  Quaternion.identity);
                GameManager.currentPath.Add(hardTile);
                GameManager.currentGrid.Add(hardTile);
                UnityEngine.Object.Destroy(physicTile);
            }
            else {
                GameManager.currentGrid.Add(physicTile);
            }
            
        }
        
        pus.spawnPowerUpTile(GameManager.currentPath, GameManager.currentGrid);
    }

    public bool checkMinPathDistance(int distance) {
        if (path.Count >= distance) return true;
        return false;
    }

    public void resetPathGeneration() {
        resetTimes++;
        path.Clear();
        resetTileTypes();
        generatePath();
    }
    
    //To avoid path intersections, invalid tiles (with type -1) are set (tiles that would cause intersection with this algorihm
    //if selected), so neighbours of this tile is removed, this prevents path intersection
    public void setInvalidPositions() {
        for (int i = 0; i < tiles.Count; i++) {
            int repetitions = 0;
            foreach(var tile in tiles[i].neigh) {
                for(int j = 0; j < path.Count; j++) {
                    if (tile.xCoord == path[j].xCoord && tile.zCoord == path[j].zCoord) {
                        repetitions++;
                    }
                }
            }
            if (repetitions >= 2 && tiles[i].type == 0) {
                tiles[i].type = -1;
            }
        }
    }
}
