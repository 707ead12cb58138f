using UnityEngine;
using Microsoft.Xna.Framework;

/// <summary>
/// A pooled shelf. GameWorld sets IsMoving; it then rises with the game until it passes TopY, and
/// goes back to where it started, idle and without coins.
/// </summary>
public class Shelf : MonoBehaviour
{
    public int ShelfId;
    public bool IsMoving;
    public float TopY = 6.0f;

    private const float bonusOffsetY = 0.5f;

    private FarseerPhysics.Dynamics.Body physicsBody;
    private FVector2 startPosition;

    void Start()
    {
        physicsBody = GetComponent<FSBodyComponent>().PhysicsBody;
        startPosition = physicsBody.Position;
    }

    void Update()
    {
        if (!IsMoving)
            return;

        // Rises GameSpeed units per second, as BonusObject does.
        FVector2 position = physicsBody.Position;
        position = new FVector2(position.X, position.Y + Constants.NumerousConstants.GameSpeed * Time.deltaTime);
        if (position.Y > TopY)
        {
            position = startPosition;
            IsMoving = false;
            foreach (Coin coin in GetComponentsInChildren<Coin>())
            {
                coin.EnableCoin(false);
            }
        }
        physicsBody.Position = position;
    }

    public void InstantiateBonusObject(GameObject bonusObjectPrefab)
    {
        Vector3 position = new Vector3(transform.position.x, transform.position.y + bonusOffsetY, transform.position.z);
        Instantiate(bonusObjectPrefab, position, Quaternion.identity);
    }
}
