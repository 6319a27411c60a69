/*
 * Holds one troop slot's position, grid cell, config and star level.
 */
using UnityEngine;

public class TroopSlotVO
{
  public Vector3 SlotPos;
  public TroopConfig TroopConfig;
  public byte Star;
  public Vector2Int SlotXY;
}
