/*
 * Common hit callback, either through an abstract base that also exposes identity, or through an
 * interface.
 */
using UnityEngine;

/// <summary>
/// 实体的基础
/// </summary>
public abstract class BaseIdentity : MonoBehaviour
{
    public abstract Idenity identity { get; }
    public abstract void SomethingHitThis();
}

public interface IHitReceive
{
    void SomethingHitThis();
}
