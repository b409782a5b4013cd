/*
 * Sets up a level and drives its on-screen feedback: Start resets GameManager's per-level flags,
 * places the camera, spawns enemies through EnemySpawner and builds the TileGrid. Update shows the
 * end panel with a score tier once the player reaches the end, and lights the power-up indicator
 * matching each active GameManager flag.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class WorldController : MonoBehaviour
{
    [SerializeField]
    private GameObject softTile;
    [SerializeField]
    private GameObject controlTile;
    [SerializeField]
    private GameObject hardTile;
    [SerializeField]
    private GameObject enemy;
    public TileGrid tg;
    public EnemySpawner es;
    public PowerUpSpawner pus;
    public Camera mainCamera;
    public GameObject finalPanel;
    public TextMeshProUGUI pointsText;
    public GameObject powerUpIndicator;
    public List<GameObject> puIndicatorImages;
    public List<GameObject> finalFishScoreUI = new List<GameObject>();
    [SerializeField]
    private AudioSource congratsSound;
    private bool audioPlayed = false;

    private void Start()
    {
        GameManager.isInStartPos = true;
        GameManager.isInEndPos = false;
        GameManager.invincible = false;
        GameManager.switchedDirections = false;
        // The spawner gets its prefab and grid size before any spawnEnemy call uses them.
        es.enemyPrefab = enemy;
        es.gridSize = GameManager.gridEqualSize;
        mainCamera.transform.SetPositionAndRotation(GameManager.cameraPos, Quaternion.Euler(GameManager.cameraRot));
        for (int i = 0; i < GameManager.enemyNumber; i++)
        {
            es.spawnEnemy();
        }

        tg = new TileGrid(controlTile, softTile, hardTile, pus);
    }

    private void Update()
    {
        // This block runs every frame after the end is reached; audioPlayed keeps the sound to one
        // play while the panel is rebuilt each frame.
        if(GameManager.isInEndPos)
        {
            if(!audioPlayed)
            {
                congratsSound.Play();
                audioPlayed = true;
            }
            
            foreach(GameObject go in finalFishScoreUI)
            {
                go.SetActive(false);
            }
            finalPanel.SetActive(true);
            // Tiers by points: 9 or more shows image 3, 6 up to below 9 image 2, 5 up to below 6
            // image 1, anything lower image 0, so finalFishScoreUI needs at least four entries.
            if(GameManager.currentPoints >= 9)
            {
                finalFishScoreUI[3].SetActive(true);
                pointsText.text = "Congrats, you have the best score!";
            } else if(GameManager.currentPoints < 9 && GameManager.currentPoints >= 6)
            {
                finalFishScoreUI[2].SetActive(true);
                pointsText.text = "This is very good, but not the best...";
            } else if (GameManager.currentPoints < 6 && GameManager.currentPoints >= 5)
            {
                finalFishScoreUI[1].SetActive(true);
                pointsText.text = "Good score, but you can improve it!";
            } else
            {
                finalFishScoreUI[0].SetActive(true);
                pointsText.text = "Try again, this is not enough";
            }
        }

        // The activeSelf checks stop the animation from restarting every frame while one flag
        // stays on; when several flags are on, the later check in this order leaves its image
        // visible at the end of the frame.
        if (GameManager.switchedDirections && !puIndicatorImages[0].activeSelf)
        {
            hideAllIndicators();
            powerUpIndicator.GetComponent<Animator>().Play("PU_Indicator");
            puIndicatorImages[0].SetActive(true);
        }

        if(GameManager.solarVision && !puIndicatorImages[1].activeSelf)
        {
            hideAllIndicators();
            powerUpIndicator.GetComponent<Animator>().Play("PU_Indicator");
            puIndicatorImages[1].SetActive(true);
        }

        if(GameManager.startAgain && !puIndicatorImages[2].activeSelf)
        {
            hideAllIndicators();
            powerUpIndicator.GetComponent<Animator>().Play("PU_Indicator");
            puIndicatorImages[2].SetActive(true);
        }

        if (GameManager.invincible && !puIndicatorImages[3].activeSelf)
        {
            hideAllIndicators();
            powerUpIndicator.GetComponent<Animator>().Play("PU_Indicator");
            puIndicatorImages[3].SetActive(true);
        }
    }

    /// <summary>
    /// Turns off every indicator image; callers then enable the one to show.
    /// </summary>
    public void hideAllIndicators()
    {
        foreach(GameObject go in puIndicatorImages)
        {
            go.SetActive(false);
        }
    }
}
