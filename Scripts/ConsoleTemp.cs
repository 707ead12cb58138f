/*
 * Each frame, writes the ads controller's banner-loaded flag into a UI text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConsoleTemp : MonoBehaviour
{
    public Text console;

    void Start()
    {
        // Keeps this object alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        console.text = "Ad is loaded = " + Telrolin.Plugins.Ads.AdsController.Instance.BannerAdIsLoaded;
    }
}
