/*
 * Holds one level's settings as an editor asset. LevelSelectorBtn.setLevelSettings copies every
 * field into the GameManager static of the same name, and levelNumber into idCurrentLevel.
 */
using UnityEngine;

//Scriptable object to instantiate easier levels
[CreateAssetMenu(fileName = "LevelSO", menuName="ScriptableObjects/LevelSO")]
public class LevelSO : ScriptableObject
{
    [SerializeField] public int levelNumber;
    [SerializeField] public int gridEqualSize;
    /// <summary>
    /// PathGenerator compares this with the path's tile count, including the start and end tiles,
    /// and regenerates shorter paths.
    /// </summary>
    [SerializeField] public int minPathLength;
    [SerializeField] public int powerUpsNumber;
    [SerializeField] public int enemyNumber;
    [SerializeField] public int sunTimeModeDuration;
    [SerializeField] public float enemyTimeToReachPos;
    [SerializeField] public Vector3 cameraPos;
    [SerializeField] public Vector3 cameraRot;
    [SerializeField] public int deadPenal;
    [SerializeField] public int sunTimeUsesPenal;
    
    
}
