/*
 * Empty component listed under the Select Parent menu path, with no behaviour of its own.
 */
using UnityEngine;

[AddComponentMenu("Select Parent/Always Select My Parent")]
public class AlwaysSelectMyParent : MonoBehaviour {}
