/*
 * Empty MonoBehaviour base that items and enemies share.
 */
using UnityEngine;

public class ThingsGolemCaresAbout : MonoBehaviour
{
}
