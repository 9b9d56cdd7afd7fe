/*
 * Declares a second memberless PropertyAttribute and a component whose fields try both attributes
 * on public and private values.
 */
using UnityEngine;

/// <summary>
/// ShowOnly is an attribute used to display serialized variables in the inspector, but havent them be editable.
/// Use it like follow: [ShowOnly] public GameObject someField;
/// </summary>
public class ShowOnlyAttribute : PropertyAttribute
{
}




/// <summary>
/// Simple example class using ShowOnly and ReadOnly fields.
/// </summary>
public class ShowOnlyExample : MonoBehaviour
{
    [ShowOnlyAttribute] public bool ccc;
    [ShowOnlyAttribute] public float aaa = 123.45678f;
    [ShowOnlyAttribute] public int bbb = 234;
    /// <summary>
    /// SerializeField makes these private fields serialized, so the attributes apply to them as to
    /// the public ones.
    /// </summary>
    [SerializeField]
    [ShowOnlyAttribute] bool ddd =  true;
    [SerializeField]
    [ReadOnlyAttribute]
    int ddd3 =  3;
    [SerializeField]
    [ShowOnlyAttribute] Vector3 v1 = new Vector3(1, 1, 0);
    [SerializeField]
    [ReadOnlyAttribute]
    Vector3 v2 = new Vector3(2, 2, 0);
}
