// Stand-in for NavMeshSourceTag (Unity NavMeshComponents sample): a plain stand-in; it marks an object as a navmesh source and does nothing else.
using UnityEngine;

/// <summary>Marks its object's meshes as a navmesh build source; only enabled is used.</summary>
public class NavMeshSourceTag : MonoBehaviour
{
}
