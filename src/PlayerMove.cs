using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMove : MonoBehaviour
{
    public bool isMoving;
    private float distanceToWalk = 1f;
    public float timeToMove = 2f;
    private float safetyMargin = .15f;
    
    //The starting and target position for the player when moving
    Vector3 oriPos, targetPos;
    private Vector3 baseEulerAngles;
    
    [SerializeField] private AudioSource walkingClip;
    [SerializeField] private AudioSource errorSound;
    
    private void Start() {
        baseEulerAngles = gameObject.transform.eulerAngles;
    }
    void Update() {
        
        //Avoids player moving when is processing a previous movement and when is in sunMode
        
        //sets the orientation for all the directions.
        //the directions are swapped when the powerup to change directions is active.
        if ((Input.GetKeyUp(KeyCode.S) && !isMoving && !GameManager.sunTimeMode) || (Input.GetKeyUp(KeyCode.DownArrow) && !isMoving && !GameManager.sunTimeMode)) {
            if (!GameManager.switchedDirections) {
                moveBack();
            }
            else {
                moveForward();
            }
        }
        if ((Input.GetKeyUp(KeyCode.W) && !isMoving && !GameManager.sunTimeMode) || (Input.GetKeyUp(KeyCode.UpArrow) && !isMoving && !GameManager.sunTimeMode)) {
            if (!GameManager.switchedDirections) {
                moveForward();
            }
            else {
                moveBack();
            }
        }
        if ((Input.GetKeyUp(KeyCode.A) && !isMoving && !GameManager.sunTimeMode) || (Input.GetKeyUp(KeyCode.LeftArrow) && !isMoving && !GameManager.sunTimeMode)) {
            if(!GameManager.switchedDirections) {
                moveLeft();
            }
            else {
                moveRight();
            }
            
        }
        if ((Input.GetKeyUp(KeyCode.D) && !isMoving && !GameManager.sunTimeMode) || (Input.GetKeyUp(KeyCode.RightArrow) && !isMoving && !GameManager.sunTimeMode)) {
          if(!GameManager.switchedDirections) {
              moveRight();
          }
          else {
              moveLeft();
          }  
        }

        //Feedback sounds for movement
        if ((Input.GetKeyUp(KeyCode.W) && GameManager.sunTimeMode)
            || (Input.GetKeyUp(KeyCode.A) && GameManager.sunTimeMode)
            || (Input.GetKeyUp(KeyCode.S) && GameManager.sunTimeMode)
            || (Input.GetKeyUp(KeyCode.D) && GameManager.sunTimeMode)) {

            errorSound.Play();

        }
        
        if ((Input.GetKeyUp(KeyCode.A) && GameManager.isInStartPos && !GameManager.switchedDirections)
                 || (Input.GetKeyUp(KeyCode.S) && GameManager.isInStartPos && !GameManager.switchedDirections)
                 || (Input.GetKeyUp(KeyCode.W) && GameManager.isInStartPos && !GameManager.switchedDirections)){
            errorSound.Play();
        }
        
        if ((Input.GetKeyUp(KeyCode.D) && GameManager.isInStartPos && GameManager.switchedDirections)
                 || (Input.GetKeyUp(KeyCode.S) && GameManager.isInStartPos && GameManager.switchedDirections)
                 || (Input.GetKeyUp(KeyCode.W) && GameManager.isInStartPos && GameManager.switchedDirections)){
            errorSound.Play();
        }
    }
    
    //Method that moves the player a tile on a direction with the smoothing animation, if the player is in the starting position of the grid,
    //it cant move any direction other that to the tile where it want to move in the grid.
    IEnumerator MovePlayer(Vector3 direction) {
    
        walkingClip.Play();
        isMoving = true;
        
        float elapsedTime = 0f;
        
        oriPos = transform.position;
        targetPos = oriPos + direction;
        
        while (elapsedTime < timeToMove) {
            float interpol = elapsedTime / timeToMove;
            transform.position = Vector3.Lerp(oriPos, targetPos, interpol);
            elapsedTime += Time.deltaTime * 0.3f;
            yield return null;
        }

        transform.position = targetPos;
        
        isMoving = false;
    }

    //Directional method to move player these are the inputs detected when the powerup to change directions is not triggered.
    public void moveForward() {
        eulerRotationY(0);
        if(!GameManager.isInStartPos && !GameManager.isInEndPos)StartCoroutine(MovePlayer(Vector3.forward * distanceToWalk));
    }
    public void moveBack() {
        eulerRotationY(180);
        if(!GameManager.isInStartPos && !GameManager.isInEndPos) StartCoroutine(MovePlayer(Vector3.back * distanceToWalk));
    }
    public void moveRight() {
        eulerRotationY(90);
        if(!GameManager.isInEndPos) StartCoroutine(MovePlayer(Vector3.right * distanceToWalk));
    }
    public void moveLeft() {
        eulerRotationY(-90);
        if(!GameManager.isInStartPos && !GameManager.isInEndPos)StartCoroutine(MovePlayer(Vector3.left * distanceToWalk));
    }
    
    //Sets the flags when the player is entering or exiting the start position or the end position
    private void OnTriggerEnter(Collider other) {
        if (other.transform.position.x < 0) GameManager.isInStartPos = true;
        if (other.transform.position.x >= GameManager.gridEqualSize - safetyMargin) GameManager.isInEndPos = true;
    }
    
    private void OnTriggerExit(Collider other) {
        if (other.transform.position.x < 0) GameManager.isInStartPos = false;
        if (other.transform.position.x >= GameManager.gridEqualSize - safetyMargin) GameManager.isInEndPos = false;
    }
    
    //resets the player rotations back to zero on axis X and Z, sets new directions for the Y axis for determining the orientation
    private void eulerRotationY(float angleRotation) {
        gameObject.transform.eulerAngles = baseEulerAngles;
        gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x,
            gameObject.transform.eulerAngles.y + angleRotation, gameObject.transform.eulerAngles.z);
    }
}
