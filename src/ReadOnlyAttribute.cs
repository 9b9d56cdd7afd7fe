/*
 * Memberless PropertyAttribute used to tag serialized fields such as WeaponGroup._fireSwordVal.
 */
using UnityEngine;

public class ReadOnlyAttribute : PropertyAttribute
{
}
