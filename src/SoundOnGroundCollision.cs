/*
 * Plays a material-specific 3D drop sound when a tagged, visible, non-kinematic rigidbody collides
 * with this object, such as a floor. The incoming object's tag selects a MasterAudio group, and a
 * few tags choose randomly between variants. Each object that produced a sound is remembered in a
 * set, so it stays silent on later bounces. The set is emptied when this object becomes invisible
 * or is disabled, which lets every object sound again. Objects whose tag is not listed are never
 * remembered, so each of their collisions is tested again.
 */
using System.Collections.Generic;
using System;
using DarkTonic.MasterAudio;
using UnityEngine;

public class SoundOnGroundCollision : MonoBehaviour
{
	/// <summary>
	/// Holds the objects that have already made their landing sound. Membership is checked before
	/// playing, and added only after a listed tag actually played.
	/// </summary>
	readonly HashSet<GameObject> alreadyPlayedSoundOnFloor = new HashSet<GameObject>();
	
	// Private Variables
    private Rigidbody rb;
    /// <summary>
    /// go, rb and renderer are overwritten on every collision and only mean something during that
    /// call.
    /// </summary>
    private GameObject go;
    /// <summary>
    /// Scratch value for picking a random variant inside SoundPlay.
    /// </summary>
    private int rand;
    private Renderer renderer;

    /// <summary>
    /// Once no camera renders this object, forgetting the played objects lets each of them sound
    /// again the next time they land here.
    /// </summary>
    void OnBecameInvisible()
    {
        alreadyPlayedSoundOnFloor.Clear();
    }

    /// <summary>
    /// Disabling also resets the set, so re-enabling starts with no object marked as played.
    /// </summary>
    void OnDisable()
    {
        alreadyPlayedSoundOnFloor.Clear();
    }

    void OnCollisionEnter(Collision collision)
    {
        go = collision.gameObject;
        rb = go.GetComponent<Rigidbody>();
        renderer = go.GetComponent<Renderer>();
        // All checks must pass: the other object needs a Renderer that some camera currently sees,
        // and a Rigidbody that is not kinematic. It also must not have sounded yet. A missing
        // Renderer or Rigidbody, or a kinematic body, means no sound and no entry in the set.
        if (renderer != null && renderer.isVisible == true && rb != null && rb.isKinematic != true && alreadyPlayedSoundOnFloor.Contains(collision.gameObject) == false)     
        {
            SoundPlay(go);
        }
    }

    /// <summary>
    /// Maps the object's tag to a group name and plays it at that object's transform. Breaking out
    /// of the switch falls through to recording the object. The default case returns early, so only
    /// listed tags are recorded.
    /// </summary>
    void SoundPlay(GameObject gameObj)
    {
        switch (gameObj.tag)
        {
            case "Plastic":
                {
                    const string name = "plasticDrop";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    break;
                }
            case "Book":
                {
                    const string name = "Books";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);            
                    break;
                }
            case "Metal":
                {
                    const string name = "dumbbells";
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
            // Integer Range excludes its upper bound, so (0, 2) yields 0 or 1: 0 plays Doll_1, 1
            // plays Doll_2, each about half the time.
            case "Doll":
                {
                    rand = UnityEngine.Random.Range(0, 2);
                    if (rand == 0)
                    {
                        const string name = "Doll_1";
                        MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    }
                    if (rand == 1)
                    {
                        string name = "Doll_2";
                        MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    }
                    break;
                }
            case "Kettle":
                {
                    const string name = "Kettle";
                    MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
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
            case "Chalk":
                {
                    const string name = "chalk";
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
            case "Glass":
                {
                    // (0, 3) yields 0, 1 or 2, so exactly one of the three checks below matches; a
                    // roll of 2, for example, plays Glass3.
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
                    // Same two-way roll as Doll, choosing SoftDrop_1 or SoftDrop_2.
                    rand = UnityEngine.Random.Range(0, 2);
                    if (rand == 0)
                    {
                        const string name = "SoftDrop_1";
                        MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    }
                    if (rand == 1)
                    {
                        string name = "SoftDrop_2";
                        MasterAudio.PlaySound3DAtTransformAndForget(name, gameObj.transform);
                    }
                    break;
                }
            // Unknown or untagged objects play nothing and skip the Add below, so they are not
            // remembered.
            default:
                return;
        }
        // Reached only after a case played a sound, so the object stays silent on later collisions
        // until the set is cleared.
        alreadyPlayedSoundOnFloor.Add(gameObj);
    } 
}
