/*
 * Empty MonoBehaviour base used by scene managers such as the loading and bonus game managers.
 */
using UnityEngine;

public class CommonSceneManager : MonoBehaviour
{
}
