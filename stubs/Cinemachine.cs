// Stand-in for Cinemachine (Unity.Cinemachine), written for these scripts: plain components, no blending or rendering.
using UnityEngine;

namespace Unity.Cinemachine
{
    public struct LensSettings
    {
        public float FieldOfView;
    }

    public class CinemachineCamera : MonoBehaviour
    {
        public int Priority;
        public LensSettings Lens = new LensSettings { FieldOfView = 60f };
    }

    public class CinemachineBrain : MonoBehaviour { }
}
