/*
 * Fades this tile's material out while GameManager.sunTimeMode is on and back in when it turns
 * off, with the two flags making each change of mode start exactly one coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoftTile : MonoBehaviour
{
    private bool canDisapear = true;
    /// <summary>
    /// canApear starts false, so the tile does not fade in until a fade-out has happened.
    /// </summary>
    private bool canApear;
    private Material mat;

    // Start is called before the first frame update
    void Start()
    {
        mat = GetComponent<MeshRenderer>().material;
        Color temp = mat.color;
        temp.a = 1.0f;
        mat.color = temp;
    }

    // Update is called once per frame
    void Update()
    {
        if(GameManager.sunTimeMode)
        {
            if (canDisapear)
            {
                StartFadeOut();
                canDisapear = false;
                canApear = true;
            }
        } else
        {
            if (canApear)
            {
                StartFadeIn();
                canApear = false;
                canDisapear = true;
            }
        }
    }

    private IEnumerator fadeIn()
    {
        // Steps alpha by 0.05 every 0.05 seconds, about 21 steps or one second for a full fade;
        // the bound above 1 keeps the step near 1.0 despite float drift.
        for(float f = 0f; f <= 1.05; f += 0.05f) 
        {
            Color temp = mat.color;
            temp.a = f;
            mat.color = temp;
            yield return new WaitForSeconds(0.05f);
        }
    }

    private IEnumerator fadeOut()
    {
        for (float f = 1f; f >= -0.05; f -= 0.05f)
        {
            Color temp = mat.color;
            temp.a = f;
            mat.color = temp;
            yield return new WaitForSeconds(0.05f);
        }
    }

    private void StartFadeIn()
    {
        StartCoroutine("fadeIn");
    }

    private void StartFadeOut()
    {
        StartCoroutine("fadeOut");
    }

}
