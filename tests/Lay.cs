using System;
using System.IO;
using CnControls;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene with its own save folder and the scripts' statics as a new run has them.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Host.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid());
        Player.AttackStop = Player.SceneChangeStop = Player.Slow = Player.Conran = false;
        Player.st = Player.ct = 0;
        Player.Rote = null;
    }
}

/// <summary>Lays out objects as a level would, with their fields set.</summary>
public static class Lay
{
    public static T Add<T>(string name, Action<T> set = null) where T : Component, new()
    {
        var c = new GameObject(name).AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    public static Player Player(float speed = 1)
    {
        var p = Add<Player>("PLAYER", p => p.gameObject.tag = "Player");
        p.ani = p.gameObject.AddComponent<Animator>();
        for (int i = 0; i < 4; i++)
        {
            p.Sword[i] = new GameObject("Sword" + i);
            p.Sword[i].transform.parent = p.transform;
        }
        p.SPEED = speed;
        p.audi = p.gameObject.AddComponent<AudioSource>();
        p.rigid = p.gameObject.AddComponent<Rigidbody2D>();
        return p;
    }

    public static SensitiveJoystick Joystick()
    {
        var g = new GameObject("Joystick");
        g.AddComponent<RectTransform>();
        return g.AddComponent<SensitiveJoystick>();
    }

    public static void Drag(SimpleJoystick stick, float x, float y) =>
        stick.OnDrag(new UnityEngine.EventSystems.PointerEventData { position = new Vector2(x, y) * stick.MovementRange });

    public static int State(Animator ani) => ani.GetCurrentAnimatorStateInfo(0).nameHash;
    public static int Hash(string state) => Animator.StringToHash("Base Layer." + state);
}
