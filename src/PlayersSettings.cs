/*
 * An editor-created asset with two lists of player bottles, regular and premium, that are looked
 * up by player type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PlayersSettings", menuName = "Create players")]
public class PlayersSettings : ScriptableObject
{
 public List<PlayerData> bottleList;
 public List<PlayerData> premiumBottleList;

 /// <summary>
 /// Searches the regular list first, so a type present in both lists returns the regular entry.
 /// Returns null if the type is in neither list.
 /// </summary>
 public PlayerData GetPlayerData(EPlayerType type)
 {
  PlayerData playerData = bottleList.Find(x => x.PlayerType == type);
  if (playerData == null)
  {
   playerData = premiumBottleList.Find(x => x.PlayerType == type);
  }
  return playerData;
 }
 /// <summary>
 /// Only the regular list is searched, so a type found only among the premium bottles gives
 /// Unknown.
 /// </summary>
 public EPlayerGroupType GetPlayerGroupType(EPlayerType type)
 {
  PlayerData playerData = bottleList.Find(x => x.PlayerType == type);
  if (playerData != null)
  {
   return playerData.groupType;
  }

  return EPlayerGroupType.Unknown;
 }

    /// <summary>
    /// True when every regular ForCurrency bottle is unlocked in GameData, and also true when there
    /// are none.
    /// </summary>
    public bool IsAllPaidPlayerUnlocked()
    {
      List<PlayerData> paidPlayers = bottleList.FindAll(x => x.groupType == EPlayerGroupType.ForCurrency);
      foreach (PlayerData paidItem in paidPlayers)
      {
        if(!NSGameData.GameData.Instance.IsPlayerUnlocked(paidItem.PlayerType))
        {
          return false;
        }
      }
      return true;
    }
}

[System.Serializable]
public class PlayerData
{
    public EPlayerType PlayerType;
    public GameObject bottlePrefab; 
    public EPlayerGroupType groupType;
    public bool isInstagram;
 }
