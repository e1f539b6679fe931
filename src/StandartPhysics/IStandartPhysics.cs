/*
 * Gives physics code an object's Transform and Rigidbody without needing its concrete class.
 */
using UnityEngine;

namespace StandartPhysics
{
    public interface IStandartPhysics
    {
        Transform GetTransform();
        Rigidbody GetRigidbody();
    }
}
