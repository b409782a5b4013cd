/*
 * Places power-up tiles beside the path. spawnPowerUpTile stores the path and grid, asks
 * powerUpsPosSelector for GameManager.powerUpsNumber distinct positions, then replaces each grid
 * object standing there with the prefab. powerUpsPosSelector picks nodes from the path, and
 * getValidNeighs finds their side neighbours tagged Tile in the stored grid, so the fields must be
 * set before either helper runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerUpSpawner : MonoBehaviour
{
    public GameObject powerUpTilePrefab;
    public List<GameObject> currentPath;
    private List<GameObject> currentGrid;

    public void spawnPowerUpTile(List<GameObject> currentPath, List<GameObject> currentGrid)
    {
        this.currentPath = currentPath;
        this.currentGrid = currentGrid;
        if (GameManager.powerUpsNumber > 0)
        {
            List<Vector3> powerUpTilesPos = powerUpsPosSelector(GameManager.powerUpsNumber);
            if (powerUpTilesPos.Count > 0)
            {
                if (powerUpTilePrefab != null)
                {
                   for (int j = 0; j < powerUpTilesPos.Count; j++)
                   {
                       // Destroy takes effect at the end of the frame, so destroying objects
                       // inside this loop does not disturb the iteration.
                       foreach (GameObject go in GameManager.currentGrid)
                       {
                           if(go.transform.position.Equals(powerUpTilesPos[j]))
                           {
                                Destroy(go);                 
                           }
                       }

                       Instantiate(powerUpTilePrefab, powerUpTilesPos[j], Quaternion.identity);
                   }
                }
            } else
            {
                // An empty result means a picked path node had no valid neighbour, so the whole
                // selection is retried with fresh random picks.
                spawnPowerUpTile(this.currentPath, this.currentGrid);
            }
        }
    }

    List<Vector3> powerUpsPosSelector(int powerUpsToGenerate)
    {
        List<Vector3> powerUpsLocations = new List<Vector3>();
        for (int t = 0; t < powerUpsToGenerate; t++)
        {
            // The int Random.Range excludes its upper bound, so with a path of 10 nodes the index
            // is 2 to 5, keeping picks off the first two nodes and within the path's first half.
            GameObject selectedNode = currentPath[Random.Range(2, currentPath.Count / 2 + 1)];
            List<GameObject> validNeighs = getValidNeighs(selectedNode);
            Vector3 generatedPos = new Vector3(0, 0, 0);
            // Giving up on one dead node discards any positions already chosen, so the caller
            // restarts the selection.
            if (validNeighs.Count == 0)
            {
                powerUpsLocations.Clear();
                return powerUpsLocations;
            }
            generatedPos = validNeighs[Random.Range(0, validNeighs.Count)].transform.position;
            if (powerUpsLocations.Count == 0 && generatedPos.x >= 0)
            {
                powerUpsLocations.Add(generatedPos);
            }
            else
            {
                bool exists = false;
                foreach (Vector3 loc in powerUpsLocations)
                {
                    if (loc.Equals(generatedPos))
                    {
                        exists = true;
                    }
                }
                // Positions with negative x, such as the start tile at x -1, and repeated
                // positions are rejected, and t-- makes the loop draw again for the same slot.
                if (generatedPos.x < 0)
                {
                    exists = true;
                }
                if (exists)
                {
                    t--;
                    continue;
                }
                else
                {
                    powerUpsLocations.Add(generatedPos);
                }
            }
        }

        return powerUpsLocations;
    }

    List<GameObject> getValidNeighs(GameObject node)
    {
        List<GameObject> neighs = new List<GameObject>(4);   
        // Swaps the given node for the grid object at the same x and z, with the last match
        // winning, so neighbours are measured from the grid's own tile.
        foreach (GameObject go in currentGrid)
        {
            if (go.transform.position.x == node.transform.position.x && go.transform.position.z == node.transform.position.z)
            {
                node = go;
            }
        }

        // Exact float comparisons rely on tiles sitting at whole-number coordinates; only the four
        // side neighbours tagged Tile count, so diagonals and differently tagged tiles are left
        // out.
        foreach (GameObject go in currentGrid)
        {
            if (go.transform.position.x == node.transform.position.x - 1 && go.transform.position.z == node.transform.position.z && go.tag == "Tile")
            {
                neighs.Add(go);
            }

            if (go.transform.position.x == node.transform.position.x + 1 && go.transform.position.z == node.transform.position.z && go.tag == "Tile")
            {
                neighs.Add(go);
            }

            if (go.transform.position.x == node.transform.position.x && go.transform.position.z == node.transform.position.z + 1 && go.tag == "Tile")
            {
                neighs.Add(go);
            }

            if (go.transform.position.x == node.transform.position.x && go.transform.position.z == node.transform.position.z - 1 && go.tag == "Tile")
            {
                neighs.Add(go);
            }
        }
        return neighs;
    }
}
