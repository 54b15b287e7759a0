/*
 * A component holding the script text; the example fills it from a file.
 */
using UnityEngine;

public class ReadableThing : MonoBehaviour
{
    public string script;
}
