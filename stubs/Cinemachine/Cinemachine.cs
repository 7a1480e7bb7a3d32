// Stand-in for Cinemachine (CinemachineVirtualCamera, CinemachineBasicMultiChannelPerlin): the virtual camera keeps its
// pipeline components on itself or its children, as Cinemachine keeps them on a hidden child.
using UnityEngine;

namespace Cinemachine
{
    public abstract class CinemachineComponentBase : MonoBehaviour { }

    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public float m_AmplitudeGain = 1f;
        public float m_FrequencyGain = 1f;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => GetComponentInChildren<T>();
    }
}
