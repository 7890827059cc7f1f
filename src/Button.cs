/*
 * Subclasses Unity's UI Button, adding no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button : UnityEngine.UI.Button
{
}
