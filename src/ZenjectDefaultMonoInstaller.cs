/*
 * Holds serialized references to the StateGameManager and GameController components and has no
 * behaviour of its own.
 */
using UnityEngine;

public class ZenjectDefaultMonoInstaller : MonoBehaviour
{
    [SerializeField]
    private StateGameManager _stateGameManager;

    [SerializeField]
    private GameController _gameController;
}
