/*
 * Plays a tag-specific sound when an object touches this one, through either a collision or a
 * trigger overlap. The other object's tag selects a MasterAudio group played at that object's
 * transform. A few tags roll between variants, and MusicKeyboard plays a non-positional sound at a
 * random pitch. Every object that sounded is stored in a set and skipped afterwards, until this
 * object becomes invisible or is disabled. Unlike the ground version, there are no visibility or
 * rigidbody checks.
 */
using System.Collections.Generic;
using System;
using DarkTonic.MasterAudio;
using UnityEngine;

public class SoundOnPlayerCollision : MonoBehaviour
{
    /// <summary>
    /// Objects that have already sounded against this one. Entries are added only after a listed
    /// tag played, and removed only by clearing the whole set.
    /// </summary>
    readonly HashSet<GameObject> alreadyPlayedSoundOnPlayer = new HashSet<GameObject>();
    
	// private variables
    private int rand;

    /// <summary>
    /// When no camera renders this object any longer, every previously heard object may sound
    /// again.
    /// </summary>
    void OnBecameInvisible()
    { 
        alreadyPlayedSoundOnPlayer.Clear();
    }
    /// <summary>
    /// Disabling clears the set as well, so re-enabling starts fresh.
    /// </summary>
    void OnDisable()
    {
        alreadyPlayedSoundOnPlayer.Clear();
    }

    /// <summary>
    /// Solid contacts are routed here; an object already in the set is ignored, so repeated bumps
    /// from the same object stay silent.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (alreadyPlayedSoundOnPlayer.Contains(collision.gameObject) ==  false)
        {
            SoundPlay(collision.gameObject);
        }
    }

    /// <summary>
    /// Trigger overlaps use the same once-per-object rule, so an object that already sounded
    /// through a collision stays silent when it enters a trigger too, and the reverse.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (alreadyPlayedSoundOnPlayer.Contains(other.gameObject) == false)
        {
            SoundPlay(other.gameObject);
        }
    }

    /// <summary>
    /// Maps the tag to a group name and plays it. Every case that breaks reaches the Add at the
    /// end. The default case returns first, so unlisted tags are never stored and are tested again
    /// on each contact.
    /// </summary>
    void SoundPlay(GameObject gameObj)
    {
        switch (gameObj.tag)
        {
            // The group names are the strings written in each case, not the tag itself, and they
            // differ in spelling or case for several tags. A group must exist under exactly that
            // name.
            case "Plastic":
                {
                    const string name = "PlasticClick";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            case "Book":
                {
                    const string name = "Books";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            // Metal plays MetalHit here, while the ground version uses dumbbells for the same tag.
            case "Metal":
                {
                    const string name = "MetalHit";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            case "Cubes":
                {
                    const string name = "cubes";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            case "Box":
                {
                    const string name = "box";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            case "Doll":
                {
                    // Integer Range excludes its upper bound, giving 0 or 1 with about equal
                    // chance, so exactly one Doll variant plays.
                    rand = UnityEngine.Random.Range(0, 2);
                    if (rand == 0)
                    {
                        const string name = "Doll_1";
                        MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    }
                    if (rand == 1)
                    {
                        const string name = "Doll_2";
                        MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    }
                    break;
                }
            case "Bear":
                {
                    const string name = "Bear";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            case "Ceramic":
                {
                    const string name = "ceramic";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            case "Diesel":
                {
                    const string name = "diesel";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            case "Coffe":
                {
                    const string name = "coffe";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            case "Duck":
                {
                    const string name = "Duck";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            case "Radio":
                {
                    const string name = "Radio";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            case "Toilet":
                {
                    const string name = "Toilet";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            case "Car":
                {
                    const string name = "Car";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            case "Chalk":
                {
                    const string name = "chalk";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            case "Chopper":
                {
                    const string name = "Chopper";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            case "Drum":
                {
                    // Same two-way roll: 0 plays drum_1 and 1 plays drum_2.
                    rand = UnityEngine.Random.Range(0, 2);
                    if (rand == 0)
                    {
                        const string name = "drum_1";
                        MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    }
                    if (rand == 1)
                    {
                        const string name = "drum_2";
                        MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    }
                    break;
                }
            case "Horse":
                {
                    const string name = "House";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            case "Kettle":
                {
                    const string name = "Kettle";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            case "Tv":
                {
                    const string name = "tv";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            case "Vacuum":
                {
                    const string name = "Vacuum";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            case "Anvil":
                {
                    const string name = "Anvil";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            case "SportBike":
                {
                    const string name = "SportBike";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            case "Spoon":
                {
                    const string name = "SpoonDrop";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            case "Pot":
                {
                    const string name = "PotDrop";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            case "Gloves":
                {
                    const string name = "glovesDrop";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            // Unlike every other case, this plays through PlaySoundAndForget, which is not tied to
            // the object's transform. It uses volume 1.0, a pitch drawn from 0.8 to 1.2 inclusive,
            // and no delay. The keyboard still gets recorded below, so it plays only once per
            // clearing of the set.
            case "MusicKeyboard":
                {
                    const string nameKey = "MusicKeyboard";
                    float randomPitch = UnityEngine.Random.Range(0.8f, 1.2f);
                    MasterAudio.PlaySoundAndForget(nameKey, 1.0f, randomPitch, 0.0f, null);
                    break;
                }
            case "Glass":
                {
                    // (0, 3) yields 0, 1 or 2, and each value matches one branch; for example 1
                    // plays Glass2.
                    rand = UnityEngine.Random.Range(0, 3);
                    if (rand == 0)
                    {
                        const string name = "Glass1";
                        MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    }
                    if (rand == 1)
                    {
                        const string name = "Glass2";
                        MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    }
                    if (rand == 2)
                    {
                        const string name = "Glass3";
                        MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    }
                    break;
                }
            case "Soft":
                {
                    // Two-way roll choosing SoftDrop_1 or SoftDrop_2.
                    rand = UnityEngine.Random.Range(0, 2);
                    if (rand == 0)
                    {
                        const string name = "SoftDrop_1";
                        MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    }
                    if (rand == 1)
                    {
                        const string name = "SoftDrop_2";
                        MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    }
                    break;
                }
            case "Refr":
                {
                    const string name = "Refr";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            case "Turbine":
                {
                    const string name = "Turbine";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            // No sound and no record for unlisted tags.
            default:
                return;
        }
        // Marks the object only after a listed case ran, blocking further sounds from it until the
        // next clear.
        alreadyPlayedSoundOnPlayer.Add(gameObj);
    }
}
