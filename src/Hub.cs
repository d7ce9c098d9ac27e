/*
 * Shared static signals that let components raise and hear events without holding references to
 * each other.
 */
using UnityEngine;
using SignalsFramework;

public static class Hub
{
  public static Signal SwitchColorAround = new Signal();
  public static Signal CheckInternet = new Signal();
}
