/*
 * Each LateUpdate puts the camera distance behind and height above its target and aims it at the
 * target. It closes DAMPING times deltaTime of the gap per frame, a tenth at 1/30 s, or all of it
 * on the one frame after reset is set.
 */
using System;
using UnityEngine;

public class CamSmoothFollow : ALRORIOSingleton<CamSmoothFollow>
{
    public Transform target;
    public float height = 3f;
    public float distance = 6f;
    [TooltipAttribute("Jumps to its place behind the target on the next frame instead of moving there smoothly")]
    public bool reset;

    private const float DAMPING = 3f;

    private void LateUpdate()
    {
        if (target == null)
        {
            return;
        }

        var wanted = target.position - target.forward * distance + new Vector3(0f, height, 0f);
        transform.position = reset ? wanted : transform.position + (wanted - transform.position) * Math.Min(1f, DAMPING * Time.deltaTime);
        reset = false;
        transform.LookAt(target.position);
    }
}
