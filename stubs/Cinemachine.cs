// Stand-in for Cinemachine (Unity.Cinemachine): the camera with the highest priority would be live.
using UnityEngine;

namespace Unity.Cinemachine
{
    public class CinemachineVirtualCameraBase : MonoBehaviour
    {
        public int Priority { get; set; }
    }
}
