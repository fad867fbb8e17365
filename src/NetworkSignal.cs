/*
 * Switches the sprite of the Image on the same object to match the network state it is given:
 * wifi, mobile network or no signal.
 */
using UnityEngine;
using UnityEngine.UI;


public class NetworkSignal : MonoBehaviour
{
    public Sprite noSignal;
    public Sprite hasSignal;
    public Sprite hasWifi;

    private Image net;

    void Start()
    {
        if (null == net)
        {
            net = GetComponent<Image>();
        }
    }

    /// <summary>
    /// The Image is looked up again if Start has not cached it. Any status other than the three
    /// handled leaves the current sprite in place.
    /// </summary>
    public void UpdateNetInfo(ENetWorkStatus nStatus)
    {
        if (null == net)
        {
            net = GetComponent<Image>();
        }

        if (null == net)
        {
            return;
        }

        if (nStatus == ENetWorkStatus.WifiEnabled)
        {
            net.sprite = hasWifi;
        }
        else if (nStatus == ENetWorkStatus.NetEnabled)
        {
            net.sprite = hasSignal;
        }
        else if (nStatus == ENetWorkStatus.NetDisabled)  //not happen
        {
            net.sprite = noSignal;
        }
        else
        {
        }
    }
}
