/*
 * Keeps a bonus pickup moving with the game. Start links the Farseer body back to this object,
 * gives the body this object's tag as its objectId and makes it a sensor. Update then shifts the
 * body along positive Y each frame.
 */
using UnityEngine;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

public class BonusObject : MonoBehaviour
{
    //enums
    public enum BonusObjectType
    {
        ClockBonusOBjectType,
        InvisibleBallBonusObjectType,
        DublicateBallBonusObject
    }

    //variables
    public BonusObjectType currentBonusObjectType;

    // Use this for initialization
    void Start()
    {
        if (gameObject.GetComponent<FSBodyComponent>())
        {
            gameObject.GetComponent<FSBodyComponent>().OwnerObject = gameObject;
            Body physicsBody = gameObject.GetComponent<FSBodyComponent>().PhysicsBody;
            physicsBody.objectId = gameObject.tag;
            physicsBody.IsSensor = true;
        }

    }

    // Update is called once per frame
    void Update()
    {
        FVector2 tempPosition = gameObject.GetComponent<FSBodyComponent>().PhysicsBody.Position;
        // Y grows by GameSpeed times the frame time, so speed 4 over a 0.02 s frame moves it 0.08.
        // The clock bonus in Character halves this speed.
        tempPosition = new FVector2(tempPosition.X, tempPosition.Y + Constants.NumerousConstants.GameSpeed * Time.deltaTime);
        gameObject.GetComponent<FSBodyComponent>().PhysicsBody.Position = tempPosition;
    }
}
