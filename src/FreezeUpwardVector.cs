/*
 * Each physics step, keeps the heading but removes roll so world up stays up.
 */
using UE = UnityEngine;

public class FreezeUpwardVector : UE.MonoBehaviour
{
    void FixedUpdate()
    {
        transform.rotation = UE.Quaternion.LookRotation(transform.forward, UE.Vector3.up);
    }
}
