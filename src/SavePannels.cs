/*
 * Adds no members, so it behaves exactly as its base Saves component.
 */
using UnityEngine;

public class SavePannels : Saves
{

}
