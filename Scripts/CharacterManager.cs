/*
 * Tracks how many ball characters are alive and decides when a death ends the game. Extra
 * characters are cloned from a scene object tagged "Player". A death destroys the character while
 * more than one remains, and it calls GameManager.GameOver when the last one dies. The gameManager
 * reference is set only through InitManager(GameManager), which GameManager calls during its own
 * initialization.
 */
using UnityEngine;
using Microsoft.Xna.Framework;

public class CharacterManager : Manager
{
    private GameManager gameManager;
    private GameObject characterPrefab;

    /// <summary>
    /// Starts at 1 to count the character already placed in the scene.
    /// </summary>
    private int globalCharacterCount = 1;

    void Start()
    {
        InitManager();
        StartManager();
    }

    void Update()
    {

    }

    public void InitManager(GameManager gameManager)
    {
        this.gameManager = gameManager;
    }

    public override void StartManager()
    {

    }

    public override void StopManager()
    {

    }

    public override void DestroyMnager()
    {

    }

    public void IncreaseGlobalCharactersCount(Vector3 position)
    {
        // Clones whichever object FindGameObjectWithTag returns first, so any live character can
        // serve as the template.
        characterPrefab = GameObject.FindGameObjectWithTag("Player");
        GameObject.Instantiate(characterPrefab, position, Quaternion.identity);
        globalCharacterCount++;
    }

    public void Death(GameObject characterToDeath)
    {
        // The last character is never destroyed. The scene keeps it while the game-over menu is
        // shown.
        if(globalCharacterCount > 1)
        {
            globalCharacterCount--;
            Destroy(characterToDeath);
        }
        else
        {
            gameManager.GameOver();
        }
    }

    public void InvisibleAllBallCharacters(bool invisibilityFlag)
    {
        Character[] balls = FindObjectsOfType<Character>();
        foreach (var ball in balls)
        {
            SpriteRenderer spriteRender = ball.gameObject.GetComponent<SpriteRenderer>();
            // A true flag sets alpha to 0.6. False restores full opacity, and the RGB channels are
            // kept.
            float value = invisibilityFlag ? 0.6f : 1.0f;
            spriteRender.color = new Color(spriteRender.color.r, spriteRender.color.g, spriteRender.color.b, value);
        }
    }
}
