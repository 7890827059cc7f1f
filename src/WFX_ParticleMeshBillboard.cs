/*
 * Copies the particle renderer's mesh on wake and, before each camera draws the object, rewrites
 * the copy's vertices so the mesh faces that camera. The original vertex positions are kept apart,
 * so each frame rotates them from rest.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystemRenderer))]
public class WFX_ParticleMeshBillboard : MonoBehaviour
{
    Mesh mesh;
    Vector3[] vertices;
    Vector3[] rvertices;

    void Awake()
    {
        // Working on an instantiated copy keeps vertex edits off the shared mesh asset.
        mesh = Instantiate(GetComponent<ParticleSystemRenderer>().mesh);
        GetComponent<ParticleSystemRenderer>().mesh = mesh;
        // Holds the rest pose; rotating rvertices from these each frame keeps rotations from
        // accumulating.
        vertices = new Vector3[mesh.vertices.Length];
        for (int i = 0; i < vertices.Length; i++)
            vertices[i] = mesh.vertices[i];
        rvertices = new Vector3[vertices.Length];
    }

    void OnWillRenderObject()
    {
        if (mesh == null || Camera.current == null) { return; }

        Quaternion look = Quaternion.LookRotation(Camera.current.transform.forward, Camera.current.transform.up);
        Quaternion rot = Quaternion.Inverse(transform.rotation);

        for (int i = 0; i < rvertices.Length; i++)
        {
            rvertices[i] = look * vertices[i];
            // The inverse of the object's rotation cancels the rotation the transform applies at
            // draw time, leaving only the camera-facing rotation.
            rvertices[i] = rot * rvertices[i];
        }

        mesh.vertices = rvertices;
    }
}
