using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class Enemy : MonoBehaviour
{
    // To avoid modifying the speed too quickly.
    private float timeToReach = GameManager.enemyTimeToReachPos;

    // Lerp values
    private float distance = 0.1f;
    private Vector3 velocity = Vector3.zero;
    
    // List of random positions where the enemy can go
    List<Transform> goalPositions; 
    Transform goalPos;


    //Tiles on the map
    GameObject[] softTilesArray;
    GameObject[] hardTilesArray;
    List<GameObject> softTilesList;
    List<GameObject> hardTilesList;
    List<GameObject> tilesList;
    
    void Start() {
        goalPositions = new List<Transform>();
        tilesList = new List<GameObject>();
        softTilesArray = GameObject.FindGameObjectsWithTag("Tile");
        hardTilesArray = GameObject.FindGameObjectsWithTag("HardTile");
        clearDeletedSoftTiles();
    }
    
    //The enemy and the LookAt method together have the same purpose as the MoveTowards() method but the rotation is faster
    void Update() {
        if (goalPos != null) {
            transform.LookAt(goalPos);
            transform.position = Vector3.SmoothDamp(transform.position, goalPos.position, ref velocity, timeToReach);
            if (Vector3.Distance(transform.position, goalPos.position) < distance) {
                selectGoalPos();
            }
        }

        if (goalPos == null) {
            selectGoalPos();
        }
    }
    
    //Method to select the next position to move to
    void selectGoalPos() {
        int indx = UnityEngine.Random.Range(0, goalPositions.Count);
        Transform newGoal = goalPositions[indx];

        goalPositions.RemoveAt(indx);
        goalPositions.Add(goalPos);
        goalPos = newGoal;
    }

    //Method that clears from the "soft" tiles list all the soft tiles that have been overriden by the hard tiles.
    void clearDeletedSoftTiles() {
        softTilesList = new List<GameObject>();
        hardTilesList = new List<GameObject>();
        for (int i = 0; i < softTilesArray.Length; i++) {
            softTilesList.Add(softTilesArray[i]);
        }

        for (int i = 0; i < hardTilesArray.Length; i++) {
            hardTilesList.Add(hardTilesArray[i]);
        }

        for (int i = 0; i < hardTilesList.Count; i++) {
            for (int j = 0; j < softTilesList.Count; j++) {
                if (hardTilesList[i].transform.position.x == softTilesList[j].transform.position.x &&
                    hardTilesList[i].transform.position.z == softTilesList[j].transform.position.z) {
                    softTilesList.Remove(softTilesList[j]);
                }
            }
        }

        foreach (var tile in softTilesList) {
            tilesList.Add(tile);
        }

        foreach (var tile in hardTilesList) {
            tilesList.Add(tile);
        }

        foreach (var tile in tilesList) {
            goalPositions.Add(tile.transform);
        }

        selectGoalPos();
    }
}
