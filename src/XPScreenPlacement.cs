using UnityEngine;

/// <summary>
/// Defines the 9 screen placements which can be used to position an object.
/// </summary>
public enum ScreenPosition {
    /// <summary>
    /// Upper left of the screen.
    /// </summary>
    UpperLeft,
    /// <summary>
    /// Middle of the upper edge of the screen.
    /// </summary>
    UpperMiddle,
    /// <summary>
    /// Upper right corner of the screen.
    /// </summary>
    UpperRight,
    /// <summary>
    /// Left border of the screen.
    /// </summary>
    Left,
    /// <summary>
    /// Middle of the screen.
    /// </summary>
    Middle,
    /// <summary>
    /// Right border of the screen.
    /// </summary>
    Right,
    /// <summary>
    /// Lower left of the screen.
    /// </summary>
    LowerLeft,
    /// <summary>
    /// Middle of the lower edge of the screen.
    /// </summary>
    LowerMiddle,
    /// <summary>
    /// Lower right corner of the screen.
    /// </summary>
    LowerRight
}

/// <summary>
/// Allows to more conveniently position an object for the *current* screen resolution,
/// while taking the difference between world and screen coordinates into account.
/// 
/// Instead of writing a complicated (difficult to read) code like that:
/// <c>someObject.position = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, -Camera.main.transform.position.z + someObject.position.z) - new Vector3(20, 20, 0);</c>
/// <para>You simply are able to write more readable and compact code like this:</para>
/// <c>someObject.ScreenPlacement(ScreenPosition.UpperRight, new Vector2(20, 20));</c>
/// <para>Don't forget to include "using UnityEngine" and this file for these extensions to work.
/// If your object is supposed to follow the orientation
/// changes make sure to update this object's position accordingly.</para>
/// </summary>
public static class ScreenPlacementExtension {

    /// <summary>
    /// Positions a <see cref="GameObject"/>.
    /// </summary>
    /// <param name="target">The <see cref="GameObject"/> to be placed.</param>
    /// <param name="position">Defines where the object should be placed.</param>
    public static void ScreenPlacement(this GameObject target, ScreenPosition position) {
        // Camera.main is null when no camera is tagged MainCamera, and DoScreenPlacement then
        // throws on renderingCamera.transform.
        DoScreenPlacement(target.transform, position, Vector2.zero, Camera.main);
    }

    /// <summary>
    /// Positions a <see cref="GameObject"/>.
    /// </summary>
    /// <param name="target">The <see cref="GameObject"/> to be placed.</param>
    /// <param name="position">Defines where the object should be placed.</param>
    /// <param name="renderingCamera">The camera the object will be placed for.</param>
    public static void ScreenPlacement(this GameObject target, ScreenPosition position, Camera renderingCamera) {
        DoScreenPlacement(target.transform, position, Vector2.zero, renderingCamera);
    }

    /// <summary>
    /// Positions a <see cref="GameObject"/>.
    /// </summary>
    /// <param name="target">The <see cref="GameObject"/> to be placed.</param>
    /// <param name="position">Defines where the object should be placed.</param>
    /// <param name="pixelsFromEdge">Amount of pixels to move the object from the defined screen edge.</param>
    public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge) {
        DoScreenPlacement(target.transform, position, pixelsFromEdge, Camera.main);
    }

    /// <summary>
    /// Positions a <see cref="GameObject"/>.
    /// </summary>
    /// <param name="target">The <see cref="GameObject"/> to be placed.</param>
    /// <param name="position">Defines where the object should be placed.</param>
    /// <param name="pixelsFromEdge">Amount of pixels to move the object from the defined screen edge.</param>
    /// <param name="renderingCamera">The camera the object will be placed for.</param>
    public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera) {
        DoScreenPlacement(target.transform, position, pixelsFromEdge, renderingCamera);
    }

    /// <summary>
    /// Positions a <see cref="Transform"/>.
    /// </summary>
    /// <param name="target">The <see cref="Transform"/> of the object to be placed.</param>
    /// <param name="position">Defines where the object should be placed.</param>
    public static void ScreenPlacement(this Transform target, ScreenPosition position) {
        // On a Transform, target.transform is the Transform itself, so these overloads differ from
        // the GameObject ones only in receiver type.
        DoScreenPlacement(target.transform, position, Vector2.zero, Camera.main);
    }

    /// <summary>
    /// Positions a <see cref="Transform"/>.
    /// </summary>
    /// <param name="target">The <see cref="Transform"/> of the object to be placed.</param>
    /// <param name="position">Defines where the object should be placed.</param>
    /// <param name="renderingCamera">The camera the object will be placed for.</param>
    public static void ScreenPlacement(this Transform target, ScreenPosition position, Camera renderingCamera) {
        DoScreenPlacement(target.transform, position, Vector2.zero, renderingCamera);
    }

    /// <summary>
    /// Positions a <see cref="Transform"/>.
    /// </summary>
    /// <param name="target">The <see cref="Transform"/> of the object to be placed.</param>
    /// <param name="position">Defines where the object should be placed.</param>
    /// <param name="pixelsFromEdge">Amount of pixels to move the object from the defined screen edge.</param>
    public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge) {
        DoScreenPlacement(target.transform, position, pixelsFromEdge, Camera.main);
    }

    /// <summary>
    /// Positions a <see cref="Transform"/>.
    /// </summary>
    /// <param name="target">The <see cref="Transform"/> of the object to be placed.</param>
    /// <param name="position">Defines where the object should be placed.</param>
    /// <param name="pixelsFromEdge">Amount of pixels to move the object from the defined screen edge.</param>
    /// <param name="renderingCamera">The camera the object will be placed for.</param>
    public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera) {
        DoScreenPlacement(target.transform, position, pixelsFromEdge, renderingCamera);

    }

    /// <summary>
    /// Positions an object for the *current* screen resolution.
    /// While taking the difference between world and screen coordinates into account.
    /// </summary>
    /// <param name="target">The <see cref="Transform"/> of the object to be placed.</param>
    /// <param name="position">Defines where the object should be placed.</param>
    /// <param name="pixelsFromEdge">Amount of pixels to move the object from the defined screen edge.</param>
    /// <param name="renderingCamera">The camera the object will be placed for.</param>
    private static void DoScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera) {
        // Stays at the world origin if position is outside the nine cases. camToObject is the z
        // distance from camera to object, passed as depth so the result keeps the object's z: for
        // a camera facing +z at z -10 and an object at z 0, depth is 10.
        Vector3 thePosition = Vector3.zero;
        // this is the fun part - we get the world coordinate of our desired object to avoid having to deal with world/screen coordinate difference later.
        float camToObject = -renderingCamera.transform.position.z + target.position.z;

        // figure out where we want our object to be placed on screen
        // then calculate the position for the object (again, taking into account the difference between world and screen coordinates).
        switch (position)
        {
            // Screen coordinates start at the bottom-left, so upper placements subtract
            // pixelsFromEdge.y from Screen.height: height 1080 and y 20 give 1060.
            case ScreenPosition.UpperLeft:
                thePosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, camToObject));
                break;
            // Screen.width / 2 is integer division, so width 1081 gives 540. Middle columns add
            // pixelsFromEdge.x, shifting right of centre rather than inward from an edge.
            case ScreenPosition.UpperMiddle:
                thePosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, camToObject));
                break;
            // Right-hand placements subtract pixelsFromEdge.x, so a positive x moves inward from
            // the right edge: width 1920 and x 20 give 1900.
            case ScreenPosition.UpperRight:
                thePosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, camToObject));
                break;
            // Middle rows subtract pixelsFromEdge.y, so a positive y moves the object below the
            // centre line, unlike the lower row where it moves up.
            case ScreenPosition.Left:
                thePosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, Screen.height / 2 - pixelsFromEdge.y, camToObject));
                break;
            case ScreenPosition.Middle:
                thePosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, Screen.height / 2 - pixelsFromEdge.y, camToObject));
                break;
            case ScreenPosition.Right:
                thePosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, Screen.height / 2 - pixelsFromEdge.y, camToObject));
                break;
            // Lower placements use pixelsFromEdge.y as is, moving up from the bottom edge.
            case ScreenPosition.LowerLeft:
                thePosition = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, pixelsFromEdge.y, camToObject));
                break;
            case ScreenPosition.LowerMiddle:
                thePosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width / 2 + pixelsFromEdge.x, pixelsFromEdge.y, camToObject));
                break;
            case ScreenPosition.LowerRight:
                thePosition = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, pixelsFromEdge.y, camToObject));
                break;
        }

        // finally set the object's position on screen
        target.transform.position = thePosition;
    }
}
