/*
 * A collectible coin that starts hidden and stays hidden until EnableCoin(true) turns on its
 * sprite and collider together. GameWorld does this when it launches a shelf on a coin turn.
 */
using Microsoft.Xna.Framework;
using UnityEngine.SceneManagement;
using UnityEngine;

public class Coin : MonoBehaviour
{
    private Shelf ownerShelf;
    private FVector2 startPosition;
    private FarseerPhysics.Dynamics.Body physicsBody;
    private bool isEnabled = false;

    public bool IsEnabled
    {
        get
        {
            return isEnabled;
        }
    }

    /// <summary>
    /// Every coin begins hidden and non-colliding, so only GameWorld can reveal it.
    /// </summary>
    void Start ()
    {
        EnableCoin(false);
    }

    public void EnableCoin(bool enabledFlag)
    {
        isEnabled = enabledFlag;
        this.GetComponent<SpriteRenderer>().enabled = enabledFlag;
        this.GetComponent<Collider>().enabled = enabledFlag;
    }

    void Update ()
    {

    }
}
