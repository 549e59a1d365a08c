/*
 * Inspector-serializable road piece: two lane counts, width, length and prefab.
 */
using UnityEngine;

[System.Serializable]
public struct RoadInfo
{
    public int myLanes;
    public int oppositeLanes;
    public float width;
    public float length;
    public GameObject prefab;
}
