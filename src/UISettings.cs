/*
 * An editor-created asset that holds the HUD prefab and a list pairing each screen type with its
 * prefab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "UISettings", menuName = "Create ui settings")]
public class UISettings : ScriptableObject
{
 public GameObject hudPrefab;
 
 public List<UIData> screensPrefabs;
}

[System.Serializable]
public class UIData
{
  public EUIType screenType;
  public GameObject screenPrefab;
}
