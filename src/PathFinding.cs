/*
 * A component type with no members, carrying no state or behaviour.
 */
using UnityEngine;

public class PathFinding : MonoBehaviour
{
}
