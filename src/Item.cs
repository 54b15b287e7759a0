/*
 * A thing the golem cares about that carries a pickup sound.
 */
using UnityEngine;

public class Item : ThingsGolemCaresAbout
{
    public AudioClip pickUpSound;
}
