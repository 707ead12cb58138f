/*
 * Drives one physics ball. Each frame it tilts the shared Farseer world gravity from the
 * accelerometer, keeps its body awake and scales the roll sound. Farseer collision callbacks send
 * each contact, by the other body's objectId, to death, bonus pickup, or hit and roll sounds.
 * Clock and invisibility bonuses change global Constants values, queue their type on this ball and
 * schedule ResetBonusAction, which undoes the effect only once no ball still has that type queued.
 * Audio sources are used by index: 0 rolling, 1 bonus pickup, 2 bounder and shelf hits, 3 player
 * hits.
 */
using UnityEngine;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

public class Character : MonoBehaviour
{
    //variables
    private const float soundScaler = 0.15f;
    public bool IsActive;
    private CharacterManager characterManager;
    public float MoveVelocityX;

    private Body physicsBody;
    private List<Contact> lastContacts;
    /// <summary>
    /// Holds the timed bonus types this ball picked up and has not yet reset, oldest first.
    /// BonusIsPending scans this queue on every ball.
    /// </summary>
    private Queue<BonusObject.BonusObjectType> pendingBonusObjectTypes = new Queue<BonusObject.BonusObjectType>();

    // Shared by all balls: saved by the first clock bonus and restored when no ball's clock is pending.
    private static float previousGameSpeed;
    private static float previousshelfGenerationTime;

    private AudioSource[] audioSources;
    private bool rolling;

    void OnEnable()
    {
        // Every ball reports death, invisibility and duplication to the one CharacterManager found
        // when it is enabled.
        this.characterManager = GameObject.FindObjectOfType<CharacterManager>();
    }

    void Start()
    {
        this.GetComponent<FSBodyComponent>().OwnerObject = this.gameObject;
        this.GetComponent<FSShapeComponent>().Density = 1;
        this.physicsBody = this.GetComponent<FSBodyComponent>().PhysicsBody;
        this.physicsBody.objectId = this.gameObject.tag;
        this.physicsBody.FixedRotation = true;
        this.physicsBody.OnCollision += OnCollisionEventEnter;
        this.physicsBody.OnSeparation += OnCollisionEventExit;
        this.lastContacts = new List<Contact>();
        this.SetCharacterSoundVolumes();
    }

    /// <summary>
    /// Sets every source from index 1 onward to the 0.15 cap, leaving index 0 to RegulateRollSound,
    /// and sets the first child's source to 0.15 / 8, about 0.019.
    /// </summary>
    private void SetCharacterSoundVolumes()
    {
        this.audioSources = this.GetComponents<AudioSource>();
        for (int i = 1; i < audioSources.Length; i++)
        {
            audioSources[i].volume = soundScaler;
        }

        this.transform.GetChild(0).gameObject.GetComponent<AudioSource>().volume = Character.soundScaler / 8;
    }

    void Update()
    {
        this.MoveCharacter();
        if (this.physicsBody != null)
        {
            // Keeping the body awake lets the gravity set by MoveCharacter act on it after it
            // comes to rest, since a sleeping Farseer body is not simulated.
            this.physicsBody.Awake = true;
        }
        this.RegulateRollSound(0);
    }

    private void RegulateSounds(int audioSourceIndex)
    {
        FVector2 linearVelocity = physicsBody.LinearVelocity;

        // Hit volume is the larger absolute velocity component over 40, capped at 0.15 and then
        // divided by 3. Velocity (-12, 3) gives 0.3, capped to 0.15, so 0.05; speed 4 gives about
        // 0.033.
        float maxVelocity = Mathf.Abs(linearVelocity.X) >= Mathf.Abs(linearVelocity.Y) ? Mathf.Abs(linearVelocity.X) :
                                                                                    Mathf.Abs(linearVelocity.Y);

        float volume = maxVelocity / 40;
        float finalVolume = volume >= soundScaler ? soundScaler : volume;
        audioSources[audioSourceIndex].volume = finalVolume / 3;
    }

    private void RegulateRollSound(int audioSourceIndex)
    {
        FVector2 linearVelocity = physicsBody.LinearVelocity;
        // The volume changes only while horizontal speed dominates. It becomes |vx| / 30, capped
        // at 0.08 and halved, so vx 1.5 gives 0.025. A zero time scale gives silence, and a mostly
        // vertical velocity leaves the last volume in place.
        if (Mathf.Abs(linearVelocity.X) > Mathf.Abs(linearVelocity.Y))
        {
            float maxVolCoeff = 0.08f;
            float volume = Time.timeScale == 0 ? 0 : Mathf.Abs(linearVelocity.X) / 30;
            volume = volume >= maxVolCoeff ? maxVolCoeff : volume;
            audioSources[audioSourceIndex].volume = volume / 2;
        }
    }

    private void MoveCharacter()
    {
        float inputAcceleration = Input.acceleration.x;

        // Gravity belongs to the whole physics world, so this tilts every body, not just this
        // ball. A tilt of 0.5 sets X to -0.5 times GameGravity while Y stays GameGravity.
        FSWorldComponent.PhysicsWorld.Gravity = new FVector2(-inputAcceleration *
                                                             Constants.NumerousConstants.GameGravity,
                                                             Constants.NumerousConstants.GameGravity);
    }


    private void UpdateCharacterContactsList()
    {
        for (int i = 0; i < lastContacts.Count; i++)
        {
            if (!lastContacts[i].IsTouching())
            {
                lastContacts.RemoveAt(i);
                i = Mathf.Max(0, i - 1);
            }
        }
    }

    /// <summary>
    /// Leaving a shelf stops the roll loop on source 0.
    /// </summary>
    private void OnCollisionEventExit(Fixture fixtureA, Fixture fixtureB)
    {
        switch (fixtureB.Body.objectId)
        {
            case "shelf":
                this.rolling = false;
                this.PlayRollSoundSfx(0, false);
                break;

            default:
                break;
        }
    }

    private bool OnCollisionEventEnter(Fixture fixtureA, Fixture fixtureB, Contact contact)
    {
        // Dispatches on fixtureB's objectId. Ids with no case here are only recorded in
        // lastContacts.
        switch (fixtureB.Body.objectId)
        {
            case "loose_bounder":
                // A loose_bounder hands the ball to CharacterManager.Death and then disables all
                // of its audio.
                this.characterManager.Death(this.gameObject);
                this.StopCharacter();
                break;

            case "bonus":
                // Depends on BonusObject.Start having stored its object as the body's OwnerObject.
                BonusObject bonusObject = fixtureB.Body.UserFSBodyComponent.OwnerObject.GetComponent<BonusObject>();
                bool isUsingBonus = false;
                switch (bonusObject.currentBonusObjectType)
                {
                    case BonusObject.BonusObjectType.ClockBonusOBjectType:
                        // Saved before halving so ResetBonusAction can restore them; e.g. speed 4
                        // becomes 2 and shelf interval 1.5 becomes 3. A clock already pending has saved them.
                        if (!BonusIsPending(BonusObject.BonusObjectType.ClockBonusOBjectType))
                        {
                            previousGameSpeed = Constants.NumerousConstants.GameSpeed;
                            previousshelfGenerationTime = Constants.NumerousConstants.ShelvesGenerateTime;
                        }
                        Constants.NumerousConstants.GameSpeed = Constants.NumerousConstants.GameSpeed / 2;
                        Constants.NumerousConstants.ShelvesGenerateTime = Constants.NumerousConstants.ShelvesGenerateTime * 2;
                        isUsingBonus = true;
                        this.PlayBalSfxWithaudioSourceIndex(1);
                        break;

                    case BonusObject.BonusObjectType.InvisibleBallBonusObjectType:
                        // Invisibility is global: the flag also mutes the shelf case below, and
                        // every ball is made invisible.
                        Constants.NumerousConstants.InvisibleBonusIsOn = true;
                        this.characterManager.InvisibleAllBallCharacters(true);
                        isUsingBonus = true;
                        this.PlayBalSfxWithaudioSourceIndex(1);
                        break;

                    case BonusObject.BonusObjectType.DublicateBallBonusObject:
                        // Duplication leaves isUsingBonus false, so it gets no timer and nothing
                        // undoes it.
                        this.characterManager.IncreaseGlobalCharactersCount(this.gameObject.transform.position);
                        break;

                    default:
                        break;
                }

                // Timers share one length, so ResetBonusAction takes the types in pickup order.
                if (isUsingBonus)
                {
                    this.pendingBonusObjectTypes.Enqueue(bonusObject.currentBonusObjectType);
                    // One Invoke is scheduled per queued entry, so every ResetBonusAction call has
                    // an entry to dequeue.
                    this.Invoke("ResetBonusAction", Constants.NumerousConstants.BonusActionTime);
                }

                GameObject.Destroy(bonusObject.gameObject);

                break;

            case "bounder":
                this.RegulateSounds(2);
                this.PlayBalSfxWithaudioSourceIndex(2);
                break;

            case "shelf":
                if (!Constants.NumerousConstants.InvisibleBonusIsOn)
                {
                    this.RegulateSounds(2);
                    // Each shelf landing restarts the roll loop from the beginning, because
                    // PlayRollSoundSfx calls Play without checking isPlaying.
                    this.PlayRollSoundSfx(0, true);
                    this.PlayBalSfxWithaudioSourceIndex(2);
                    this.rolling = true;
                }
                break;

            case "Player":
                this.RegulateSounds(3);
                this.PlayBalSfxWithaudioSourceIndex(3);
                break;

            default:
                break;
        }

        if (!this.lastContacts.Contains(contact))
        {
            this.lastContacts.Add(contact);
        }

        // Returning true lets Farseer resolve the collision. A sensor such as a bonus gets no
        // physical response either way.
        return true;
    }

    private void PlayBalSfxWithaudioSourceIndex(int index)
    {
        // A hit sound that is still playing is left to finish rather than restarted, so rapid hits
        // do not cut it off.
        if(!this.audioSources[index].isPlaying)
        {
            this.audioSources[index].Play();
        }
    }

    private void PlayRollSoundSfx(int audioSourceIndex, bool playFlag)
    {
        if (playFlag)
        {
            this.audioSources[audioSourceIndex].Play();
        }
        else
        {
            this.audioSources[audioSourceIndex].Stop();
        }
    }

    private bool BonusIsPending(BonusObject.BonusObjectType bonusObjectType)
    {
        // FindObjectsOfType returns only active objects, so a deactivated or destroyed ball no
        // longer counts as holding a bonus.
        return System.Array.Exists(GameObject.FindObjectsOfType<Character>(), ball => ball.pendingBonusObjectTypes.Contains(bonusObjectType));
    }

    private void ResetBonusAction()
    {
        // Dequeue runs first so that the type now expiring is no longer counted by the check
        // below.
        BonusObject.BonusObjectType bonusObjectType = this.pendingBonusObjectTypes.Dequeue();
        // While the same bonus is pending on any ball, its effect stays until that one's timer.
        if (BonusIsPending(bonusObjectType))
            return;

        switch (bonusObjectType)
        {
            // Take two clocks. The first saves speed 4 and halves it to 2, and the second halves
            // it again to 1. When the first timer fires, the second clock is still queued, so
            // nothing changes. The second timer restores 4.
            case BonusObject.BonusObjectType.ClockBonusOBjectType:              
                Constants.NumerousConstants.GameSpeed = previousGameSpeed;
                Constants.NumerousConstants.ShelvesGenerateTime = previousshelfGenerationTime;
                break;

            case BonusObject.BonusObjectType.InvisibleBallBonusObjectType:
                Constants.NumerousConstants.InvisibleBonusIsOn = false;
                this.characterManager.InvisibleAllBallCharacters(false);
                break;

            default:
                break;
        }
    }

    public void StopCharacter()
    {
        // Disabling each component silences this ball's own sources. The first child's source is
        // not in this array and is not touched.
        foreach (AudioSource source in this.audioSources)
        {
            source.enabled = false;
        }
    }
}
