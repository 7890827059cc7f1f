/*
 * Holds no fields or methods, so attaching it adds no behavior.
 */
using UnityEngine;

public class SpriteAnimator : MonoBehaviour
{
}
