/*
 * An empty component that holds no state and defines no behaviour.
 */
using UnityEngine;

public class PlatformManager : MonoBehaviour
{
}
