/*
 * Spawns the enemy prefab at a random grid cell on the y = 0 plane.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    //The enemy prefab to instanciate
    public GameObject enemyPrefab;
    public int gridSize;
    public void spawnEnemy() {
        // Integer Random.Range excludes its maximum, so x and z fall in 1..gridSize-1; with
        // gridSize 5 that is 1 to 4.
        Vector3 pos = new Vector3(UnityEngine.Random.Range(1, gridSize), 0,
            UnityEngine.Random.Range(1, gridSize));
        if (enemyPrefab != null) Instantiate(enemyPrefab, pos, Quaternion.identity);
    }
}
