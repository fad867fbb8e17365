/*
 * Shows a battery level on the Image of the same object: a red or green sprite picked by a
 * threshold of 20, and a fill amount derived from the power value.
 */
using UnityEngine;
using UnityEngine.UI;


public class BatteryStatus : MonoBehaviour
{
    public Sprite green;
    public Sprite red;

    private Image batteryLevel;

    private float low = 0.25f;
    private float high = 0.7f;

	// Use this for initialization
	void Start ()
    {
        batteryLevel = GetComponent<Image>();
    }
	
	
    // Update is called once per frame
    void Update ()
    {
    }

    public void UpdateBatteryInfo(float fPower)
    {
        // The Image is fetched here as well, in case this runs before Start has cached it.
        if (null == batteryLevel)
        {
            batteryLevel = GetComponent<Image>();

            if (null == batteryLevel)
            {
                return;
            }
        }

        if (null == green || null == red)
        {
            return;
        }

        //The buffer power is less than 20%.
        if (fPower < 20)
        {
            batteryLevel.sprite = red;
        }
        else
        {
            batteryLevel.sprite = green;
        }

        // For fPower 100 the fill is 0.7, for 0 it is 0.95, and 20 gives 0.7 + 80 * 0.25 / 100 =
        // 0.9.
        batteryLevel.fillAmount = high + (1.0f * (100 - fPower) * low / 100);
    }
}
