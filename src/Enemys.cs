/*
 * Serializable wrapper, letting a prefab array sit inside other serialized arrays.
 */
using System;

[Serializable]
public class Enemys
{
    public UnityEngine.GameObject[] enemy;
}
