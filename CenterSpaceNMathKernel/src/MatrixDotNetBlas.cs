/*
 * Thin private wrappers that hand single-precision linear-algebra calls to native code for the
 * rest of this partial class. Every argument is a raw pointer, including scalars, the char option
 * flags and the work buffers, so callers must pin or stack-allocate each value before calling. No
 * wrapper checks sizes, leading dimensions or info codes; results come back only through the
 * pointed-to memory. Most wrappers write a log line when verbose logging is on and then call the
 * routine of the same name on Native.NativeMethods. The rest route through the current bridge
 * kernel instead.
 */
using System;
using CenterSpace.NMath.Core;

#pragma warning disable 1591

namespace CenterSpace.NMath.Kernel
{
	public partial class MatrixDotNetBlas : KernelBase, CenterSpace.NMath.Matrix.IMatrixKernel
	{
		#region Native Imports

		unsafe private static void spptri(char* uplo, int* n, float* ap, int* info)
		{
			// The logged text is the wrapper's own name, so a verbose trace lists native calls in
			// the order they happen.
			if (NMathConfiguration.LogVerbose)
				NMathConfiguration.Log("Native call: spptri");
				// This call sits outside the braceless if, so it runs whether or not LogVerbose is
				// set; only the log line depends on the flag.
				Native.NativeMethods.spptri(uplo, n, ap, info);
		}

		/// <summary>
		/// anorm is read by the native routine, and rcond, work, iwork and info are written
		/// through, so all of them must point to caller-owned storage.
		/// </summary>
		unsafe private static void sspcon(char* uplo, int* n, float* ap, int* ipiv, float* anorm, float* rcond, float* work, int* iwork, int* info)
		{
			if (NMathConfiguration.LogVerbose)
				NMathConfiguration.Log("Native call: sspcon");
				Native.NativeMethods.sspcon(uplo, n, ap, ipiv, anorm, rcond, work, iwork, info);
		}

		unsafe private static void ssptri(char* uplo, int* n, float* ap, int* ipiv, float* work, int* info)
		{
			if (NMathConfiguration.LogVerbose)
				NMathConfiguration.Log("Native call: ssptri");
				Native.NativeMethods.ssptri(uplo, n, ap, ipiv, work, info);
		}

		/// <summary>
		/// m, n, kl, ku and ldab go through unchanged; a mismatch between ldab and the buffer
		/// behind ab is not caught here.
		/// </summary>
		unsafe private static void sgbtrf(int* m, int* n, int* kl, int* ku, float* ab, int* ldab, int* ipiv, int* info)
		{
			if (NMathConfiguration.LogVerbose)
				NMathConfiguration.Log("Native call: sgbtrf");
				Native.NativeMethods.sgbtrf(m, n, kl, ku, ab, ldab, ipiv, info);
		}

		unsafe private static void sgbtrs(char* trans, int* n, int* kl, int* ku, int* nrhs, float* ab, int* ldab, int* ipiv, float* b, int* ldb, int* info)
		{
			if (NMathConfiguration.LogVerbose)
				NMathConfiguration.Log("Native call: sgbtrs");
				Native.NativeMethods.sgbtrs(trans, n, kl, ku, nrhs, ab, ldab, ipiv, b, ldb, info);
		}

		unsafe private static void sgbcon(char* norm, int* n, int* kl, int* ku, float* ab, int* ldab, int* ipiv, float* anorm, float* rcond, float* work, int* iwork, int* info)
		{
			if (NMathConfiguration.LogVerbose)
				NMathConfiguration.Log("Native call: sgbcon");
				Native.NativeMethods.sgbcon(norm, n, kl, ku, ab, ldab, ipiv, anorm, rcond, work, iwork, info);
		}

		unsafe private static void spbtrf(char* uplo, int* n, int* kd, float* ab, int* ldab, int* info)
		{
			if (NMathConfiguration.LogVerbose)
				NMathConfiguration.Log("Native call: spbtrf");
				Native.NativeMethods.spbtrf(uplo, n, kd, ab, ldab, info);
		}

		unsafe private static void spbtrs(char* uplo, int* n, int* kd, int* nrhs, float* ab, int* ldab, float* b, int* ldb, int* info)
		{
			if (NMathConfiguration.LogVerbose)
				NMathConfiguration.Log("Native call: spbtrs");
				Native.NativeMethods.spbtrs(uplo, n, kd, nrhs, ab, ldab, b, ldb, info);
		}

		/// <summary>
		/// select is an untyped pointer forwarded as is; this wrapper gives it no meaning and never
		/// reads it.
		/// </summary>
		unsafe private static void sgees(char* jobvs, char* sort, void* select, int* n, float* a, int* lda, int* sdim, float* wr, float* wi, float* vs, int* ldvs, float* work, int* lwork, int* bwork, int* info)
		{
			if (NMathConfiguration.LogVerbose)
				NMathConfiguration.Log("Native call: sgees");
				Native.NativeMethods.sgees(jobvs, sort, select, n, a, lda, sdim, wr, wi, vs, ldvs, work, lwork, bwork, info);
		}

		unsafe private static void spocon(char* uplo, int* n, float* a, int* lda, float* anorm, float* rcond, float* work, int* iwork, int* info)
		{
			if (NMathConfiguration.LogVerbose)
				NMathConfiguration.Log("Native call: spocon");
				Native.NativeMethods.spocon(uplo, n, a, lda, anorm, rcond, work, iwork, info);
		}

		unsafe private static void strmv(char* uplo, char* trans, char* diag, int* n, float* a, int* lda, float* x, int* incx)
		{
			if (NMathConfiguration.LogVerbose)
				NMathConfiguration.Log("Native call: strmv");
				Native.NativeMethods.strmv(uplo, trans, diag, n, a, lda, x, incx);
		}

		/// <summary>
		/// Unlike the wrappers above, this one goes through BridgeManager's current bridge kernel
		/// and never logs, even with LogVerbose on. Which implementation runs depends on the bridge
		/// current at call time. If that object does not implement IBridgeKernel, the cast throws
		/// InvalidCastException.
		/// </summary>
		unsafe private static void sgeqrf(int* m, int* n, float* a, int* lda, float* tau, float* work, int* lwork, int* info)
		{
			((Native.IBridgeKernel)BridgeManager.Instance.CurrentBridgeKernel).sgeqrf(m, n, a, lda, tau, work, lwork, info);
		}

		/// <summary>
		/// This call goes straight to NativeMethods, even though the related sgeqrf and sorgqr go
		/// through the bridge.
		/// </summary>
		unsafe private static void sgeqp3(int* m, int* n, float* a, int* lda, int* jpvt, float* tau, float* work, int* lwork, int* info)
		{
			if (NMathConfiguration.LogVerbose)
				NMathConfiguration.Log("Native call: sgeqp3");
				Native.NativeMethods.sgeqp3(m, n, a, lda, jpvt, tau, work, lwork, info);
		}

		unsafe private static void sormqr(char* side, char* trans, int* m, int* n, int* k, float* a, int* lda, float* tau, float* c, int* ldc, float* work, int* lwork, int* info)
		{
			if (NMathConfiguration.LogVerbose)
				NMathConfiguration.Log("Native call: sormqr");
				Native.NativeMethods.sormqr(side, trans, m, n, k, a, lda, tau, c, ldc, work, lwork, info);
		}

		/// <summary>
		/// sorgqr uses the same bridge route as sgeqrf, so a bridge swap between the two calls
		/// would send them to different kernels.
		/// </summary>
		unsafe private static void sorgqr(int* m, int* n, int* k, float* a, int* lda, float* tau, float* work, int* lwork, int* info)
		{
			((Native.IBridgeKernel)BridgeManager.Instance.CurrentBridgeKernel).sorgqr(m, n, k, a, lda, tau, work, lwork, info);
		}

		/// <summary>
		/// sgesdd logs and calls NativeMethods directly, while sgesvd just below takes the bridge
		/// path.
		/// </summary>
		unsafe private static void sgesdd(char* jobz, int* m, int* n, float* a, int* lda, float* s, float* u, int* ldu, float* vt, int* ldvt, float* work, int* lwork, int* iwork, int* info)
		{
			if (NMathConfiguration.LogVerbose)
				NMathConfiguration.Log("Native call: sgesdd");
				Native.NativeMethods.sgesdd(jobz, m, n, a, lda, s, u, ldu, vt, ldvt, work, lwork, iwork, info);
		}

		/// <summary>
		/// sgesvd is the third of the three bridge-routed wrappers in this file, and the only one
		/// among the SVD calls.
		/// </summary>
		unsafe private static void sgesvd(char* jobu, char* jobvt, int* m, int* n, float* a, int* lda, float* s, float* u, int* ldu, float* vt, int* ldvt, float* work, int* lwork, int* info)
		{
			((Native.IBridgeKernel)BridgeManager.Instance.CurrentBridgeKernel).sgesvd(jobu, jobvt, m, n, a, lda, s, u, ldu, vt, ldvt, work, lwork, info);
		}

		/// <summary>
		/// stptrs, stpcon and stptri take the packed array ap with no leading dimension, so the
		/// caller must size ap to match n.
		/// </summary>
		unsafe private static void stptrs(char* uplo, char* trans, char* diag, int* n, int* nrhs, float* ap, float* b, int* ldb, int* info)
		{
			if (NMathConfiguration.LogVerbose)
				NMathConfiguration.Log("Native call: stptrs");
				Native.NativeMethods.stptrs(uplo, trans, diag, n, nrhs, ap, b, ldb, info);
		}

		unsafe private static void stpcon(char* norm, char* uplo, char* diag, int* n, float* ap, float* rcond, float* work, int* iwork, int* info)
		{
			if (NMathConfiguration.LogVerbose)
				NMathConfiguration.Log("Native call: stpcon");
				Native.NativeMethods.stpcon(norm, uplo, diag, n, ap, rcond, work, iwork, info);
		}

		unsafe private static void stptri(char* uplo, char* diag, int* n, float* ap, int* info)
		{
			if (NMathConfiguration.LogVerbose)
				NMathConfiguration.Log("Native call: stptri");
				Native.NativeMethods.stptri(uplo, diag, n, ap, info);
		}

		/// <summary>
		/// strcon takes a full array with lda, unlike the packed stpcon above, and otherwise
		/// follows the same log-then-call pattern.
		/// </summary>
		unsafe private static void strcon(char* norm, char* uplo, char* diag, int* n, float* a, int* lda, float* rcond, float* work, int* iwork, int* info)
		{
			if (NMathConfiguration.LogVerbose)
				NMathConfiguration.Log("Native call: strcon");
				Native.NativeMethods.strcon(norm, uplo, diag, n, a, lda, rcond, work, iwork, info);
		}

		#endregion
	}
}
