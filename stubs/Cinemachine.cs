// Stand-in for the Cinemachine camera package (version 2 names, namespace Cinemachine). Covers what
// the game calls: CinemachineVirtualCamera.Follow (CameraController points it at the player) and
// CinemachineImpulseSource.GenerateImpulse (ScreenShakeManager). The virtual camera moves the
// main camera onto its Follow target each LateUpdate, as Cinemachine's brain does (no damping);
// no shake is simulated: the impulse source records each impulse so the host can show a shake.
// Also declares the namespaces the game imports but uses nothing from (Terresquall,
// Unity.Profiling, UnityEngine.Audio): a using of a namespace that does not exist fails the
// build, and a namespace exists only if it holds a type, so each holds one internal placeholder.

using System;
using UnityEngine;

namespace Cinemachine
{
    /// <summary>
    /// A virtual camera. After each frame's updates it puts the main camera over the transform it
    /// follows (x and y; the camera keeps its depth).
    /// </summary>
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        /// <summary>The transform the camera keeps in view (null: none).</summary>
        public Transform Follow { get; set; }

        void LateUpdate()
        {
            Camera cam = Camera.main;
            if (Follow == null || cam == null) return;
            Vector3 target = Follow.position;
            cam.transform.position = new Vector3(target.x, target.y, cam.transform.position.z);
        }
    }

    /// <summary>
    /// Sends a camera shake. Each impulse is counted (stand-in only: <see cref="ImpulseCount"/>).
    /// </summary>
    public class CinemachineImpulseSource : MonoBehaviour
    {
        [NonSerialized] int impulseCount;
        [NonSerialized] float lastImpulseTime;

        /// <summary>How long an impulse shakes the camera, in seconds (Cinemachine's default).</summary>
        public const float Duration = 0.2f;

        /// <summary>Sends one impulse.</summary>
        public void GenerateImpulse()
        {
            lastImpulseTime = Time.time;
            impulseCount++;
        }

        /// <summary>Stand-in only: how many impulses this source has sent.</summary>
        public int ImpulseCount => impulseCount;

        /// <summary>Stand-in only: whether the last impulse is still shaking (for <see cref="Duration"/>).</summary>
        public bool Shaking => impulseCount > 0 && Time.time - lastImpulseTime < Duration;
    }
}

namespace Terresquall
{
    // PlayerHealth and PlayerXPManager import this namespace (a third-party asset) but use nothing
    // from it; this type only makes the namespace exist.
    internal static class NamespacePlaceholder
    {
    }
}

namespace Unity.Profiling
{
    // Berserk and SecondChance import this namespace but use nothing from it; this type only makes
    // the namespace exist.
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityEngine.Audio
{
    // TestUtils imports this namespace but uses nothing from it; this type only makes the
    // namespace exist.
    internal static class NamespacePlaceholder
    {
    }
}
