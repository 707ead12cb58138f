/*
 * Collects coins that enter this object's trigger. An enabled coin is switched off and the global
 * CoinsCounter rises by one. Each pickup plays a clip from CoinClipsArray that steps further
 * through the array during a streak.
 */
using UnityEngine;

public class CharacterCoinCollider : MonoBehaviour 
{
    public AudioClip[] CoinClipsArray;
    /// <summary>
    /// Counts seconds since the current coin streak began. Update adds the frame time, and only a
    /// streak restart sets it back to zero.
    /// </summary>
    private float coinsSoundIndexCounter = 0;
    private float coinsNextSoundPlayConst = 1;
    private int coinsSoundPlayIndex = 0;
    private AudioSource audioSource;

	// Use this for initialization
	void Start () 
    {
        this.audioSource = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        coinsSoundIndexCounter += Time.deltaTime;
	}

    void OnTriggerEnter(Collider collider)
    {
        switch (collider.gameObject.tag)
        {
            case "coin":
                Coin playerCoin = collider.gameObject.GetComponent<Coin>();

                if (playerCoin.IsEnabled)
                {
                    playerCoin.EnableCoin(false);
                    Constants.NumerousConstants.CoinsCounter++;
                    
                    #region coins sfx

                    // A coin more than one second after the streak began restarts at clip 0.
                    // Otherwise the next clip plays, held at the last one. Coins 0.3 s and 0.6 s
                    // after a restart play clips 1 and 2, and a coin at 1.2 s plays clip 0 again.
                    if (coinsSoundIndexCounter > coinsNextSoundPlayConst)
                    {
                        coinsSoundIndexCounter = 0;
                        coinsSoundPlayIndex = 0;
                    }
                    else
                    {
                        coinsSoundPlayIndex++;
                        if (coinsSoundPlayIndex > CoinClipsArray.Length - 1)
                        {
                            coinsSoundPlayIndex = CoinClipsArray.Length - 1;
                        }
                    }

                    this.audioSource.clip = CoinClipsArray[coinsSoundPlayIndex];
                    this.audioSource.Play();
                    #endregion
                }
                break;

            default: break;
        }
    }
}
