// Stand-in for GPU Instancer (a paid asset that no registry serves): the manager keeps the offset
// that its instances are drawn at, and the API adds to it.
using UnityEngine;

namespace GPUInstancer
{
    public class GPUInstancerManager : MonoBehaviour { public Vector3 globalPositionOffset; }

    public static class GPUInstancerAPI
    {
        public static void SetGlobalPositionOffset(GPUInstancerManager manager, Vector3 offset) => manager.globalPositionOffset += offset;
    }
}
