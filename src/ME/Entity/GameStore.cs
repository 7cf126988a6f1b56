/*
 * Declares an empty class with no fields or methods.
 */
using UnityEngine;

namespace ME.Entity
{
    public class GameStore
    {
    }
}
