// Stand-in for the Farseer physics port (Microsoft.Xna.Framework.FVector2, FarseerPhysics.Dynamics
// and its Contacts, and the global FSBodyComponent/FSShapeComponent/FSWorldComponent components).
// No simulation: bodies hold what the scripts set, and the host reports contacts between them.
using System.Collections.Generic;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using Microsoft.Xna.Framework;
using UnityEngine;

namespace Microsoft.Xna.Framework
{
    public struct FVector2
    {
        public float X;
        public float Y;

        public FVector2(float x, float y)
        {
            X = x;
            Y = y;
        }
    }
}

namespace FarseerPhysics.Dynamics
{
    public delegate bool OnCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact);

    public delegate void OnSeparationEventHandler(Fixture fixtureA, Fixture fixtureB);

    public class Fixture
    {
        public Body Body { get; internal set; }
    }

    public class Body
    {
        internal readonly Fixture fixture = new Fixture();

        public FVector2 Position;
        public FVector2 LinearVelocity;
        public bool IsSensor;
        public bool FixedRotation;
        public bool Awake;
        public string objectId;
        public FSBodyComponent UserFSBodyComponent;

        public event OnCollisionEventHandler OnCollision;
        public event OnSeparationEventHandler OnSeparation;

        public Body()
        {
            fixture.Body = this;
        }

        internal void Collide(Body other, Contact contact) => OnCollision?.Invoke(fixture, other.fixture, contact);

        internal void Separate(Body other) => OnSeparation?.Invoke(fixture, other.fixture);
    }

    public class World
    {
        private readonly List<Contact> contacts = new List<Contact>();

        public FVector2 Gravity;

        /// <summary>For the host: the two bodies touch; each body's handler gets its own fixture first.</summary>
        public void ReportContact(Body a, Body b)
        {
            Contact contact = new Contact { FixtureA = a.fixture, FixtureB = b.fixture, touching = true };
            contacts.Add(contact);
            a.Collide(b, contact);
            b.Collide(a, contact);
        }

        /// <summary>For the host: the two bodies stop touching.</summary>
        public void EndContact(Body a, Body b)
        {
            foreach (Contact contact in contacts.FindAll(c => c.touching && (c.FixtureA == a.fixture && c.FixtureB == b.fixture || c.FixtureA == b.fixture && c.FixtureB == a.fixture)))
            {
                contact.touching = false;
                contacts.Remove(contact);
                a.Separate(b);
                b.Separate(a);
            }
        }
    }
}

namespace FarseerPhysics.Dynamics.Contacts
{
    public class Contact
    {
        internal bool touching;

        public Fixture FixtureA { get; internal set; }
        public Fixture FixtureB { get; internal set; }

        public bool IsTouching() => touching;
    }
}

/// <summary>Makes the object's body where the object stands, tagged as the object, and keeps the object on the body.</summary>
public class FSBodyComponent : MonoBehaviour
{
    public GameObject OwnerObject;

    public Body PhysicsBody { get; private set; }

    void Awake()
    {
        PhysicsBody = new Body { Position = new FVector2(transform.position.x, transform.position.y), UserFSBodyComponent = this, objectId = gameObject.tag };
    }

    void LateUpdate()
    {
        transform.position = new Vector3(PhysicsBody.Position.X, PhysicsBody.Position.Y, transform.position.z);
    }
}

public class FSShapeComponent : MonoBehaviour
{
    public float Density;
}

public class FSWorldComponent : MonoBehaviour
{
    public static World PhysicsWorld { get; private set; }

    void Awake()
    {
        PhysicsWorld = new World();
    }
}
