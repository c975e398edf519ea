/*
 * Starts loading an interstitial via AdManager on scene start; showInter shows it.
 */
using UnityEngine;

public class RequestInterstitial : MonoBehaviour
{
    void Start()
    {
        AdManager.Instance.RequestInterstial();
    }
    public void showInter()
    {
        AdManager.Instance.ShowInterstial();
    }
}
