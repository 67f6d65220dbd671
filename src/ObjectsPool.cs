using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pre-creates a fixed number of each prefab; Push takes an inactive one into the scene, Pull
/// returns it.
/// </summary>
public class ObjectsPool : MonoBehaviour
{
    [System.Serializable]
    public class PoolElement
    {
        public Transform obj;
        public int count;
    }

    public class PoolObject
    {
        public Transform obj;
        public bool pushed;
    }

    public List<PoolElement> elements;

    /// <summary>
    /// Static and rebuilt in Initialize, so only one pool's lists exist at a time.
    /// </summary>
    private static List<List<PoolObject>> poolObjects;

    public static ObjectsPool Instance;

    private void Awake()
    {
        Initialize();
    }

    // Use this for initialization
    public void Initialize()
    {
        Instance = this;

        poolObjects = new List<List<PoolObject>>();

        for (int i = 0; i != elements.Count; i++)
        {
            InitPoolElement(elements[i]);
        }
    }

    public void Restart()
    {
        foreach (var objs in poolObjects)
        {
            foreach (var obj in objs)
            {
                if (obj.pushed)
                {
                    Pull(obj.obj);
                }
            }
        }
    }

    private void InitPoolElement(PoolElement element)
    {
        poolObjects.Add(new List<PoolObject>());

        bool survivalObject = element.obj.GetComponent<SurvivalObject>() != null;

        for (int i = 0; i != element.count; i++)
        {
            Transform newObj = Instantiate(element.obj) as Transform;
            newObj.parent = transform;
            newObj.gameObject.AddComponent<PushedObject>().Pushed = false;
            newObj.gameObject.SetActiveRecursively(false);
            if (survivalObject)
            {
                // Textures are picked from the mode at creation and are not changed by later
                // restarts.
                newObj.GetComponent<SurvivalObject>().SetTexture(GameController.Instance.Mode);
            }
            poolObjects[poolObjects.Count - 1].Add(new PoolObject { obj = newObj });
        }
    }

    public void AddPoolElement(PoolElement element)
    {
        elements.Add(element);
        InitPoolElement(element);
    }

    /// <summary>
    /// Looks up by name, so clones whose names differ from the prefab return -1 and are not found.
    /// </summary>
    private static int GetObjectIndex(Transform obj)
    {
        for (int i = 0; i != Instance.elements.Count; i++)
        {
            if (Instance.elements[i].obj.name == obj.name)
            {
                return i;
            }
        }

        return -1;
    }

    public static Transform Push(Transform obj)
    {
        return Push(obj, Vector3.zero, Quaternion.identity);
    }

    public static Transform Push(Transform obj, Vector3 pos, Quaternion rot)
    {
        int index = GetObjectIndex(obj);

        if (index < 0)
        {
            Debug.LogWarning(string.Format("PUSH. No such object in pool: {0}", obj.gameObject.name));
            return null;
        }

        PoolObject prevObject = null;

        for (int i = 0; i != poolObjects[index].Count; i++)
        {
            if (!poolObjects[index][i].pushed)
            {
                prevObject = poolObjects[index][i];
                break;
            }
        }

        // The pool never grows; when all copies are out Push returns null and callers must handle
        // it.
        if (prevObject == null)
        {
            Debug.LogWarning(string.Format("PUSH. Not enought pulled objects in pool: {0}", obj.gameObject.name));
            return null;
        }

        prevObject.obj.gameObject.SetActiveRecursively(true);
        prevObject.obj.GetComponent<PushedObject>().Pushed = true;
        // Detached from the pool so it moves in world space independently.
        prevObject.obj.parent = null;
        prevObject.obj.position = pos;
        prevObject.obj.rotation = rot;
        prevObject.pushed = true;

        return prevObject.obj;
    }

    private static PoolObject GetPoolObject(Transform obj)
    {
        foreach (var objs in poolObjects)
        {
            foreach (var element in objs)
            {
                if (element.obj == obj)
                {
                    return element;
                }
            }
        }

        return null;
    }

    public static void Pull(Transform obj)
    {
        // Pooled children are returned first; each Pull reparents the child away, so the index is
        // stepped back.
        for (int i = 0; i != obj.childCount; i++)
        {
            Transform no = obj.GetChild(i);
            if (PushedObject.IsPushedObject(no.gameObject))
            {
                Pull(no);
                i--;
            }
        }

        PoolObject obj2 = GetPoolObject(obj);
        if (obj2 == null)
        {
            Debug.LogWarning(string.Format("PULL. No such object in pool: {0}", obj.gameObject.name));
            return;
        }

        obj2.obj.parent = Instance.transform;
        obj2.obj.localPosition = Vector3.zero;
        obj2.obj.gameObject.SetActiveRecursively(false);
        obj2.obj.GetComponent<PushedObject>().Pushed = false;
        obj2.pushed = false;
    }
}
