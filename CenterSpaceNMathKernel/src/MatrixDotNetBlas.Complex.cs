/*
 * Wraps native LAPACK and BLAS routines as private static unsafe methods that take raw pointers,
 * with scalars passed by reference as the native routines expect, and forward them to
 * Interop.NativeMethods. Most wrappers first write a "Native call" line through
 * NMathConfiguration.Log when LogVerbose is set and then make the call. NativeCgeev instead
 * dispatches through the current bridge kernel from BridgeManager and logs nothing. NativeCgeevx,
 * NativeChpevx and NativeCgtcon allocate and pin their own complex work array sized from *n.
 * Callers supply every other buffer, and results come back through the pointers passed in.
 */
using System;
using System.Security;
using CenterSpace.NMath.Core;
namespace CenterSpace.NMath.Kernel
{
    public partial class MatrixDotNetBlas : KernelBase, CenterSpace.NMath.Matrix.IMatrixKernel
    {
        /// <summary>
        /// Double-precision back-transform of eigenvectors after balancing. The arguments are
        /// forwarded unchanged, and results come back through v and info. The native return value
        /// is not examined, so the caller must check info.
        /// </summary>
        private static unsafe void NativeGebak(
            char *job, 
            char *side, 
            int *n, 
            int *ilo, 
            int *ihi, 
            double *scale, 
            int *m, 
            double *v, 
            int *ldv, 
            int *info)
        {
            // Logging happens before the native call, so the routine name is recorded even if that
            // call does not return.
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: dgebak");
            }              
            Interop.NativeMethods.dgebak(
              job, 
              side, 
              n, 
              ilo, 
              ihi, 
              scale, 
              m, 
              v, 
              ldv, 
              info);
        }
        /// <summary>
        /// Double-precision packed symmetric eigenvalue wrapper: selected eigenvalues go to w,
        /// their count to m and eigenvectors to z, while ifail and info report failures. Nothing is
        /// allocated here, so the caller must size work and iwork, and info is not inspected, so
        /// the caller must check it.
        /// </summary>
        private static unsafe void NativeDspevx(
            char *jobz, 
            char *range, 
            char *uplo, 
            int *n, 
            double *ap, 
            double *vl, 
            double *vu, 
            int *il, 
            int *iu, 
            double *abstol, 
            int *m, 
            double *w, 
            double *z, 
            int *ldz, 
            double *work, 
            int *iwork, 
            int *ifail, 
            int *info)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: dspevx");
            }              
            Interop.NativeMethods.dspevx(
              jobz, 
              range, 
              uplo, 
              n, 
              ap, 
              vl, 
              vu, 
              il, 
              iu, 
              abstol, 
              m, 
              w, 
              z, 
              ldz, 
              work, 
              iwork, 
              ifail, 
              info);
        }
        /// <summary>
        /// Single-precision complex expert eigen-solver wrapper. Unlike most methods here it
        /// allocates its own complex workspace. rwork and every output buffer (w, vl, vr, scale,
        /// abnrm, rconde, rcondv) still come from the caller.
        /// </summary>
        private static unsafe void NativeCgeevx(
            char *balanc, 
            char *jobvl, 
            char *jobvr, 
            char *sense, 
            int *n, 
            FloatComplex *a, 
            int *lda, 
            FloatComplex *w, 
            FloatComplex *vl, 
            int *ldvl, 
            FloatComplex *vr, 
            int *ldvr, 
            int *ilo, 
            int *ihi, 
            float *scale, 
            float *abnrm, 
            float *rconde, 
            float *rcondv, 
            float *rwork, 
            int *info)
        {
            // The workspace size is n*(n+4): for n = 3 that is 3*7 = 21 complex elements. For n of
            // 0 the array is empty, and fixed over an empty array yields a null pointer.
            int lwork = 
                *n * 
                  (*n + 4);
            // fixed pins the new array so the garbage collector cannot move it while native code
            // writes into it. The pointer is valid only inside this block, and the array is left
            // for collection afterwards.
            fixed ( FloatComplex *work = 
              new FloatComplex[lwork] )
            {
                if (NMathConfiguration.LogVerbose)
                {
                    NMathConfiguration.Log("Native call: cgeevx");
                }              
                // lwork is passed by address like every other scalar, because the native routine
                // takes all of its arguments by reference.
                Interop.NativeMethods.cgeevx(
                  balanc, 
                  jobvl, 
                  jobvr, 
                  sense, 
                  n, 
                  a, 
                  lda, 
                  w, 
                  vl, 
                  ldvl, 
                  vr, 
                  ldvr, 
                  ilo, 
                  ihi, 
                  scale, 
                  abnrm, 
                  rconde, 
                  rcondv, 
                  work, 
                  &lwork, 
                  rwork, 
                  info);
            } // fixed work
        }
        /// <summary>
        /// Plain complex eigen-solver routed through BridgeManager's current bridge kernel rather
        /// than Interop.NativeMethods, with no verbose logging. The cast throws
        /// InvalidCastException if that kernel does not implement IBridgeMatrixKernel, and the
        /// caller must provide work and lwork.
        /// </summary>
        private static unsafe void NativeCgeev(
            char *jobvl, 
            char *jobvr, 
            int *n, 
            FloatComplex *a, 
            int *lda, 
            FloatComplex *w, 
            FloatComplex *vl, 
            int *ldvl, 
            FloatComplex *vr, 
            int *ldvr, 
            FloatComplex *work, 
            int *lwork, 
            float *rwork, 
            int *info)
        {
            ((Interop.IBridgeMatrixKernel)BridgeManager.Instance.CurrentBridgeKernel).Cgeev(
              jobvl, 
              jobvr, 
              n, 
              a, 
              lda, 
              w, 
              vl, 
              ldvl, 
              vr, 
              ldvr, 
              work, 
              lwork, 
              rwork, 
              info);
        }
        /// <summary>
        /// Overload of NativeGebak for single-precision complex eigenvectors with a float scale
        /// array. v is transformed in place, and the caller must check info.
        /// </summary>
        private static unsafe void NativeGebak(
            char *job, 
            char *side, 
            int *n, 
            int *ilo, 
            int *ihi, 
            float *scale, 
            int *m, 
            FloatComplex *v, 
            int *ldv, 
            int *info)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: cgebak");
            }              
            Interop.NativeMethods.cgebak(
              job, 
              side, 
              n, 
              ilo, 
              ihi, 
              scale, 
              m, 
              v, 
              ldv, 
              info);
        }
        /// <summary>
        /// Packed Hermitian eigenvalue wrapper. The complex work array is allocated here, while
        /// rwork, iwork, ifail and all outputs come from the caller.
        /// </summary>
        private static unsafe void NativeChpevx(
            char *jobz, 
            char *range, 
            char *uplo, 
            int *n, 
            FloatComplex *ap, 
            float *vl, 
            float *vu, 
            int *il, 
            int *iu, 
            float *abstol, 
            int *m, 
            float *w, 
            FloatComplex *z, 
            int *ldz, 
            float *rwork, 
            int *iwork, 
            int *ifail, 
            int *info)
        {
            // The complex workspace has 2*n elements, for example 10 for n = 5. Because element 0
            // is indexed, n of 0 throws IndexOutOfRangeException before the native routine runs. A
            // negative n throws OverflowException from the allocation.
            fixed ( FloatComplex *work = 
              &( new FloatComplex[2 * 
                 *n] )[0] )
            {
                if (NMathConfiguration.LogVerbose)
                {
                    NMathConfiguration.Log("Native call: chpevx");
                }              
                Interop.NativeMethods.chpevx(
                  jobz, 
                  range, 
                  uplo, 
                  n, 
                  ap, 
                  vl, 
                  vu, 
                  il, 
                  iu, 
                  abstol, 
                  m, 
                  w, 
                  z, 
                  ldz, 
                  work, 
                  rwork, 
                  iwork, 
                  ifail, 
                  info);
            } // fixed work
        }
        /// <summary>
        /// Packed triangular matrix-vector product. x is both input and output and is overwritten
        /// in place.
        /// </summary>
        private static unsafe void NativeCtpmv(
            char *uplo, 
            char *trans, 
            char *diag, 
            int *n, 
            FloatComplex *ap, 
            FloatComplex *x, 
            int *incx)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: ctpmv");
            }              
            Interop.NativeMethods.ctpmv(
              uplo, 
              trans, 
              diag, 
              n, 
              ap, 
              x, 
              incx);
        }
        /// <summary>
        /// y is updated in place to alpha times x plus y. n, incx and incy decide which elements of
        /// each vector are read and written.
        /// </summary>
        private static unsafe void NativeCaxpy(
            int *n, 
            FloatComplex *alpha, 
            FloatComplex *x, 
            int *incx, 
            FloatComplex *y, 
            int *incy)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: caxpy");
            }              
            Interop.NativeMethods.caxpy(
              n, 
              alpha, 
              x, 
              incx, 
              y, 
              incy);
        }
        /// <summary>
        /// Complex symmetric packed matrix-vector product. y is overwritten with alpha*A*x +
        /// beta*y, so it must hold valid data whenever beta is nonzero.
        /// </summary>
        private static unsafe void NativeCspmv(
            char *uplo, 
            int *n, 
            FloatComplex *alpha, 
            FloatComplex *ap, 
            FloatComplex *x, 
            int *incx, 
            FloatComplex *beta, 
            FloatComplex *y, 
            int *incy)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: cspmv");
            }              
            Interop.NativeMethods.cspmv(
              uplo, 
              n, 
              alpha, 
              ap, 
              x, 
              incx, 
              beta, 
              y, 
              incy);
        }
        /// <summary>
        /// Complex Schur factorisation wrapper. select is an untyped pointer to the ordering
        /// callback, which the routine uses only when sort requests ordering. The caller owns all
        /// workspace, including rwork and bwork.
        /// </summary>
        private static unsafe void NativeCgees(
            char *jobvs, 
            char *sort, 
            void *select, 
            int *n, 
            FloatComplex *a, 
            int *lda, 
            int *sdim, 
            FloatComplex *w, 
            FloatComplex *vs, 
            int *ldvs, 
            FloatComplex *work, 
            int *lwork, 
            float *rwork, 
            int *bwork, 
            int *info)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: cgees");
            }              
            Interop.NativeMethods.cgees(
              jobvs, 
              sort, 
              select, 
              n, 
              a, 
              lda, 
              sdim, 
              w, 
              vs, 
              ldvs, 
              work, 
              lwork, 
              rwork, 
              bwork, 
              info);
        }
        /// <summary>
        /// Banded matrix-vector product, with kl sub-diagonals and ku super-diagonals stored in
        /// band form in a and leading dimension lda. y is overwritten with the scaled result.
        /// </summary>
        private static unsafe void NativeCgbmv(
            char *trans, 
            int *m, 
            int *n, 
            int *kl, 
            int *ku, 
            FloatComplex *alpha, 
            FloatComplex *a, 
            int *lda, 
            FloatComplex *x, 
            int *incx, 
            FloatComplex *beta, 
            FloatComplex *y, 
            int *incy)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: cgbmv");
            }              
            Interop.NativeMethods.cgbmv(
              trans, 
              m, 
              n, 
              kl, 
              ku, 
              alpha, 
              a, 
              lda, 
              x, 
              incx, 
              beta, 
              y, 
              incy);
        }
        /// <summary>
        /// The unconjugated dot product is delivered through the result pointer rather than as a
        /// return value, so result must point at writable storage.
        /// </summary>
        private static unsafe void NativeCdotu(
            FloatComplex *result, 
            int *n, 
            FloatComplex *x, 
            int *incx, 
            FloatComplex *y, 
            int *incy)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: cdotu");
            }              
            Interop.NativeMethods.cdotu(
              result, 
              n, 
              x, 
              incx, 
              y, 
              incy);
        }
        /// <summary>
        /// LU factorisation of a complex tridiagonal matrix. dl, d and du are overwritten with the
        /// factors, and du2 and ipiv receive the second superdiagonal and the pivots. NativeCgttrs
        /// and NativeCgtcon both consume these arrays unchanged.
        /// </summary>
        private static unsafe void NativeCgttrf(
            int *n, 
            FloatComplex *dl, 
            FloatComplex *d, 
            FloatComplex *du, 
            FloatComplex *du2, 
            int *ipiv, 
            int *info)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: cgttrf");
            }              
            Interop.NativeMethods.cgttrf(
              n, 
              dl, 
              d, 
              du, 
              du2, 
              ipiv, 
              info);
        }
        /// <summary>
        /// Solves using the factors and pivots from NativeCgttrf, which must run first with the
        /// same n. b holds nrhs right-hand sides and is overwritten with the solution.
        /// </summary>
        private static unsafe void NativeCgttrs(
            char *trans, 
            int *n, 
            int *nrhs, 
            FloatComplex *dl, 
            FloatComplex *d, 
            FloatComplex *du, 
            FloatComplex *du2, 
            int *ipiv, 
            FloatComplex *b, 
            int *ldb, 
            int *info)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: cgttrs");
            }              
            Interop.NativeMethods.cgttrs(
              trans, 
              n, 
              nrhs, 
              dl, 
              d, 
              du, 
              du2, 
              ipiv, 
              b, 
              ldb, 
              info);
        }
        /// <summary>
        /// Estimates the reciprocal condition number from NativeCgttrf's factors and a
        /// caller-computed anorm, and writes it to rcond.
        /// </summary>
        private static unsafe void NativeCgtcon(
            char *norm, 
            int *n, 
            FloatComplex *dl, 
            FloatComplex *d, 
            FloatComplex *du, 
            FloatComplex *du2, 
            int *ipiv, 
            float *anorm, 
            float *rcond, 
            int *info)
        {
            // The work array has 2*n complex elements. As in NativeChpevx, n of 0 makes the [0]
            // index throw before the native call.
            fixed ( FloatComplex *work = 
              &( new FloatComplex[*n * 2] )[0] )
            {
                if (NMathConfiguration.LogVerbose)
                {
                    NMathConfiguration.Log("Native call: cgtcon");
                }              
                Interop.NativeMethods.cgtcon(
                  norm, 
                  n, 
                  dl, 
                  d, 
                  du, 
                  du2, 
                  ipiv, 
                  anorm, 
                  rcond, 
                  work, 
                  info);
            } // fixed work
        }
        /// <summary>
        /// Factors a Hermitian positive definite tridiagonal matrix in place. d holds the real
        /// diagonal and e the complex off-diagonal, and both are then passed to NativeCpttrs.
        /// </summary>
        private static unsafe void NativeCpttrf(
            int *n, 
            float *d, 
            FloatComplex *e, 
            int *info)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: cpttrf");
            }              
            Interop.NativeMethods.cpttrf(
              n, 
              d, 
              e, 
              info);
        }
        /// <summary>
        /// Solves with the d and e left by NativeCpttrf. uplo selects which form of the factor e is
        /// taken to hold, and b is overwritten with the solution.
        /// </summary>
        private static unsafe void NativeCpttrs(
            char *uplo, 
            int *n, 
            int *nrhs, 
            float *d, 
            FloatComplex *e, 
            FloatComplex *b, 
            int *ldb, 
            int *info)
        {
            if (NMathConfiguration.LogVerbose)
            {
                NMathConfiguration.Log("Native call: cpttrs");
            }              
            Interop.NativeMethods.cpttrs(
              uplo, 
              n, 
              nrhs, 
              d, 
              e, 
              b, 
              ldb, 
              info);
        }
    } // MatrixDotNetBlas
} // CenterSpace.NMath.Kernel
