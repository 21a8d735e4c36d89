// Stand-in for UnityEngine.Camera (Unity engine): nothing is rendered; screen and world map one to one, looking straight down.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The enabled active camera tagged MainCamera, else the first enabled active camera, else null.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera cam in FindObjectsOfType<Camera>())
                {
                    if (!cam.isActiveAndEnabled)
                    {
                        continue;
                    }
                    if (cam.CompareTag("MainCamera"))
                    {
                        return cam;
                    }
                    if (first == null)
                    {
                        first = cam;
                    }
                }
                return first;
            }
        }

        // Screen x,y are world x,z; screen z is the depth below the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x, position.z, transform.position.y - position.y);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3(position.x, transform.position.y - position.z, position.y);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, transform.position.y, position.y), Vector3.down);
        }
    }
}
