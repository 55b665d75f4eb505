/*
 * Keeps pools of inactive prefab instances loaded from Resources, one stack per key, in a static
 * Hashtable shared by all callers. Awake fills fixed pools sized by the inspector counts.
 * GetGameObject pops an instance, or makes one when a pool is empty or unknown. Release pushes it
 * back deactivated, either at once or after a delay through a coroutine on the scene instance. The
 * generic overloads key pools by the type name of T instead of a resource path. Because the table
 * is static, OnDestroy empties it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ObjectPoolMgr : MonoBehaviour
{
    /// <summary>
    /// Inspector-set sizes for the pools Awake creates; each of People_0 to People_4 gets
    /// m_SuvivorNum instances.
    /// </summary>
    public int m_ZombieNum;
    public int m_MeltyZombieNum;
    public int m_TyrantZombieNum;
    public int m_ReaperZombieNum;
    public int m_SuvivorNum;

    static ObjectPoolMgr m_Instance = null;
    public static Hashtable m_ObjectPools = new Hashtable();
    void Awake()
    {
        Create("Blood1", 30);
        Create("Blood7_4", 30);
        Create("Zombie", m_ZombieNum);
        Create("MeltyZombie", m_MeltyZombieNum);
        Create("ReaperZombie", m_ReaperZombieNum);
        Create("TyrantZombie", m_TyrantZombieNum);

        Create("People_0", m_SuvivorNum);
        Create("People_1", m_SuvivorNum);
        Create("People_2", m_SuvivorNum);
        Create("People_3", m_SuvivorNum);
        Create("People_4", m_SuvivorNum);
    }


    public static ObjectPoolMgr Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // Found lazily on first use. Create and the Release overloads need it to parent
                // objects or run coroutines, so one ObjectPoolMgr must exist in the scene.
                m_Instance = FindObjectOfType(typeof(ObjectPoolMgr)) as ObjectPoolMgr;
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// 해당 객체의 Object Pool을 생성한다.
    /// </summary>
    public static void Create(string resPath, int size)
    {
        //Stack 클래스는 'Last In First Out(후입선출)'로 요소를 저장하는 인스턴스의 단순한 고정 크기 스택을 사용하여 Object들을 담는다.
        Stack<GameObject> objects = new Stack<GameObject>(size);

        //오브젝트 풀링
        for (int i = 0; i < size; i++)
        {
            GameObject gameObject = Instantiate(Resources.Load(resPath), Vector3.zero, Quaternion.identity) as GameObject;
            // A failed load leaves this slot out, so the pool can hold fewer than size objects.
            if (gameObject)
            {
                gameObject.SetActive(false);
                gameObject.transform.SetParent(Instance.transform);
                objects.Push(gameObject);
            }
            else
            {
                Debug.Log("Load failed! resPath :" + resPath);
            }
        }

        //해시테이블에 스택을 추가
        m_ObjectPools.Add(resPath, objects);
    }

    /// <summary>
    /// 해당 객체의 오브젝트를 반환합니다.
    /// </summary>
    public static GameObject GetGameObject(string key)
    {
        GameObject gameObj = null;

        if (m_ObjectPools.ContainsKey(key))
        {
            Stack<GameObject> objs = (Stack<GameObject>)m_ObjectPools[key];

            if (objs.Count > 0)
            {

                gameObj = objs.Pop();
            }
            else
            {
                // An empty pool gets a new instance instead of failing, so a pool grows past its
                // first size once released objects return.
                GameObject clone = Instantiate(Resources.Load(key), Vector3.zero, Quaternion.identity) as GameObject;
                clone.SetActive(false);
                clone.transform.SetParent(Instance.transform);
                gameObj = clone;
            }
        }
        else
        {
            // For an unknown key, a one-object pool is created and the call repeats, which then
            // pops that object.
            Create(key, 1);
            gameObj = GetGameObject(key);
        }

        // Objects from this method come back inactive, and the caller activates them.
        return gameObj;
    }

    /// <summary>
    /// 해당 객체를 반환합니다.(객체 지우기)
    /// </summary>
    /// <param name="gameObject"></param>
    public static void Release(string key, GameObject gameObject)
    {
        Stack<GameObject> objects = (Stack<GameObject>)m_ObjectPools[key];

        gameObject.SetActive(false);
        objects.Push(gameObject);
    }

    public static void Release(string key, GameObject gameObject, float time)
    {
        Instance.StartCoroutine(Instance.Release(gameObject, time, key));
    }

    public static void Create<T>(string resPath, int size)
    {
        UnityEngine.Object resource = Resources.Load(resPath);
        Stack<GameObject> objects = new Stack<GameObject>(size);
        for (int i = 0; i < size; i++)
        {
            GameObject gameObject = Instantiate(resource, Vector3.zero, Quaternion.identity) as GameObject;
            gameObject.SetActive(false);
            objects.Push(gameObject);
        }
        // Hashtable.Add throws on a duplicate key, so each type can be pooled only once until
        // OnDestroy clears the table.
        m_ObjectPools.Add(typeof(T).ToString(), objects);
    }

    public static GameObject GetGameObject<T>()
    {
        Stack<GameObject> objs = (Stack<GameObject>)m_ObjectPools[typeof(T).ToString()];
        // Unlike the string overload, this pops without making a new instance and activates the
        // object before returning it.
        GameObject obj = objs.Pop();
        obj.SetActive(true);
        return obj;
    }

    public static void Release<T>(GameObject gameObject)
    {
        Stack<GameObject> objs = (Stack<GameObject>)m_ObjectPools[typeof(T).ToString()];
        gameObject.SetActive(false);
        objs.Push(gameObject);
    }

    public static void Release<T>(GameObject gameObject, float time)
    {
        Instance.StartCoroutine(Instance.Release(gameObject, time, typeof(T).ToString()));
    }

    /// <summary>
    /// After the delay the object is returned when the pool still exists, even when every pooled
    /// object is out.
    /// </summary>
    IEnumerator Release(GameObject gameObject, float time, string name)
    {
        yield return new WaitForSeconds(time);
        Stack<GameObject> objects = (Stack<GameObject>)m_ObjectPools[name];
        // A null stack means the key is not in the table when the wait ends, and the object is
        // left as it is.
        if (objects != null)
        {
            gameObject.SetActive(false);
            objects.Push(gameObject);
        }
    }

    void OnDestroy()
    {
        //gameobject manager는 scene에서 사용되므로 
        //새로운 씬 로딩시 이 객체가 사용될 경우 에러 발생하므로..
        //gameobject manager 객체가 destory될 때 해시테이블에 등록된정보 clear. 
        m_ObjectPools.Clear();
    }
}
