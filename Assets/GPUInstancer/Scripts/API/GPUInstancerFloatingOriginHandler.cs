/*
 * Each frame, if this object has moved, passes the movement since the last applied shift to every
 * non-null manager in the list through GPUInstancerAPI.SetGlobalPositionOffset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GPUInstancer
{
    public class GPUInstancerFloatingOriginHandler : MonoBehaviour
    {
       public List<GPUInstancerManager> gPUIManagers;
       private Vector3 _previousPosition;

       private void OnEnable()
       {
            // Taking the baseline on enable keeps movement made before enabling from being sent as
            // an offset.
            _previousPosition = transform.position;
            transform.hasChanged = false;
       }

        private void Update()
        {
            // hasChanged also turns true on rotation or scale alone, so the position comparison
            // filters those out.
            if (transform.hasChanged && transform.position != _previousPosition)
            {
                foreach (GPUInstancerManager gpuiManager in gPUIManagers)
                {
                    if (gpuiManager != null)
                        GPUInstancerAPI.SetGlobalPositionOffset(gpuiManager, transform.position - _previousPosition);
                }
                // Deltas are relative to the last applied shift: moving x from 0 to 5 to 8 sends
                // 5, then 3.
                _previousPosition = transform.position;
                transform.hasChanged = false;
            }
        }
    }
}
