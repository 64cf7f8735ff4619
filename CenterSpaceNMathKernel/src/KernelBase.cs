using CenterSpace.NMath.Core;
using System;

namespace CenterSpace.NMath.Kernel
{
    /// <summary>
    /// Kernel base class
    /// </summary>
    public class KernelBase
    {
        /// <summary>
        /// Native NMath DLL file name
        /// </summary>
        public const string NMATH_LAPACK_DLL = "nmath_native_x86.dll";

        /// <summary>
        /// Native NMath.SpecialFunctions DLL file name
        /// </summary>
        public const string NMATH_SF_DLL = "nmath_sf_x86.dll";

        /// <summary>
        /// Runs once before first use of any KernelBase member, so the variable is set before the
        /// native libraries can read it.
        /// </summary>
        static KernelBase()
        {
            // KMP_AFFINITY disabled stops the native OpenMP runtime from pinning threads to cores;
            // set only for this process.
            Environment.SetEnvironmentVariable("KMP_AFFINITY", "disabled");
        }
    }
}
