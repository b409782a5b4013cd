using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelsListUI : MonoBehaviour
{
    //the list of btns needed to spawn the levels
    public List<GameObject> lvlBtnList;

    public GameObject titlePanelUI;
    private void Start() {
        if (!GameManager.titlePanelScreenIsShowing) {
            titlePanelUI.SetActive(false);
        }

        levelsListSound = transform.GetComponent<AudioSource>();
        for (int i = 0; i < lvlBtnList.Count; i++) {
            //knowing if the current level is saved, (all the levels are always detected)            
            int id = lvlBtnList[i].GetComponent<LevelSelectorBtn>().containedLevel.levelNumber;
            if (GameManager.levelsScore.ContainsKey(id)) {
                //Updating the star texture
                setTextureWithPoints(GameManager.levelsScore[id], lvlBtnList[i].GetComponent<LevelSelectorBtn>());
                
                //unlocking the next level
                if (i + 1 < lvlBtnList.Count && lvlBtnList[i+1] != null && GameManager.levelsScore[id] >= GameManager.minScoreToUnlock ) {
                    lvlBtnList[i + 1].GetComponent<Button>().interactable = true;
                }
            }
        }
    }

    private AudioSource levelsListSound;
    private void Update() {
        
        //Detecting input to close title panel
        if (titlePanelUI.activeSelf == true && GameManager.titlePanelScreenIsShowing && (Input.anyKey)) {
            levelsListSound.Play();
            GameManager.titlePanelScreenIsShowing = false;
            StartCoroutine(playSoundAndDissapear(titlePanelUI));
        }
    }

    //Method that updates the btn image
    public void setTextureWithPoints(int numberOfPoints, LevelSelectorBtn btn) {

        if (numberOfPoints >= 9) {
            btn.GetComponent<RawImage>().texture = btn.threeTex;
        } else if (numberOfPoints < 9 && numberOfPoints >= 6) {
           
            btn.GetComponent<RawImage>().texture = btn.twoTex;
        } else if (numberOfPoints < 6 && numberOfPoints >= 5) {
          
            btn.GetComponent<RawImage>().texture = btn.oneTex;
        }
        GameManager.currentPoints = GameManager.startingPoints;
    }
    
    //Method to play a sound on the title panel
    IEnumerator playSoundAndDissapear(GameObject go) {
        while (levelsListSound.isPlaying) {
            yield return null;
        }
        if(go != null) go.SetActive(false);
    }
    
}
