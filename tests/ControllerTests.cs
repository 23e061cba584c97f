/*
 * Checks two pointer controllers sharing one camera in a bare scene. A press below screen center
 * gives the pushed body an upward constant force, and a move drags the kinematic body to the
 * pointer. Release clears the force. After release, the dragged body still follows the pointer's
 * last screen point when the camera moves.
 */
using UnityEngine;
using Xunit;

public class ControllerTests : GameTest
{
    static GameObject Make<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.AddComponent<T>();
        return go;
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Frame();
        }
    }

    [Fact]
    public void EarlierControllersPushAndDragFromThePointer()
    {
        Camera cam = Make<Camera>("Camera").GetComponent<Camera>();
        GameObject pushed = Make<Rigidbody2D>("Pushed");
        pushed.GetComponent<Rigidbody2D>().gravityScale = 0;
        ConstantForce2D force = pushed.AddComponent<ConstantForce2D>();
        GameController push = Make<GameController>("Push").GetComponent<GameController>();
        push.target = force;
        push.cam = cam;
        push.maxDistance = 4;
        push.maxForceMagnitude = 10;

        GameObject dragged = Make<Rigidbody2D>("Dragged");
        dragged.GetComponent<Rigidbody2D>().isKinematic = true;
        dragged.AddComponent<SimpleController>().cam = cam;
        // One frame with no input comes before the first press.
        Host.Frame();

        // The drag check below lands 192 pixels right of (540, 960) at x = 1, so 192 pixels is one
        // world unit here and this press sits one unit below that point.
        Input.Press(540, 960 - 192);
        Frames(3);
        Assert.Equal(7.5f, force.force.y, 1);
        Input.Move(540 + 192, 960 - 192);
        Frames(3);
        Assert.Equal(1, dragged.transform.position.x, 2);

        Input.Release();
        Frames(3);
        // Release must bring the force to exactly zero, not leave the last pushed value.
        Assert.Equal(0, force.force.magnitude);
        // With no new input, the dragged body ends at (1, 2), so the last pointer screen point is
        // mapped again through the moved camera.
        cam.transform.position = new Vector3(0, 2, 0);
        Frames(3);
        Assert.Equal(1, dragged.transform.position.x, 2);
        Assert.Equal(2, dragged.transform.position.y, 2);
    }
}
