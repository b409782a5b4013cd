/*
 * Runs the timed sun mode from a UI button: while GameManager.sunTimeMode is set it counts down,
 * shows the remaining seconds and locks the button, then restores the button and ends the mode. A
 * pending solarVision power-up starts a free round, which skips the points penalty charged at the
 * end of a paid round.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SunTimeButton : MonoBehaviour
{
    /// <summary>
    /// Read from GameManager when the component is created, and used to reset countdown after each
    /// round.
    /// </summary>
    public float sunTime = GameManager.sunTimeModeDuration;
    private float countdown;
    private Texture defaultImage;
    public Texture emptyImage;
    private TextMeshProUGUI textUI;
    public RawImage freeIcon;

    void Start()
    {
        defaultImage = GetComponent<RawImage>().texture;
        textUI = GetComponentInChildren<TextMeshProUGUI>();
        textUI.color = Color.HSVToRGB(219f / 360f, 0.87f, 0.28f);
        countdown = GameManager.sunTimeModeDuration;
    }

    // Update is called once per frame
    void Update()
    {
        // The flag is cleared here so the free round starts only once per pickup, and the
        // countdown is reset to a full duration.
        if (GameManager.solarVision)
        {
            countdown = GameManager.sunTimeModeDuration;
            GameManager.freeSunTime = true;
            GameManager.sunTimeMode = true;
            GameManager.solarVision = false;
            WorldController wc = GameObject.FindGameObjectWithTag("WorldController").GetComponent<WorldController>();
            wc.hideAllIndicators();
            wc.puIndicatorImages[1].SetActive(true);
            wc.powerUpIndicator.GetComponent<Animator>().Play("PU_Indicator");
        }
        if (GameManager.sunTimeMode)
        {
            GetComponent<RawImage>().texture = emptyImage;
            countdown -= Time.deltaTime;

            // Whole seconds are shown, rounded, above half a second, so the last number, 1, stays
            // until the countdown reaches zero.
            if (countdown > 0.5f)
            {
                textUI.text = countdown.ToString("0");
                GetComponent<Button>().interactable = false;
            }

            freeIcon.gameObject.SetActive(false);

            if (countdown <= 0)
            {
                GetComponent<Button>().interactable = true;
                GetComponent<RawImage>().texture = defaultImage;
                textUI.text = "";
                countdown = sunTime;
                GameManager.sunTimeMode = false;
                // freeSunTime is consumed here, so the next round without a pickup is charged
                // sunTimeUsesPenal points.
                if (GameManager.freeSunTime)
                {
                    GameManager.freeSunTime = false;
                } else
                {
                    GameManager.currentPoints -= GameManager.sunTimeUsesPenal;
                }
            }
        }
    }
}
