using System.Collections.Generic;
using System.IO.Compression;
using System.Runtime;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    //config variables
    public static Dictionary<int, int> levelsScore = new Dictionary<int, int>();
    public static int idCurrentLevel = -1;
    public static int currentPoints = 10;
    public static bool freeSunTime = true;
    public static int minScoreToUnlock = 5;
    public static bool titlePanelScreenIsShowing = true;
    public static int gridEqualSize = 0;
    public static int minPathLength = 0;
    public static int powerUpsNumber = 0;
    public static int enemyNumber = 0;
    public static int sunTimeModeDuration = 5;
    public static float enemyTimeToReachPos = 2;
    public static int currentDifficulty = 0;
    public static int sunTimeUsesPenal = 0;
    public static int deadPenal = 0;
    public static bool sunTimeMode = false;
    public static bool isInStartPos = true;
    public static bool isInEndPos = false;
    public static Vector3 cameraPos;
    public static Vector3 cameraRot;
    //References
    public static List<GameObject> currentGrid = new List<GameObject>();
    public static List<GameObject> currentPath = new List<GameObject>();
    public static GameObject startingTile;
    
    //Powerups flags
    public static bool invincible = false;
    public static bool switchedDirections = false;
    public static float invincibleCountDown = 5;
    public static bool startAgain = false;
    public static bool solarVision = false; 
    
    //Starting points
    public static int startingPoints = 10;
    
    //Analytics
    public static int timesPlayerDie = 0;
    public static int timesSunModePlayed = 0;

    public static float musicLevel = 0.5f;
    public static float SFXLevel = 0.5f;

    //changes scene between menu and wfc_path
    public void changeScene() {
        SceneManager.LoadScene("wfc_path");
    }

    
    //returns back to the menu in the main scene
    public void returnMenu() {
        SceneManager.LoadScene("menu");
    }
    
    //Called to enable de SunTimeMode
    public static void setSunTime(bool value) {
       sunTimeMode = value;
    }
    public static void setTimeScale(float t) {
       Time.timeScale = t;
    }
    
    //Called to close de aplication
    public static void exitGame() {
        Application.Quit();
    }
    
    //Checks if the score of the current level should be saved, if not it doesn't save it
    public static void updateLevelScore() {
       if (levelsScore.ContainsKey(idCurrentLevel)) {
          if (levelsScore[idCurrentLevel] < currentPoints) {
             levelsScore[idCurrentLevel] = currentPoints;
          }
       } 
       else {
          levelsScore.Add(idCurrentLevel, currentPoints);
       }
       freeSunTime = true;
    }
    
    //Called to clear the PowerUp effects
    public static void clearPowerUpEffects() {
        invincible = false;
        switchedDirections = false;
        startAgain = false;
        solarVision = false;
    }
}
