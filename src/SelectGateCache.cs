/*
 * ScriptableObject asset that stores an array of GateItem records.
 */
using UnityEngine;
using LitJson;
public class SelectGateCache : ScriptableObject {
    public GateItem[] dataArray;
}
