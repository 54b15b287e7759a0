/*
 * Wraps a ToborControler and hands each of its eight calls straight to it: speech, movement,
 * halting, looking around, carrying and attacking. It keeps no state beyond that one reference, so
 * every effect and result comes from the controller.
 */
using System.Collections.Generic;
using UnityEngine;

public class Golem
{
    ToborControler tobor;

    public Golem(ToborControler tobor) {
        this.tobor = tobor;
    }

    public void GolemSpeak(string message) { tobor.GolemSpeak(message); }
    public void GoToPosition(Vector3 pos) { tobor.GoToPosition(pos); }
    public void GoToItem(ThingsGolemCaresAbout it) { tobor.GoToItem(it); }
    public void Halt() { tobor.Halt(); }
    public List<ThingsGolemCaresAbout> LookAround() { return tobor.LookAround(); }
    public void PickUp(Item item) { tobor.PickUp(item); }
    public void PutDown() { tobor.PutDown(); }
    public void Attack() { tobor.Attack(); }
}
