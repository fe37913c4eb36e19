/*
 * Behaviour with no members, marked to run in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class InnerCityEditor : MonoBehaviour
{
}
