// Stands in for the Unity engine (no registry serves it outside its editor): the host's part. It
// keeps the scene, copies prefabs, runs frames of a fixed 1/60 s, resumes coroutines and carries
// out Destroy.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  public static class Host
  {
    internal static readonly List<GameObject> scene = new List<GameObject>();
    private static readonly List<GameObject> doomed = new List<GameObject>();
    private static readonly List<(MonoBehaviour owner, IEnumerator routine, double due)> routines =
      new List<(MonoBehaviour, IEnumerator, double)>();
    private static int frame;

    internal static double time => frame / 60.0;

    // Empties the scene and restarts the clock.
    public static void Reset()
    {
      scene.Clear();
      doomed.Clear();
      routines.Clear();
      frame = 0;
    }

    // A prefab stays out of the scene: it is never updated, found or hit. Instantiate copies it.
    public static GameObject Prefab(string name)
    {
      GameObject prefab = new GameObject(name);
      scene.Remove(prefab);
      return prefab;
    }

    internal static IEnumerable<GameObject> Active() => scene.Where(o => o.activeInHierarchy);

    internal static void Call(object target, string method) =>
      target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);

    // The clone joins the scene. Its fields that pointed at the original's own object or components
    // point at the clone's own.
    internal static GameObject Clone(GameObject original)
    {
      GameObject clone = new GameObject(original.name) { tag = original.tag };
      Dictionary<object, object> own = new Dictionary<object, object> { [original] = clone };
      clone.components.Clear();
      foreach (Component c in original.components) {
        Component copy = c.Copy();
        copy.gameObject = clone;
        if (copy is MonoBehaviour b) b.started = false;
        clone.components.Add(copy);
        own[c] = copy;
      }
      clone.transform.children = new List<Transform>();
      clone.transform.parentTransform = null;
      foreach (Component c in clone.components) {
        for (System.Type t = c.GetType(); t != typeof(Object); t = t.BaseType) {
          foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
            object v = f.GetValue(c);
            if (v is Object && own.TryGetValue(v, out object mine)) f.SetValue(c, mine);
          }
        }
      }
      foreach (Component c in clone.components) Call(c, "Awake");
      return clone;
    }

    internal static void Destroy(GameObject obj) => doomed.Add(obj);

    // Runs the coroutine up to its next yield, then waits for the time that it yields.
    internal static void Run(MonoBehaviour owner, IEnumerator routine)
    {
      if (routine.MoveNext()) {
        routines.Add((owner, routine, time + ((WaitForSeconds)routine.Current).seconds));
      }
    }

    // One frame: Start once then Update for each enabled behaviour of each active scene object,
    // then the coroutines that are due, then what was destroyed leaves the scene.
    public static void Step()
    {
      foreach (GameObject o in scene.ToArray()) {
        foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray()) {
          if (!b.enabled || !o.activeInHierarchy) continue;
          if (!b.started) {
            b.started = true;
            Call(b, "Start");
          }
          Call(b, "Update");
        }
      }
      foreach (var r in routines.ToArray()) {
        if (time + 1e-9 >= r.due && routines.Remove(r)) Run(r.owner, r.routine);
      }
      foreach (GameObject o in doomed.ToArray()) Remove(o);
      doomed.Clear();
      frame++;
    }

    // Children go with their parent; the object's coroutines stop.
    private static void Remove(GameObject o)
    {
      if (!scene.Remove(o)) return;
      foreach (Transform child in o.transform.children.ToArray()) Remove(child.gameObject);
      o.transform.parent = null;
      routines.RemoveAll(r => r.owner.gameObject == o);
      foreach (Component c in o.components) Call(c, "OnDestroy");
    }
  }
}
