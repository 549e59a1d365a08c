/*
 * Serializable pairing of one traffic type with the prefabs that can represent it.
 */
using System;
using UnityEngine;

[Serializable]
public class AvailableTraffic
{
	public TrafficTypes type;
	public GameObject[] prefabs;
}
