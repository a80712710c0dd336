// Stands in for the Unity engine (no registry serves it outside its editor): rays against box
// colliders, and a rigidbody's velocity, only the members that the scripts call.
using System;

namespace UnityEngine
{
  public struct Ray
  {
    public Vector3 origin, direction;

    public Ray(Vector3 origin, Vector3 direction)
    {
      this.origin = origin;
      this.direction = direction.normalized;
    }
  }

  public struct RaycastHit
  {
    public Transform transform;
    public BoxCollider collider;
  }

  // An axis-aligned box centred on its transform.
  public class BoxCollider : Component
  {
    public Vector3 size = new Vector3(1, 1, 1);
  }

  public class Rigidbody : Component
  {
    public Vector3 velocity;
  }

  public static class Physics
  {
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) =>
      Raycast(new Ray(origin, direction), out hit, maxDistance);

    // The nearest box of an active scene object that the ray meets within maxDistance. A box that
    // holds the origin, on its surface included, is passed over; a zero direction meets nothing.
    public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
    {
      hit = default;
      float nearest = maxDistance;
      foreach (GameObject o in Host.Active()) {
        BoxCollider box = o.GetComponent<BoxCollider>();
        if (box == null) continue;
        Vector3 h = box.size * 0.5f, p = ray.origin - o.transform.position, d = ray.direction;
        if (Math.Abs(p.x) <= h.x && Math.Abs(p.y) <= h.y && Math.Abs(p.z) <= h.z) continue;
        float enter = 0, exit = float.MaxValue;
        if (Slab(p.x, d.x, h.x, ref enter, ref exit) && Slab(p.y, d.y, h.y, ref enter, ref exit)
            && Slab(p.z, d.z, h.z, ref enter, ref exit) && enter <= nearest) {
          nearest = enter;
          hit = new RaycastHit { transform = o.transform, collider = box };
        }
      }
      return hit.collider != null;
    }

    // Narrows [enter, exit] to where the ray lies between -h and h on one axis.
    private static bool Slab(float p, float d, float h, ref float enter, ref float exit)
    {
      if (d == 0) return Math.Abs(p) <= h;
      float t1 = (-h - p) / d, t2 = (h - p) / d;
      enter = Math.Max(enter, Math.Min(t1, t2));
      exit = Math.Min(exit, Math.Max(t1, t2));
      return enter <= exit;
    }
  }
}
