// Plays the Unity engine's part: builds a small level through the stand-in, feeds the golem a
// scroll holding the .py file named on the command line, and runs ten seconds of frames.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.AI;

var tobor = Level.Build(File.ReadAllText(args[0]));
tobor.FeedScroll(Level.scroll);
string said = null;
for (int i = 0; i < 300; i++) {
    Engine.Frame(1 / 30f);
    if (tobor.tm.text != said) {
        Console.WriteLine("Tobor says: " + (said = tobor.tm.text));
    }
}
Console.WriteLine($"Tobor is at {tobor.transform.position}, holds {tobor.heldItem?.name ?? "nothing"}, awake: {tobor.awoken}");
Console.WriteLine($"Enemy health: {Level.enemy.health}; the scroll is at {Level.scroll.transform.position}");

public static class Level
{
    public static Item item;
    public static EnemyDood enemy;
    public static ReadableThing scroll;

    // Builds the level in an empty world and runs one frame, so that Start runs.
    public static ToborControler Build(string script)
    {
        Engine.world.Clear();
        var golem = new GameObject("Tobor");
        golem.AddComponent<testScript>();
        golem.AddComponent<NavMeshAgent>();
        golem.AddComponent<AudioSource>();
        var tobor = golem.AddComponent<ToborControler>();
        tobor.tm = golem.AddComponent<TextMesh>();
        tobor.itemHoldSpot = Put<Transform>("hand", new Vector3(0, 1, 0.5f), golem.transform);
        tobor.scrollMouthSpot = Put<Transform>("mouth", new Vector3(0, 1.5f, 0.5f), golem.transform);
        item = Put<Item>("rock", new Vector3(3, 0, 0));
        enemy = Put<EnemyDood>("enemy", new Vector3(-3, 0, 3));
        scroll = Put<ReadableThing>("scroll", new Vector3(0, 0, 1));
        scroll.script = script;
        Engine.Frame(1 / 30f);
        return tobor;
    }

    // A thing on the ground gets a Collider; a child of another does not.
    public static T Put<T>(string name, Vector3 position, Transform parent = null) where T : Component, new()
    {
        var thing = new GameObject(name);
        thing.transform.SetParent(parent);
        thing.transform.localPosition = position;
        if (parent == null) {
            thing.AddComponent<Collider>();
        }
        return thing.GetComponent<T>() ?? thing.AddComponent<T>();
    }
}
