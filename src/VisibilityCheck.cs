/*
 * Extension method: true when a renderer's bounds overlap the camera's view frustum.
 */
using UnityEngine;

public static class VisibilityCheck
{
    public static bool IsObjectVisible (this Camera @this, Renderer renderer)
    {
        return GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes (@this), renderer.bounds);
    }
}
