/*
 * Loads GameObject prefabs through Resources.Load by path, with no caching or instantiation.
 */
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
    public GameObject LoadPrefab(string path)
    {
        return Resources.Load<GameObject>(path);
    }
}
