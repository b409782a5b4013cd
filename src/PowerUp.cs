using UnityEngine;

public class PowerUp : MonoBehaviour
{ 
    //number of powerups avaliable
    private int effectsAvaliable = 4;
    //powerUp chosen
    private int type;
    //Sprite animator 
    private Animator animator;
    
    private void Start() {
        //if there are enemies avaliable offer the 4 powerUps, else, its better to not offer the powerup to kill enemies
        if (GameManager.enemyNumber > 0) {
            type = UnityEngine.Random.Range(1, effectsAvaliable + 1);
        }
        else {
            type = UnityEngine.Random.Range(1, effectsAvaliable);
        }
        animator = GetComponent<Animator>();
        animator.Play("PowerUpIdle");
    }

    public void OnPlayerCollision() {
        switch (type) {
            
            case 1:
                changeDirectionsPU();
                break;
            case 2:
                solarVisionPU();
                break;
            case 3:
                startAgainPU();
                break;
            case 4:
                enemyKillerPU();
                break;
        }
        Destroy(gameObject);
    }

    //Invokes the specific method depending on the powerUp chosen to make the effect call
    private void changeDirectionsPU() {
        GameManager.clearPowerUpEffects();
        GameManager.switchedDirections = true;
    }
    
    private void enemyKillerPU() {
        GameManager.clearPowerUpEffects();
        GameManager.invincible = true;
    }
    
    private void startAgainPU() {
        GameManager.clearPowerUpEffects();
        GameManager.startAgain = true;
        
    }

    private void solarVisionPU() {
        GameManager.clearPowerUpEffects();
        GameManager.sunTimeModeDuration = 1;
        GameManager.solarVision = true;
    }
}
