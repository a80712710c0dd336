// Stands in for the Unity engine (no registry serves it outside its editor): objects, components
// and transforms, only the members that the scripts call. Host.cs runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public class Object
  {
    public string name;

    public static GameObject Instantiate(GameObject original) => Host.Clone(original);

    // The object leaves the scene at the end of the frame.
    public static void Destroy(GameObject obj) => Host.Destroy(obj);
  }

  public class Component : Object
  {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();

    internal Component Copy() => (Component)MemberwiseClone();
  }

  public class Behaviour : Component
  {
    public bool enabled = true;
  }

  public class MonoBehaviour : Behaviour
  {
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Host.Run(this, routine);

    public static void print(object message) => Console.WriteLine(message);
  }

  public class WaitForSeconds
  {
    public readonly float seconds;

    public WaitForSeconds(float seconds)
    {
      this.seconds = seconds;
    }
  }

  public class GameObject : Object
  {
    public string tag = "Untagged";
    internal readonly List<Component> components = new List<Component>();

    // A new object joins the scene.
    public GameObject(string name)
    {
      this.name = name;
      components.Add(new Transform { gameObject = this });
      Host.scene.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public bool activeSelf { get; private set; } = true;
    internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
      T c = new T { gameObject = this };
      components.Add(c);
      Host.Call(c, "Awake");
      return c;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    // The object itself, then its active children, depth first.
    public T GetComponentInChildren<T>() where T : Component
    {
      T found = GetComponent<T>();
      foreach (Transform child in transform.children) {
        if (found != null) return found;
        if (child.gameObject.activeSelf) found = child.gameObject.GetComponentInChildren<T>();
      }
      return found;
    }

    public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Active().Where(o => o.tag == tag).ToArray();
  }

  public class Transform : Component
  {
    public Vector3 localScale = new Vector3(1, 1, 1);
    internal List<Transform> children = new List<Transform>();
    internal Transform parentTransform;
    private Vector3 pos, r = Vector3.right, u = Vector3.up, f = new Vector3(0, 0, 1);

    public Vector3 right => r;
    public Vector3 up => u;
    public Vector3 forward => f;

    // Children move with their parent.
    public Vector3 position
    {
      get => pos;
      set {
        Vector3 step = value - pos;
        pos = value;
        foreach (Transform child in children) {
          child.position += step;
        }
      }
    }

    public Transform parent
    {
      get => parentTransform;
      set {
        parentTransform?.children.Remove(this);
        parentTransform = value;
        parentTransform?.children.Add(this);
      }
    }

    // Moves along the transform's own axes; scale is not applied.
    public void Translate(Vector3 v) => position += r * v.x + u * v.y + f * v.z;

    // Degrees about the transform's own axes, in the engine's order: z, then x, then y, each about
    // the axes as they were before the call.
    public void Rotate(float x, float y, float z)
    {
      Turn(ref f, ref r, y);
      Turn(ref u, ref f, x);
      Turn(ref r, ref u, z);
    }

    // Turns axis a toward axis b. Rounding keeps quarter turns exact, so axes stay axis-aligned.
    private static void Turn(ref Vector3 a, ref Vector3 b, float degrees)
    {
      double angle = degrees * Math.PI / 180;
      float c = (float)Math.Round(Math.Cos(angle), 9), s = (float)Math.Round(Math.Sin(angle), 9);
      Vector3 a0 = a;
      a = a0 * c + b * s;
      b = b * c - a0 * s;
    }
  }
}
