/*
 * Spawns the falling shelves, sets the difficulty ramp and gates the bonus and coin timing.
 * ShelvesPool holds groups of pre-built shelves. Each LateUpdate, while generation runs, a random
 * group is picked and one of its idle shelves or shelf containers is set moving, at an interval
 * that shrinks as game speed rises. Every sixth launch reveals coins, and a timer marks when the
 * next single shelf should carry a random bonus. Shelf colliders are turned into sensors while the
 * invisibility bonus is on.
 */
using UnityEngine;

public class GameWorld : Manager
{
    /// <summary>
    /// Expected layout: each child is a group picked by random index. A group's children are either
    /// Shelf objects or containers whose children are Shelf objects.
    /// </summary>
    public GameObject ShelvesPool;
    private int prefabsLength;

    private float gameSpeedUpTimerCounter = 0.0f;

    private float shelfGenerateTimeCounter = 0.0f;
    private float generateBonusTimeStepCounter = 0.0f;

    private bool runGenerateShelves = false;
    private GameObject lastShelfToMove;

    private int lastShelfId = -1;
    private int lastShelfParentId = -1;

    public float CustomGameWorldSpeed = 1.5f;

    public GameObject[] BonusObjects;
    private bool needToenerateBonus = false;

    /// <summary>
    /// Counts shelf launches. It wraps at 6 to mark coin turns.
    /// </summary>
    private int coinsAppearConter = 0;

    private float newGameSpeed;
    private float newShelvesGenerateTime;

    // Use this for initialization
    void Start ()
    {
        // These are shared static values, so each new scene resets them here before the speed-ups
        // of the last run carry over.
        Constants.NumerousConstants.GameSpeed = 2.0f;
        Constants.NumerousConstants.ShelvesGenerateTime = 1.0f;
    }

    void LateUpdate()
    {
        if (runGenerateShelves)
        {
            GenerateShelves();
        }
        // Runs even after StopManager, so sensor state keeps following the invisibility bonus.
        UpdateShelvesColiders();
    }

    /// <summary>
    /// Walks two levels under each group so that shelves nested in containers are reached as well
    /// as direct children.
    /// </summary>
    private void UpdateShelvesColiders()
    {
        foreach (Transform child in ShelvesPool.transform) //go throw parents
        {
            foreach (Transform child2 in child)           //go throw childrens
            {
                if (child2.GetComponent<Shelf>())
                {
                    // While InvisibleBonusIsOn, the shelf body becomes a sensor, so it registers
                    // contact but does not block the characters.
                    child2.GetComponent<FSBodyComponent>().PhysicsBody.IsSensor = Constants.NumerousConstants.InvisibleBonusIsOn;
                }
                else
                {
                    foreach (Transform child3 in child2)       //go throw child3s
                    {
                        if (child3.GetComponent<Shelf>())
                        {
                            child3.GetComponent<FSBodyComponent>().PhysicsBody.IsSensor = Constants.NumerousConstants.InvisibleBonusIsOn;
                        }
                    }
                }
            }
        }
    }

    private void GenerateShelves()
    {
        bool appearCoin = false;

        shelfGenerateTimeCounter += Time.deltaTime;
        gameSpeedUpTimerCounter += Time.deltaTime;
        generateBonusTimeStepCounter += Time.deltaTime;

        // The flag stays set until a single shelf consumes it. The timer restarts when the flag is
        // raised, not when the bonus appears.
        if(generateBonusTimeStepCounter >= Constants.NumerousConstants.GenerateBonusTimeStep && !needToenerateBonus)
        {
            needToenerateBonus = true;
            generateBonusTimeStepCounter = 0.0f;
        }

        // One launch per ShelvesGenerateTime seconds. The counter resets even when no idle shelf
        // is found, so that tick is skipped.
        if (shelfGenerateTimeCounter >= Constants.NumerousConstants.ShelvesGenerateTime)
        {
            shelfGenerateTimeCounter = 0.0f;
            int randomShelfIndex = GetRandomShelfParentIndex();
            lastShelfParentId = randomShelfIndex;
            coinsAppearConter++;
            // The 6th, 12th, 18th and later launches are coin turns.
            if (coinsAppearConter == 6)
            {
                appearCoin = true;
                coinsAppearConter = 0;
            }

            GameObject randomShelf = GetRandomShelf(randomShelfIndex);
            if (randomShelf)
            {
                // A container launches all of its Shelf children together. Containers never take a
                // bonus, but they do reveal coins on a coin turn.
                if (randomShelf.tag == "shelfparent")
                {
                    foreach (Transform child in randomShelf.transform)
                    {
                        Shelf shelf = child.GetComponent<Shelf>();

                        if (shelf)
                        {
                            shelf.IsMoving = true;
                            if (appearCoin)
                            {
                                Coin[] coins = shelf.GetComponentsInChildren<Coin>();
                                foreach (var coin in coins)
                                {
                                    coin.EnableCoin(true);
                                }
                            }
                        }
                    }
                }
                else
                {
                    Shelf newShelf = randomShelf.GetComponent<Shelf>();
                    newShelf.IsMoving = true;
                    // A pending bonus goes onto a single shelf and cancels coins for that launch.
                    if (needToenerateBonus)
                    {
                        needToenerateBonus = false;
                        newShelf.InstantiateBonusObject(BonusObjects[Random.Range(0, BonusObjects.Length)]);
                        appearCoin = false;
                    }

                    if (appearCoin)
                    {
                        Coin[] coins = newShelf.GetComponentsInChildren<Coin>();
                        foreach (var coin in coins)
                        {
                            coin.EnableCoin(true);
                        }
                    }
                }
            }
        }

        // Speed-up: if GameSpeedUpTimeStep were 1.1, GameSpeed would go from 2.0 to 2.2 and
        // ShelvesGenerateTime from 1.0 to about 0.909, so shelves move faster and spawn more
        // often.
        if(gameSpeedUpTimerCounter >= Constants.NumerousConstants.GameSpeedUpTime){
			gameSpeedUpTimerCounter = 0.0f;
            Constants.NumerousConstants.GameSpeed *= Constants.NumerousConstants.GameSpeedUpTimeStep;
			Constants.NumerousConstants.ShelvesGenerateTime /= Constants.NumerousConstants.GameSpeedUpTimeStep;
		}
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so the result is a valid group
    /// index from 0 to childCount-1. prefabsLength must first be set by InitManager.
    /// </summary>
    private int GetRandomShelfParentIndex()
    {
        return Random.Range(0, prefabsLength);
    }

    /// <summary>
    /// Returns the first idle direct Shelf in the group, or the first container with at least one
    /// idle shelf. For a container, the container itself is returned. Returns null when everything
    /// in the group is already moving.
    /// </summary>
    private GameObject GetRandomShelf(int parentIndex)
    {
        GameObject outGameObject = null;

        foreach (Transform child in ShelvesPool.transform.GetChild(parentIndex))
        {
            if (child.GetComponent<Shelf>())
            {
                if (!child.GetComponent<Shelf>().IsMoving)
                {
                    outGameObject = child.gameObject;
                    // Only direct shelves record lastShelfId. The container branch does not.
                    lastShelfId = outGameObject.GetComponent<Shelf>().ShelfId;
                    break;
                }
            }
            else
            {
                bool breaked = false;
                foreach (Transform child2 in child.transform)
                {
                    Shelf shelf = child2.GetComponent<Shelf>();
                    if (!shelf.IsMoving)
                    {
                        outGameObject = child.gameObject;
                        breaked = true;
                        break;
                    }
                }

                if (breaked)
                    break;
            }
        }

        return outGameObject;
    }

    /// <summary>
    /// Must run before StartManager, because GetRandomShelfParentIndex depends on this count.
    /// </summary>
    public override void InitManager()
    {
        prefabsLength = ShelvesPool.transform.childCount;
    }

    public override void StartManager()
    {
        runGenerateShelves = true;
    }

    public override void StopManager()
    {
        runGenerateShelves = false;
    }

    public override void DestroyMnager()
    {

    }
}
