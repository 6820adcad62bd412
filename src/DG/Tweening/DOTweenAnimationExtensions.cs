/*
 * Adds an extension method that tests whether a component is an instance of T or of a type derived
 * from it.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Enums;

#pragma warning disable 1591
namespace DG.Tweening
{
    public static class DOTweenAnimationExtensions
    {
        public static bool IsSameOrSubclassOf<T>(this Component t)
        {
            // The `is` test also matches interfaces that T names, and it gives false for null.
            return t is T;
        }
    }
    #pragma warning restore 1591
}
