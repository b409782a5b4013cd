using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

//this class represents the functionality of a level selector btn, its going to be used for the levelsList Panel
public class LevelSelectorBtn : MonoBehaviour
{
    [SerializeField] public LevelSO containedLevel;
    
    private RawImage rawImg;
    
    //Prefabs for star representation of the points obtained
    public Texture oneTex; 
    public Texture twoTex;
    public Texture threeTex;

    public void setLevelSettings() {
        GameManager.gridEqualSize = containedLevel.gridEqualSize;
        GameManager.minPathLength = containedLevel.minPathLength;
        GameManager.powerUpsNumber = containedLevel.powerUpsNumber;
        GameManager.enemyNumber = containedLevel.enemyNumber;
        GameManager.sunTimeModeDuration = containedLevel.sunTimeModeDuration;
        GameManager.enemyTimeToReachPos = containedLevel.enemyTimeToReachPos;
        GameManager.cameraPos = containedLevel.cameraPos;
        GameManager.cameraRot = containedLevel.cameraRot;
        GameManager.deadPenal = containedLevel.deadPenal;
        GameManager.sunTimeUsesPenal = containedLevel.sunTimeUsesPenal;
        GameManager.idCurrentLevel = containedLevel.levelNumber;
    }
}
