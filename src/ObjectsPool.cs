/*
 * Pre-instantiates a fixed number of copies of each configured prefab and hands them out instead
 * of creating objects at run time. Each entry in elements has a matching list in poolObjects at
 * the same index; copies start inactive under the pool, Push activates the first free one at a
 * given pose, and Pull deactivates it and puts it back. A PushedObject component on each copy
 * mirrors its pushed flag so Pull can find pooled children nested under a returned object. Restart
 * pulls everything that is out.
 */
using UnityEngine;
using System.Collections.Generic;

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
    /// Static, and replaced on each Initialize.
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

        // Copies are created in Awake, so the counts set in the inspector fix each pool's size.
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
            // The PushedObject marker lets Pull recognise pooled objects among another object's
            // children.
            newObj.gameObject.AddComponent<PushedObject>().Pushed = false;
            newObj.gameObject.SetActiveRecursively(false);
            if (survivalObject)
            {
                // Survival-look objects get their texture for the current mode once, when created.
                newObj.GetComponent<SurvivalObject>().SetTexture(GameController.Instance.Mode);
            }
            poolObjects[poolObjects.Count - 1].Add(new PoolObject { obj = newObj });
        }
    }

    public void AddPoolElement(PoolElement element)
    {
        elements.Add(element);
        // Appended to both lists so elements and poolObjects keep matching indices.
        InitPoolElement(element);
    }

    private static int GetObjectIndex(Transform obj)
    {
        for (int i = 0; i != Instance.elements.Count; i++)
        {
            // Matches by name, so callers pass the prefab; copies made by Instantiate carry a
            // "(Clone)" suffix.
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

        PoolObject freeObject = null;

        for (int i = 0; i != poolObjects[index].Count; i++)
        {
            if (!poolObjects[index][i].pushed)
            {
                freeObject = poolObjects[index][i];
                break;
            }
        }

        // Returns null when every copy of that prefab is out; the pool does not grow.
        if (freeObject == null)
        {
            Debug.LogWarning(string.Format("PUSH. Not enought pulled objects in pool: {0}", obj.gameObject.name));
            return null;
        }

        freeObject.obj.gameObject.SetActiveRecursively(true);
        freeObject.obj.GetComponent<PushedObject>().Pushed = true;
        // Detached from the pool so the object moves freely in the world.
        freeObject.obj.parent = null;
        freeObject.obj.position = pos;
        freeObject.obj.rotation = rot;
        freeObject.pushed = true;

        return freeObject.obj;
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
        // Pooled children are returned first; i is stepped back because each pulled child is
        // re-parented to the pool and leaves this child list, shifting later indices down.
        for (int i = 0; i != obj.childCount; i++)
        {
            Transform child = obj.GetChild(i);
            if (PushedObject.IsPushedObject(child.gameObject))
            {
                Pull(child);
                i--;
            }
        }

        // Found by reference, so a pulled child that was itself already returned is not processed
        // twice by Restart, which skips entries no longer pushed.
        PoolObject poolObject = GetPoolObject(obj);
        if (poolObject == null)
        {
            Debug.LogWarning(string.Format("PULL. No such object in pool: {0}", obj.gameObject.name));
            return;
        }

        poolObject.obj.parent = Instance.transform;
        poolObject.obj.localPosition = Vector3.zero;
        poolObject.obj.gameObject.SetActiveRecursively(false);
        poolObject.obj.GetComponent<PushedObject>().Pushed = false;
        poolObject.pushed = false;
    }
}
