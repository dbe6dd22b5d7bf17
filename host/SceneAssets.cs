// What the scene builders share: prefabs and assets made as the stand-in engine makes its blank
// placeholders, and the player generator's bodies, meshes and materials.
using System;
using System.Reflection;
using UnityEngine;

public static class SceneAssets
{
    public static GameObject Prefab(string name, params Type[] components)
    {
        var prefab = Blank<GameObject>(name);
        foreach (Type t in components) prefab.AddComponent(t);
        return prefab;
    }

    public static T Blank<T>(string name) where T : UnityEngine.Object
    {
        return (T)Engine.Placeholder(typeof(T), name);
    }

    public static T[] Blanks<T>(string name, int count) where T : UnityEngine.Object
    {
        var assets = new T[count];
        for (int i = 0; i < count; i++) assets[i] = Blank<T>(name + i);
        return assets;
    }

    // The generator's bodies hold the figure (kit, skin and hair) as their first child; its
    // meshes and materials are blank, one for every kit, skin and hair colour a figure may pick.
    public static void FillAssets(PlayerModelGenerator generator)
    {
        foreach (FieldInfo f in typeof(PlayerModelGenerator).GetFields())
        {
            if (f.FieldType == typeof(GameObject))
            {
                GameObject body = Blank<GameObject>(f.Name);
                body.transform.Find("Figure");
                f.SetValue(generator, body);
            }
            else if (f.FieldType == typeof(Material[])) f.SetValue(generator, Blanks<Material>(f.Name, 12));
            else if (f.FieldType == typeof(Mesh[])) f.SetValue(generator, Blanks<Mesh>(f.Name, 12));
        }
    }
}
