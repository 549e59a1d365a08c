/*
 * A MonoBehaviour whose Start and Update hooks contain no code.
 */
using UnityEngine;

public class RankingEntryItems : MonoBehaviour
{
    private void Start()
    {

    }

    private void Update()
    {

    }
}
