using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    private GameObject tileToSpawn;
    
    //flags to detect game states 
    private bool levelStarted = false;
    private bool inStartTile = false;
    private bool movingToStart = false;
    
    //Duration of the powerUp ability
    private float invincibleCountDown;
    
    //Audio sources
    [SerializeField] private AudioSource diveClip;
    [SerializeField] private AudioSource deathClip;
    [SerializeField] private AudioSource powerupClip;
    
    private void Start() {
        invincibleCountDown = GameManager.invincibleCountDown;
    }

    void Update() {

        
        if (!levelStarted) {
            tileToSpawn = GameObject.FindGameObjectWithTag("StartTile");
            GameManager.startingTile = tileToSpawn;
            if (tileToSpawn != null && !inStartTile) {
                transform.position = tileToSpawn.transform.position + new Vector3(0, 0.5f, 0);
                inStartTile = true;
            }

            levelStarted = true;
        }
        if (GameManager.invincible == true) {
            invincibleCountDown -= Time.deltaTime;

            if (invincibleCountDown <= 0) {
                WorldController wc = GameObject.FindGameObjectWithTag("WorldController")
                    .GetComponent<WorldController>();
                if (wc != null) {
                    wc.hideAllIndicators();
                }
                GameManager.invincible = false;
                invincibleCountDown = GameManager.invincibleCountDown;
            }

        }

        if (GameManager.startAgain == true && !movingToStart) {
            movingToStart = true;
            StartCoroutine(MovePlayer(tileToSpawn.transform.position + new Vector3(0, 0.5f, 0)));
        }

        //if the player falls out of the map, the player will return to the startingTile
        if (transform.position.y < 0) {
            StopAllCoroutines();
            diveClip.Play();
            GameManager.currentPoints -= GameManager.deadPenal;

            returnToStartTile();
        }
    }

    //sets trigger collision events with enemies and powerups
    private void OnTriggerEnter(Collider other) {
        if (other.GetComponent<Enemy>() != null) {
            
            if(GameManager.invincible == true) {
                Destroy(other.gameObject);
            }
            else {
                deathClip.Play();
                GetComponent<PlayerMove>().isMoving = false;
                GetComponent<PlayerMove>().StopAllCoroutines();
                GameManager.currentPoints -= GameManager.deadPenal;
                returnToStartTile();
            }
        }

        if (other.tag == "PowerUp") {
            powerupClip.Play();
            other.GetComponentInParent<PowerUp>().OnPlayerCollision();
        }
    }

    //Method for moving the player to a determined position, it is used in the startAgain powerup and upon death.
    IEnumerator MovePlayer(Vector3 targetPos) {
        float elapsedTime = 0f, timeToMove = 0.5f;
        Vector3 oriPos = transform.position;

        while (elapsedTime < timeToMove) {
            transform.position = Vector3.Lerp(oriPos, targetPos, elapsedTime / timeToMove);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        transform.position = targetPos;

        if (GameManager.startAgain == true) {
            GameManager.startAgain = false;
        }
        movingToStart = false;
        //a soft tile crossed on the way sets isMoving, and no step of PlayerMove is left to clear it
        GetComponent<PlayerMove>().isMoving = false;
    }

    //generic method to return to the starting tile
    public void returnToStartTile() {
        transform.position = tileToSpawn.transform.position + new Vector3(0, 0.5f, 0);
        inStartTile = true;
    }
}
