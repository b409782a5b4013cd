/*
 * Breaks a Tile-tagged floor tile when the player enters its trigger: it marks the player as
 * moving, plays the tile's sound, swaps in the break material and destroys the tile 0.2 seconds
 * later.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tile : MonoBehaviour
{
    
    public int xCoord;
    public int zCoord;
    public List<Tile> neigh;
    public int type;
    [SerializeField]
    private Material breakMaterial;
    private MeshRenderer mr;
    private float delayDestroy = 0.2f;
    // Start is called before the first frame update
    void Start()
    {
        mr = GetComponent<MeshRenderer>();
    }

     void OnTriggerEnter(Collider other)
    {
        if (gameObject.CompareTag("Tile"))
        {
                if (other.GetComponent<Player>() != null)
                {
                    // mr is set in Start, so a trigger before Start has run is ignored.
                    if(mr != null)
                    {
                    other.GetComponent<PlayerMove>().isMoving = true;
                    transform.GetComponent<AudioSource>().Play();
                    mr.material = breakMaterial;
                    Destroy(gameObject, delayDestroy);
                    }
                }
        }
    }


}
