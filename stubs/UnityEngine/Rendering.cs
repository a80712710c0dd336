// Stands in for the Unity engine (no registry serves it outside its editor): sprites, renderer
// bounds and a camera's frustum, only the members that the scripts call. Nothing is drawn.
using System;

namespace UnityEngine
{
  // A blank placeholder: there is no art.
  public class Sprite : Object
  {
  }

  public struct Bounds
  {
    public Vector3 center, extents;

    public Bounds(Vector3 center, Vector3 size)
    {
      this.center = center;
      extents = size * 0.5f;
    }
  }

  // The box of a one-unit sprite, scaled by the transform.
  public class Renderer : Component
  {
    public Bounds bounds
    {
      get {
        Vector3 s = transform.localScale;
        return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
      }
    }
  }

  public class SpriteRenderer : Renderer
  {
    public Sprite sprite;
  }

  // A perspective camera looking along its transform's forward.
  public class Camera : Behaviour
  {
    public float fieldOfView = 60, aspect = 16f / 9, nearClipPlane = 0.3f, farClipPlane = 1000;
  }

  // The points x with Dot(normal, x) + distance = 0; positive on the normal's side.
  public struct Plane
  {
    public Vector3 normal;
    public float distance;

    public Plane(Vector3 inNormal, Vector3 inPoint)
    {
      normal = inNormal.normalized;
      distance = -Vector3.Dot(normal, inPoint);
    }
  }

  public static class GeometryUtility
  {
    // Left, right, bottom, top, near, far, each facing into the frustum.
    public static Plane[] CalculateFrustumPlanes(Camera camera)
    {
      Transform t = camera.transform;
      Vector3 p = t.position, f = t.forward, r = t.right, u = t.up;
      float v = (float)Math.Tan(camera.fieldOfView * Math.PI / 360), h = v * camera.aspect;
      return new[] {
        new Plane(r + h * f, p), new Plane(h * f - r, p), new Plane(u + v * f, p), new Plane(v * f - u, p),
        new Plane(f, p + camera.nearClipPlane * f), new Plane(-1 * f, p + camera.farClipPlane * f)
      };
    }

    // True unless the box lies wholly outside one plane.
    public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
    {
      foreach (Plane plane in planes) {
        Vector3 n = plane.normal, e = bounds.extents;
        float reach = Math.Abs(n.x) * e.x + Math.Abs(n.y) * e.y + Math.Abs(n.z) * e.z;
        if (Vector3.Dot(n, bounds.center) + plane.distance + reach < 0) return false;
      }
      return true;
    }
  }
}
